using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using PocketStreamer;
using Xunit;

namespace PocketStreamerTests
{
	public class ClientTests : IDisposable
	{
		readonly List<string> messages = new List<string>(); // each message box shown: caption, then text
		readonly Timer answer = new Timer();
		Action<Form> dialog; // answers the next Pocket Streamer dialog shown

		public ClientTests()
		{
			// Start works only on its first call, so all test classes share one server; TakeLog
			// then drops what earlier tests left in the log.
			Server.Start();
			Server.TakeLog();
			// a Windows Forms timer ticks inside the modal loops of this thread
			answer.Interval = 100;
			answer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.GetType().Name == "MessageBoxForm")
					{
						// The text comes from the form's private msgbox_text field, so an entry
						// reads like "Communication error: Cannot find server at address
						// localhost".
						messages.Add(form.Text + ": " + form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
						form.Close();
						return;
					}
					if (dialog != null && (form is LibraryForm || form is SettingsForm))
					{
						// The handler is cleared before it runs, so a window it opens, or the same
						// dialog still open at the next tick, is not handed to it again.
						Action<Form> next = dialog;
						dialog = null;
						next(form);
						return;
					}
				}
			};
			answer.Start();
		}

		public void Dispose()
		{
			answer.Dispose();
		}

		static ToolBar Toolbar(Form form)
		{
			return (ToolBar)Server.Get(form, "toolBar1");
		}

		static void Click(ToolBar toolbar, int button)
		{
			// Calls ToolBar's protected OnButtonClick with the button at that index, which raises
			// ButtonClick as a user's click would.
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(toolbar, new object[] { new ToolBarButtonClickEventArgs(toolbar.Buttons[button]) });
		}

		static bool[] Enabled(ToolBar toolbar)
		{
			bool[] enabled = new bool[toolbar.Buttons.Count];
			for (int i=0; i<enabled.Length; i++) enabled[i] = toolbar.Buttons[i].Enabled;
			return enabled;
		}

		static string[] Playlist(MainForm form)
		{
			ListView list = (ListView)Server.Get(form, "currentPlaylist");
			string[] items = new string[list.Items.Count];
			for (int i=0; i<items.Length; i++) items[i] = list.Items[i].Text;
			return items;
		}

		static TreeView Tree(LibraryForm form, string name)
		{
			return (TreeView)Server.Get(form, name);
		}

		[Fact]
		public void SettingsOkSavesTheHostForTheNextStart()
		{
			using (MainForm form = new MainForm())
			{
				// Runs inside the modal settings dialog opened below: it types a host and presses
				// the dialog's first menu item, after which the host must be saved.
				dialog = delegate(Form settings)
				{
					((TextBox)Server.Get(settings, "hostAddress")).Text = "R&D";
					settings.Menu.MenuItems[0].PerformClick();
				};
				form.Menu.MenuItems[1].MenuItems[0].PerformClick();
			}
			try
			{
				// A fresh AppDomain loads AppSettings anew, as the next start would, so the host
				// comes from what was saved and not from this domain's statics.
				AppDomain next = AppDomain.CreateDomain("next start", null, AppDomain.CurrentDomain.SetupInformation);
				next.DoCallBack(ReadHost);
				Assert.Equal("R&D", next.GetData("host"));
			}
			finally
			{
				// Puts localhost back and saves it, so the tests that follow reach the test
				// server.
				AppSettings.Settings.Host = "localhost";
				AppSettings.Settings.Update();
			}
		}

		static void ReadHost()
		{
			AppDomain.CurrentDomain.SetData("host", AppSettings.Settings.Host);
		}

		[Fact]
		public void SyncFillsTheLibraryTabsAndCachesThem()
		{
			// With the cache beside the client assembly deleted, the first form starts empty and
			// the second can only be filled from what the first saved.
			string cache = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "library.xml");
			File.Delete(cache);
			using (LibraryForm library = new LibraryForm("localhost"))
			{
				Assert.Empty(Tree(library, "audioTreeView").Nodes);
				Click(Toolbar(library), 0);
				// FullPath joins artist, album and track with the TreeView's default backslash:
				// here the second track of the first album of the first artist.
				Assert.Equal("John Coltrane\\Blue Train\\Moment's Notice", Tree(library, "audioTreeView").Nodes[0].Nodes[0].Nodes[1].FullPath);
				Assert.Equal("Evening", Tree(library, "playlistsTreeView").Nodes[0].Text);
				Assert.Equal("Jazz Radio", Tree(library, "radioTreeView").Nodes[0].Text);
			}
			using (LibraryForm library = new LibraryForm("localhost"))
			{
				Assert.Equal("Miles Davis\\Kind of Blue\\So What", Tree(library, "audioTreeView").Nodes[1].Nodes[0].Nodes[0].FullPath);
			}
		}

		[Fact]
		public void PlayInTheLibraryPlaysTheSelectionAndStartsStreaming()
		{
			using (MainForm form = new MainForm())
			{
				dialog = delegate(Form library)
				{
					Click(Toolbar(library), 0);
					TreeView audio = Tree((LibraryForm)library, "audioTreeView");
					audio.SelectedNode = audio.Nodes[1]; // the artist Miles Davis
					// The first context menu item plays the selected node, here that artist's one
					// track.
					audio.ContextMenu.MenuItems[0].PerformClick();
				};
				form.Menu.MenuItems[0].PerformClick();
				Assert.Equal(new[] { "So What" }, Playlist(form));
				Assert.Contains("Windows Media Player: playing So What", Server.TakeLog());
				Click(Toolbar(form), 1);
			}
			Assert.Empty(messages);
		}

		[Fact]
		public void StartStreamsAndStopEndsIt()
		{
			new StreamerServer.Player().PlayAlbum("Blue Train");
			using (MainForm form = new MainForm())
			{
				ToolBar toolbar = Toolbar(form);
				Click(toolbar, 0);
				Assert.Equal(new[] { "Blue Train", "Moment's Notice" }, Playlist(form));
				Assert.True(((Timer)Server.Get(form, "timer")).Enabled);
				// Buttons by index: 0 start, 1 stop, 2 pause, 3 previous, 4 next, 5 the player
				// button; while streaming, only start is off.
				Assert.Equal(new[] { false, true, true, true, true, true }, Enabled(toolbar));
				string log = Server.TakeLog();
				Assert.Contains("Windows Media Encoder: running", log);
				Assert.Contains("Windows Media Player: playing Blue Train", log);

				Click(toolbar, 1);
				Assert.False(((Timer)Server.Get(form, "timer")).Enabled);
				Assert.Equal(new[] { true, false, false, false, false, true }, Enabled(toolbar));
				Assert.Equal("Windows Media Encoder: stopped\nWindows Media Player: stopped Blue Train\n", Server.TakeLog());
			}
			Assert.Empty(messages);
		}

		[Fact]
		public void WmpButtonOpensThePocketPlayer()
		{
			using (MainForm form = new MainForm())
			{
				Click(Toolbar(form), 5);
			}
			Assert.Empty(messages);
		}

		[Fact]
		public void NowPlayingSelectsTheTrackAndShowsItsAlbumArt()
		{
			new StreamerServer.Player().PlayPlaylist("Evening");
			using (MainForm form = new MainForm())
			{
				form.Show();
				ToolBar toolbar = Toolbar(form);
				PictureBox albumArt = (PictureBox)Server.Get(form, "albumArt");
				Click(toolbar, 0);
				Tick(form, albumArt);
				Assert.Equal("So What", ((ListView)Server.Get(form, "currentPlaylist")).SelectedItems[0].Text);
				// So What is in collection B, which has no art file, so the picture box holds a
				// 104 by 104 image; Blue Train, in collection A, gets the 30 by 20 bitmap.
				Assert.Equal(new Size(104, 104), albumArt.Image.Size);

				Click(toolbar, 4);
				Tick(form, albumArt);
				Assert.Equal("Blue Train", ((ListView)Server.Get(form, "currentPlaylist")).SelectedItems[0].Text);
				Assert.Equal(new Size(30, 20), albumArt.Image.Size);
				Click(toolbar, 1);
			}
			Assert.Empty(messages);
		}

		// the timer's tick, and what it sends back to the window
		static void Tick(MainForm form, PictureBox albumArt)
		{
			Image shown = albumArt.Image;
			Server.Call(form, "timer_Tick", null, EventArgs.Empty);
			// Messages are pumped until the picture changes or 10 seconds pass; on timeout, the
			// test's own asserts report the failure.
			DateTime end = DateTime.Now.AddSeconds(10);
			while (albumArt.Image == shown && DateTime.Now < end) Application.DoEvents();
		}

		[Fact]
		public void PauseTogglesAndNextAndPreviousMove()
		{
			new StreamerServer.Player().PlayAlbum("Blue Train");
			using (MainForm form = new MainForm())
			{
				ToolBar toolbar = Toolbar(form);
				Click(toolbar, 0);
				Server.TakeLog();
				Click(toolbar, 2);
				Assert.Equal(new[] { false, true, true, false, false, true }, Enabled(toolbar));
				Click(toolbar, 2);
				Click(toolbar, 4);
				Click(toolbar, 3);
				Assert.Equal("Windows Media Player: paused Blue Train\nWindows Media Player: playing Blue Train\n"
					+ "Windows Media Player: playing Moment's Notice\nWindows Media Player: playing Blue Train\n", Server.TakeLog());
				Click(toolbar, 1);
			}
			Assert.Empty(messages);
		}

		[Fact]
		public void ErrorsAreShownWithTheHostOrTheServersMessage()
		{
			using (MainForm form = new MainForm())
			{
				// No server answers at [::1], which gives the first message, naming that host.
				form.GetType().GetField("host", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, "[::1]");
				Click(Toolbar(form), 0);
			}
			object encoder = Server.Wmp("Encoder").GetValue(null);
			// With the server's encoder taken away, Start fails on the server and the client shows
			// the server's message.
			Server.Wmp("Encoder").SetValue(null, null);
			try
			{
				using (MainForm form = new MainForm())
				{
					Click(Toolbar(form), 0);
				}
			}
			finally
			{
				Server.Wmp("Encoder").SetValue(null, encoder);
			}

			// the server goes away once the encoder has started, before the player is called
			IChannel channel = ChannelServices.GetChannel("http");
			WMEncoderLib.IWMEncoder running = (WMEncoderLib.IWMEncoder)Server.Wmp("Encoder").GetValue(null);
			System.Threading.Thread closer = new System.Threading.Thread(delegate()
			{
				DateTime end = DateTime.Now.AddSeconds(10);
				while (running.RunState != WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING && DateTime.Now < end) System.Threading.Thread.Sleep(10);
				System.Threading.Thread.Sleep(1000); // Start's answer reaches the client, which then waits 3 s
				// Removing the http channel cuts the server off during Start, so the client's
				// later player call finds no server at localhost.
				ChannelServices.UnregisterChannel(channel);
			});
			closer.Start();
			try
			{
				using (MainForm form = new MainForm())
				{
					Click(Toolbar(form), 0);
				}
			}
			finally
			{
				// Waits for the closer, then makes the channel listen again and registers it anew
				// for later tests, and stops the encoder this Start left running.
				closer.Join();
				((IChannelReceiver)channel).StartListening(null);
				ChannelServices.RegisterChannel(channel, false);
				running.Stop();
			}
			Assert.Equal(3, messages.Count);
			Assert.Equal("Communication error: Cannot find server at address [::1]", messages[0]);
			Assert.StartsWith("Server error: Failed to start the encoder.\r\n", messages[1]);
			// The first copy of the message spans characters 14 to 41, so searching from 40 passes
			// only if the text occurs again further on.
			Assert.Contains("Failed to start the encoder.", messages[1].Substring(40));
			Assert.Equal("Communication error: Cannot find server at address localhost", messages[2]);
		}
	}
}
