/*
 * Runs a handheld remote control for media streaming on a host read from application settings,
 * calling that host's encoder, player and library SOAP services. StartPlaying starts the encoder,
 * opens the device media player on the host's stream, waits three seconds and then starts the
 * desktop player; if a later step fails, the encoder is stopped again. While playing, a
 * five-second timer starts a worker thread that asks for the current track and album art, and
 * ControlInvoker carries the results back to the UI thread. The fields host, playing and
 * currentTrack are shared by all of these handlers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using PocketStreamer.Library;
using PocketStreamer.Encoder;
using PocketStreamer.Player;

namespace PocketStreamer
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Last track name reported by the player; starts empty so the first non-empty report
		/// counts as a change. It is written on the worker thread and read by
		/// UpdateCurrentlyPlaying on the UI thread.
		/// </summary>
		private string currentTrack;
		/// <summary>
		/// Server name placed into every service URL; empty when the settings cannot be read, and
		/// replaced when the Settings dialog is confirmed.
		/// </summary>
		private string host;
		/// <summary>
		/// Set true only after StartPlaying has completed every step, flipped by PausePlaying, and
		/// cleared by StopPlaying; UpdateButtons reads it.
		/// </summary>
		private bool playing;
		private Bitmap backgroundImage;

		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton startButton;
		private System.Windows.Forms.ToolBarButton stopButton;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuSelect;
		private System.Windows.Forms.ColumnHeader trackHeader;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ListView currentPlaylist;
		private System.Windows.Forms.MenuItem menuItemSettings;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolBarButton wmpButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolBarButton pauseButton;
		private System.Windows.Forms.ToolBarButton prevButton;
		private System.Windows.Forms.ToolBarButton nextButton;
		private System.Windows.Forms.PictureBox albumArt;

		[System.Runtime.InteropServices.DllImport("CoreDll.Dll", SetLastError = true)]
		private static extern int CreateProcess (
			string imageName,
			string cmdLine,
			IntPtr lpProcessAttributes,
			IntPtr lpThreadAttributes,
			int boolInheritHandles,
			int dwCreationFlags,
			IntPtr lpEnvironment,
			IntPtr lpszCurrentDir,
			byte [] si,
			ProcessInfo pi);

		[System.Runtime.InteropServices.DllImport("CoreDll.Dll")]
		private static extern int GetLastError ();

		[System.Runtime.InteropServices.DllImport("CoreDll.Dll")]
		private static extern int WaitForSingleObject (IntPtr Handle, int Wait);
		
		[System.Runtime.InteropServices.DllImport("coredll")]
		public static extern IntPtr FindWindow (string lpClassName, string lpWindowName);

		[System.Runtime.InteropServices.DllImport("coredll")]
		public static extern bool SetForegroundWindow (IntPtr hWnd);

		[System.Runtime.InteropServices.DllImport("coredll")]
		public static extern bool DestroyWindow (IntPtr hWnd);

		/// <summary>
		/// Sequential layout so the fields line up with the native PROCESS_INFORMATION structure
		/// that CreateProcess fills in.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
		public class ProcessInfo 
		{
			public IntPtr hProcess;
			public IntPtr hThread; 
			public int ProcessID;
			public int ThreadId; 
		}

		/// <summary>
		/// Passes null pointers for the attributes, environment and directory, no handle
		/// inheritance, zero flags and a fresh zeroed 128-byte array as the startup-info argument,
		/// then returns true.
		/// </summary>
		public static bool CreateProcess(string ExeName, string CmdLine, ProcessInfo pi)
		{
			if(pi == null) pi = new ProcessInfo();
			byte[] tmp = new byte[128];
			CreateProcess(ExeName, CmdLine, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, tmp, pi);
			return true;
		}

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.currentTrack = "";
			this.playing = false;

			// read host from settings
			try
			{
				// Reading the settings may throw; falling back to an empty host lets the form
				// still open, and later service calls then report a communication error.
				this.host = AppSettings.Settings.Host;
			}
			catch(Exception)
			{
				this.host = "";
			}

			// initialize imagelist from embedded resources
			imageList1.Images.Add(GetIcon("play"));
			imageList1.Images.Add(GetIcon("stop"));
			imageList1.Images.Add(GetIcon("pause"));
			imageList1.Images.Add(GetIcon("prev"));
			imageList1.Images.Add(GetIcon("next"));
			imageList1.Images.Add(GetIcon("wmp"));

			// Image i was added in step i above, and the buttons were added in the same order
			// (start, stop, pause, prev, next, wmp), so each button gets its own icon.
			toolBar1.Buttons[0].ImageIndex = 0;
			toolBar1.Buttons[1].ImageIndex = 1;
			toolBar1.Buttons[2].ImageIndex = 2;
			toolBar1.Buttons[3].ImageIndex = 3;
			toolBar1.Buttons[4].ImageIndex = 4;
			toolBar1.Buttons[5].ImageIndex = 5;
			
			// Load Images
			Assembly assem = Assembly.GetExecutingAssembly();
			// Resources are looked up as assembly name + ".Images." + file name, so the images
			// must be embedded under that naming scheme.
			System.IO.Stream s = assem.GetManifestResourceStream(assem.GetName().Name + ".Images.background.jpg");
			backgroundImage = new Bitmap(s);

			// The same cover.jpg resource serves as the fallback art in GetCurrentTrack.
			s = assem.GetManifestResourceStream(assem.GetName().Name + ".Images.cover.jpg");
			albumArt.Image = new Bitmap(s);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuSelect = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemSettings = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.startButton = new System.Windows.Forms.ToolBarButton();
			this.stopButton = new System.Windows.Forms.ToolBarButton();
			this.pauseButton = new System.Windows.Forms.ToolBarButton();
			this.prevButton = new System.Windows.Forms.ToolBarButton();
			this.nextButton = new System.Windows.Forms.ToolBarButton();
			this.wmpButton = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.currentPlaylist = new System.Windows.Forms.ListView();
			this.trackHeader = new System.Windows.Forms.ColumnHeader();
			this.albumArt = new System.Windows.Forms.PictureBox();
			this.timer = new System.Windows.Forms.Timer();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuSelect);
			this.mainMenu.MenuItems.Add(this.menuItem2);
			// 
			// menuSelect
			// 
			this.menuSelect.Text = "Select";
			this.menuSelect.Click += new System.EventHandler(this.menuSelect_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.MenuItems.Add(this.menuItemSettings);
			this.menuItem2.Text = "Tools";
			// 
			// menuItemSettings
			// 
			this.menuItemSettings.Text = "Settings";
			this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.Add(this.startButton);
			this.toolBar1.Buttons.Add(this.stopButton);
			this.toolBar1.Buttons.Add(this.pauseButton);
			this.toolBar1.Buttons.Add(this.prevButton);
			this.toolBar1.Buttons.Add(this.nextButton);
			this.toolBar1.Buttons.Add(this.wmpButton);
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			// 
			// stopButton
			//	
			this.stopButton.Enabled = false;
			// 
			// pauseButton
			//	
			this.pauseButton.Enabled = false;
			this.pauseButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// prevButton
			//	
			this.prevButton.Enabled = false;
			// 
			// nextButton
			//	
			this.nextButton.Enabled = false;
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// currentPlaylist
			// 
			this.currentPlaylist.Columns.Add(this.trackHeader);
			this.currentPlaylist.FullRowSelect = true;
			this.currentPlaylist.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.currentPlaylist.HideSelection = false;
			this.currentPlaylist.MultiSelect = false;
			this.currentPlaylist.Location = new System.Drawing.Point(20, 160);
			this.currentPlaylist.Size = new System.Drawing.Size(200, 96);
			this.currentPlaylist.View = System.Windows.Forms.View.Details;
			// 
			// trackHeader
			// 
			this.trackHeader.Text = "Track";
			this.trackHeader.Width = 205;
			// 
			// albumArt
			//
			this.albumArt.Location = new System.Drawing.Point(68, 29);
			this.albumArt.Size = new System.Drawing.Size(104, 104);
			this.albumArt.SizeMode = PictureBoxSizeMode.StretchImage;
			// 
			// timer
			// 
			this.timer.Interval = 5000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(70, 8);
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.Text = "Current album";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(20, 144);
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.Text = "Current playlist";
			// 
			// MainForm
			//	
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.BackColor = System.Drawing.Color.Navy;
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.currentPlaylist);
			this.Controls.Add(this.albumArt);
			this.Controls.Add(this.toolBar1);
			this.Menu = this.mainMenu;
			this.Text = "Pocket Streamer";
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		/// <summary>
		/// Uses the same resource naming scheme as the constructor, with an ".ico" suffix.
		/// </summary>
		private Icon GetIcon(string name)
		{
			Assembly assem = Assembly.GetExecutingAssembly();
			System.IO.Stream s = assem.GetManifestResourceStream(assem.GetName().Name + ".Images." + name + ".ico");
			return new Icon(s);
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatches on the button's position in the toolbar, so reordering the Buttons.Add
			// calls changes which action each button runs.
			switch(this.toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0:
					StartPlaying();
					break;
				case 1:
					StopPlaying();
					break;
				case 2:
					PausePlaying();
					break;
				case 3:
					PreviousTrack();
					break;
				case 4:
					NextTrack();
					break;
				case 5:
					// An empty command line only opens the device player, without connecting to a
					// stream.
					LaunchPocketWMP("");
					break;
			}

		}

		private void StartPlaying()
		{
			// create the web service client
			EncoderService encoder = null;
			try
			{
				encoder = new EncoderService();
				encoder.Url = "http://"+host+":9000/Encoder.soap";
				// call web service encoder.Start()
				encoder.Start();
			}
			catch(System.Net.WebException)
			{
				// Nothing has been started yet, so returning is enough.
				MessageBox.Show("Cannot find server at address " + host, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			catch(System.Web.Services.Protocols.SoapException exception)
			{
				MessageBox.Show("Failed to start the encoder.\r\n" + exception.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// start wmp
			try
			{
				// The device player is pointed at the host's stream on port 8080, while the
				// services use port 9000.
				LaunchPocketWMP("http://" + host + ":8080");
			}
			catch(Exception)
			{
				// Stops the encoder that was already started, so the server does not keep encoding
				// with no player.
				encoder.Stop();
				MessageBox.Show("Failed to start pocket media player", "Application error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// wait for encoder to build up a buffer
			System.Threading.Thread.Sleep(3000);

			// start desktop wmp
			try
			{
				// Runs after a three-second sleep on the UI thread, so the form does not respond
				// during that wait.
				PlayerService player = new PlayerService();
				player.Url = "http://"+host+":9000/Player.soap";
				player.Play();
			}
			catch(System.Net.WebException)
			{
				// A failure to stop the encoder is ignored here so the original communication
				// error is still shown.
				try
				{
					encoder.Stop();
				}
				catch(System.Net.WebException)
				{
				}
				MessageBox.Show("Cannot find server at address " + host, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			catch(System.Web.Services.Protocols.SoapException exception)
			{
				encoder.Stop();
				MessageBox.Show("Failed to start the desktop media player.\r\n" + exception.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// set focus back to pocketstreamer
			try
			{
				// Launching the player brings its window to the front; looking this form up by its
				// own title returns focus to it.
				IntPtr h = FindWindow(null, this.Text);
				if(!h.Equals(IntPtr.Zero))
				{
					SetForegroundWindow(h);
				}
			}
			catch
			{
			}

			// get current playlist
			GetCurrentPlaylist();

			// start update timer
			timer.Enabled = true;

			// Every early return above leaves playing false and the buttons unchanged.
			this.playing = true;

			// update buttons
			UpdateButtons(false);
		}

		/// <summary>
		/// Each step has its own try block, so a failing encoder call still lets the desktop player
		/// be stopped, and playing is cleared whatever the calls return. The timer is disabled
		/// first so no new polling thread starts during shutdown.
		/// </summary>
		private void StopPlaying()
		{
			// stop getting current track from player
			timer.Enabled = false;

			// close wmp
			try
			{
				// Finds the device player by window title; when none is open the handle is zero.
				IntPtr h = FindWindow(null, "Windows Media");
				DestroyWindow(h);
			}
			catch
			{
			}

			
			// create the web service client
			try
			{
				EncoderService encoder = new EncoderService();
				encoder.Url = "http://"+host+":9000/Encoder.soap";

				// call web service encoder.Stop()
				encoder.Stop();
			}
			catch(System.Net.WebException)
			{
				MessageBox.Show("Cannot find server at address " + host, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			catch(System.Web.Services.Protocols.SoapException exception)
			{
				MessageBox.Show("Failed to stop the encoder.\r\n" + exception.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}

			// stop the desktop player
			try
			{
				PlayerService player = new PlayerService();
				player.Url = "http://"+host+":9000/Player.soap";
				player.Stop();
			}
			catch(System.Net.WebException)
			{
				MessageBox.Show("Cannot find server at address " + host, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			catch(System.Web.Services.Protocols.SoapException exception)
			{
				MessageBox.Show("Failed to stop the desktop media player.\r\n" + exception.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}

			this.playing = false;

			// update buttons
			UpdateButtons(false);
		}

		/// <summary>
		/// Toggles between pause and play: with playing true it sends Pause and leaves playing
		/// false, then UpdateButtons(true) keeps only stop and pause enabled. The flag changes
		/// before the call, so it stays changed when the call throws.
		/// </summary>
		private void PausePlaying()
		{
			// create the web service client
			try
			{
				PlayerService player = new PlayerService();
				player.Url = "http://"+host+":9000/Player.soap";
				if(this.playing)
				{
					this.playing = false;
					player.Pause();
				}
				else
				{
					this.playing = true;
					player.Play();
				}
			}
			catch(System.Net.WebException)
			{
				MessageBox.Show("Cannot find server at address " + host, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			catch(System.Web.Services.Protocols.SoapException exception)
			{
				MessageBox.Show("Failed to pause the desktop media player.\r\n" + exception.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}

			// update buttons
			if(this.playing == false)
				UpdateButtons(true);
			else
				UpdateButtons(false);
		}

		private void NextTrack()
		{
			// create the web service client
			try
			{
				PlayerService player = new PlayerService();
				player.Url = "http://"+host+":9000/Player.soap";
				// The playlist highlight follows on the next timer poll, once the reported track
				// changes.
				player.NextTrack();
			}
			catch(System.Net.WebException)
			{
				MessageBox.Show("Cannot find server at address " + host, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			catch(System.Web.Services.Protocols.SoapException exception)
			{
				MessageBox.Show("Failed move to the next track.\r\n" + exception.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		private void PreviousTrack()
		{
			// create the web service client
			try
			{
				PlayerService player = new PlayerService();
				player.Url = "http://"+host+":9000/Player.soap";
				player.PreviousTrack();
			}
			catch(System.Net.WebException)
			{
				MessageBox.Show("Cannot find server at address " + host, "Communication error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			catch(System.Web.Services.Protocols.SoapException exception)
			{
				MessageBox.Show("Failed move to the previous track.\r\n" + exception.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			// Each tick starts a new thread so the blocking SOAP call does not freeze the UI; a
			// new thread starts even if the previous one is still running.
			ThreadStart getter = new ThreadStart(GetCurrentTrack);
			Thread getterThread = new Thread(getter);
			getterThread.Start();
		}

		private void GetCurrentPlaylist()
		{
			// Cleared first, so the list stays empty when the player cannot be reached.
			this.currentPlaylist.Items.Clear();

			string[] playlist = null;
			try
			{
				PlayerService player = new PlayerService();
				player.Url = "http://"+host+":9000/Player.soap";
				playlist = player.GetCurrentPlayList();
			}
			catch(Exception)
			{
				return;
			}
			if(playlist.Length > 0)
			{
				// Each name becomes one row; UpdateCurrentlyPlaying later matches these rows by
				// exact text against currentTrack.
				for(int i=0; i<playlist.Length; i++)
				{
					ListViewItem item = new ListViewItem(playlist[i]);
					this.currentPlaylist.Items.Add(item);
				}
			}
		}

		private delegate void GetCurrentTrackDelegate();
		/// <summary>
		/// Runs on a worker thread started by timer_Tick. UI work is only done when the reported
		/// track differs from currentTrack; any failure ends the thread quietly. Because
		/// currentTrack is updated before the album art is fetched, a failed art request is not
		/// retried for the same track.
		/// </summary>
		private void GetCurrentTrack()
		{
			string track = "";
			try
			{
				PlayerService player = new PlayerService();
				player.Url = "http://"+host+":9000/Player.soap";
				track = player.GetCurrentTrack();
				
				if(currentTrack != track)
				{
					currentTrack = track;
					
					// Controls may only be touched on the UI thread, so both updates are marshaled
					// through ControlInvoker.
					ControlInvoker invoker = new ControlInvoker(this);
					invoker.Invoke(new MethodCallInvoker(UpdateCurrentlyPlaying), new object[] { track });
					
					// update album art for playing track
					try
					{
						LibraryService library = new LibraryService();
						library.Url = "http://"+host+":9000/Library.soap";
						// The art arrives as a Base64 string; an empty string means the track has
						// none, and the default cover is shown.
						string data = library.GetAlbumArt(currentTrack);
						if(data != "")
						{
							byte[] imagedata = Convert.FromBase64String(data);

							Bitmap image = new Bitmap(new System.IO.MemoryStream(imagedata));
							invoker.Invoke(new MethodCallInvoker(UpdateAlbumCover), new object[] { image });
						}
						else
						{
							Assembly assem = Assembly.GetExecutingAssembly();
							System.IO.Stream s = assem.GetManifestResourceStream(assem.GetName().Name + ".Images.cover.jpg");
							invoker.Invoke(new MethodCallInvoker(UpdateAlbumCover), new object[] { new Bitmap(s) });
						}
					}
					catch(Exception)
					{
						// Any failure to fetch or decode the art also shows the default cover.
						Assembly assem = Assembly.GetExecutingAssembly();
						System.IO.Stream s = assem.GetManifestResourceStream(assem.GetName().Name + ".Images.cover.jpg");
						invoker.Invoke(new MethodCallInvoker(UpdateAlbumCover), new object[] { new Bitmap(s) });
						return;
					}	
				}
			}
			catch(Exception)
			{
				return;
			}
			
		}

		private delegate void SetAlbumImageDelegate(Bitmap image);
		
		/// <summary>
		/// Ignores its arguments and reads currentTrack instead; selects and scrolls to the first
		/// row whose text matches exactly, and changes nothing when no row matches.
		/// </summary>
		private void UpdateCurrentlyPlaying(object[] arguments)
		{
			foreach( ListViewItem item in this.currentPlaylist.Items )
			{
				if(item.Text == currentTrack)
				{
					this.currentPlaylist.EnsureVisible(item.Index);
					item.Focused = true;
					item.Selected = true;
					break;
				}
			}

		}

		private void UpdateAlbumCover(object[] arguments)
		{
			
			// arguments[0] must be a Bitmap, as both callers in GetCurrentTrack pass.
			this.albumArt.Image = (Bitmap)arguments[0];
			
		}

		private void menuSelect_Click(object sender, System.EventArgs e)
		{
			LibraryForm dialog = new LibraryForm(host);

			DialogResult result = dialog.ShowDialog();

			// Yes from the library dialog starts playback before the dialog is closed.
			if(result == DialogResult.Yes)
				StartPlaying();

			dialog.Close();
		}

		private void menuItemSettings_Click(object sender, System.EventArgs e)
		{
			SettingsForm dialog = new SettingsForm(host);

			DialogResult result = dialog.ShowDialog();

			if(result == DialogResult.OK)
			{
				// Only OK applies the new host, keeping it in the field and persisting it through
				// AppSettings.
				this.host = dialog.Host;
				AppSettings.Settings.Host = host;
				AppSettings.Settings.Update();
			}
		}

		private void LaunchPocketWMP(string param)
		{
			// start wmp
			string app;
			OperatingSystem os = Environment.OSVersion;
			// Picks the player by OS major version: version 4 gives wmplayer.exe, version 3 gives
			// player.exe.
			if(os.Version.Major > 3)
				app = "wmplayer.exe";
			else
				app = "player.exe";
			
			ProcessInfo pi = new ProcessInfo();
			CreateProcess(app, param, pi);
		}

		/// <summary>
		/// Update buttons according to playing/paused state
		/// </summary>
		/// <param name="paused"></param>
		private void UpdateButtons(bool paused)
		{
			// Paused state: start, prev and next are disabled, while stop and pause stay enabled
			// so the user can resume or stop.
			if(paused)
			{
				startButton.Enabled = false;
				stopButton.Enabled = true;
				pauseButton.Enabled = true;
				prevButton.Enabled = false;
				nextButton.Enabled = false;
			}
			else
			{
				// Otherwise buttons follow playing: when stopped only start is enabled, and while
				// playing every button except start is enabled.
				startButton.Enabled = !playing;
				stopButton.Enabled = playing;
				pauseButton.Enabled = playing;
				prevButton.Enabled = playing;
				nextButton.Enabled = playing;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e); // do the base class stuff
		}

	}
	
	/// <summary>
	/// Runs a delegate on a control's UI thread: Invoke queues the call with its arguments, and
	/// Control.Invoke then runs ControlInvoke on the UI thread, which dequeues it. Control.Invoke
	/// waits for completion, so each queued call is dequeued before the next Invoke call on the
	/// same thread.
	/// </summary>
	public class ControlInvoker
	{
		private Control control;
		private Queue argumentInvokeList = new Queue();
		
		public ControlInvoker(Control control)
		{
			this.control = control;
		}
		
		/// <summary>
		/// Callers pass an object[] directly, so that array becomes arguments itself: new object[]
		/// { track } arrives with arguments[0] equal to track.
		/// </summary>
		public void Invoke(MethodCallInvoker invoker, params object[] arguments)
		{
			argumentInvokeList.Enqueue(new MethodCall(invoker, arguments));
			control.Invoke(new EventHandler(ControlInvoke));
		}

		private void ControlInvoke(Object sender, EventArgs e)
		{
			MethodCall method = (MethodCall)argumentInvokeList.Dequeue();
			method.invoker(method.arguments);
		}

		private class MethodCall
		{
			public MethodCallInvoker invoker;
			public Object[] arguments;
			
			public MethodCall(MethodCallInvoker invoker, object[] arguments)
			{
				this.invoker = invoker;
				this.arguments = arguments;
			}
		}
	}
	
	public delegate void MethodCallInvoker(object[] o);
}
