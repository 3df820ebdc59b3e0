using System;
using System.Drawing;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using StreamerServer;
using Xunit;

namespace PocketStreamerTests
{
	public class ServerTests
	{
		public ServerTests()
		{
			Server.Start();
			Server.TakeLog();
		}

		[Fact]
		public void StartServesTheThreeServicesOnPort9000()
		{
			// Each proxy is pointed at the test server's port 9000 through its Url.
			new PocketStreamer.Encoder.EncoderService { Url = Server.Url("Encoder") }.Stop();
			Assert.StartsWith("<library>", new PocketStreamer.Library.LibraryService { Url = Server.Url("Library") }.GetLibrary());
			Assert.NotNull(new PocketStreamer.Player.PlayerService { Url = Server.Url("Player") }.GetCurrentPlayList());
		}

		[Fact]
		public void ExitInTheTrayMenuEndsTheProgram()
		{
			// The player control's parent is the server's main form, whose tray menu is read
			// through its private field.
			Form form1 = (Form)((Control)Server.Wmp("Player").GetValue(null)).Parent;
			MenuItem exit = ((ContextMenu)Server.Get(form1, "contextMenu")).MenuItems[0];
			Assert.Equal("Exit", exit.Text);
			// Clicked on the server's thread through Ui; the thread ending within 10 seconds shows
			// the program has exited.
			Server.Ui.Invoke(new MethodInvoker(exit.PerformClick));
			Assert.True(Server.Thread.Join(10000));
		}

		[Fact]
		public void LibraryListsArtistsAlbumsTracksPlaylistsAndRadio()
		{
			Assert.Equal("<library><artists>"
				+ "<artist name=\"John Coltrane\"><albums><album title=\"Blue Train\">"
				+ "<track ID=\"Blue Train\" title=\"Blue Train\" /><track ID=\"Moment's Notice\" title=\"Moment's Notice\" /></album></albums></artist>"
				+ "<artist name=\"Miles Davis\"><albums><album title=\"Kind of Blue\"><track ID=\"So What\" title=\"So What\" /></album></albums></artist>"
				+ "</artists><playlists><playlist name=\"Evening\" /></playlists><radio><radiostation name=\"Jazz Radio\" /></radio></library>",
				new Library().GetLibrary());
		}

		[Fact]
		public void AlbumArtIsTheBitmapBesideTheMediaFile()
		{
			Library library = new Library();
			Bitmap art = new Bitmap(new MemoryStream(Convert.FromBase64String(library.GetAlbumArt("Moment's Notice"))));
			Assert.Equal(new Size(30, 20), art.Size);
			// So What is in collection B, which has no art file, and gives an empty string; an
			// unknown ID throws.
			Assert.Equal("", library.GetAlbumArt("So What"));
			Assert.Equal("Failed to get album art.", Assert.Throws<ApplicationException>(() => { library.GetAlbumArt("Unknown"); }).Message);
		}

		[Fact]
		public void PlayerSetsThePlaylistAndMovesThroughIt()
		{
			Player player = new Player();
			player.PlayArtist("John Coltrane");
			Assert.Equal(new[] { "Blue Train", "Moment's Notice" }, player.GetCurrentPlayList());
			player.PlayAlbum("Kind of Blue");
			Assert.Equal(new[] { "So What" }, player.GetCurrentPlayList());
			player.PlayTrack("Moment's Notice");
			Assert.Equal(new[] { "Moment's Notice" }, player.GetCurrentPlayList());
			player.PlayRadioStation("Jazz Radio");
			Assert.Equal(new[] { "Jazz Radio" }, player.GetCurrentPlayList());
			player.PlayPlaylist("Evening");
			Assert.Equal(new[] { "So What", "Blue Train" }, player.GetCurrentPlayList());

			// Trace over [So What, Blue Train]: play logs So What; next moves to Blue Train; next
			// again stays at the end but logs again; pause; previous moves back to So What, still
			// paused; stop.
			player.Play();
			player.NextTrack();
			Assert.Equal("Blue Train", player.GetCurrentTrack());
			player.NextTrack();
			player.Pause();
			player.PreviousTrack();
			Assert.Equal("So What", player.GetCurrentTrack());
			player.Stop();
			Assert.Equal("Windows Media Player: playing So What\nWindows Media Player: playing Blue Train\nWindows Media Player: playing Blue Train\n"
				+ "Windows Media Player: paused Blue Train\nWindows Media Player: paused So What\nWindows Media Player: stopped So What\n", Server.TakeLog());
		}

		[Fact]
		public void AServiceFailureReachesTheClientWithItsMessage()
		{
			PocketStreamer.Player.PlayerService player = new PocketStreamer.Player.PlayerService { Url = Server.Url("Player") };
			Assert.Contains("Failed to set playlist.", Assert.Throws<SoapException>(() => player.PlayPlaylist("Unknown")).Message);
		}

		[Fact]
		public void EncoderStartsOnceAndStops()
		{
			StreamerServer.Encoder encoder = new StreamerServer.Encoder();
			encoder.Start();
			// A second Start while running logs nothing, so each run gives one running line and
			// one stopped line.
			encoder.Start();
			encoder.Stop();
			encoder.Start();
			encoder.Stop();
			string run = "Windows Media Encoder: running, source group SG_1, input Default_Audio_Device, profile "
				+ Path.Combine(Application.StartupPath, "pocketprofile.prx") + ", WMENC_PROTOCOL_HTTP port 8080\n"
				+ "Windows Media Encoder: stopped\n";
			Assert.Equal(run + run, Server.TakeLog());

			object created = Server.Wmp("Encoder").GetValue(null);
			// With no encoder behind the server's WMP property, Start throws with this message.
			Server.Wmp("Encoder").SetValue(null, null);
			try
			{
				Assert.Equal("Failed to start the encoder.", Assert.Throws<ApplicationException>(() => encoder.Start()).Message);
			}
			finally
			{
				Server.Wmp("Encoder").SetValue(null, created);
			}
		}
	}
}
