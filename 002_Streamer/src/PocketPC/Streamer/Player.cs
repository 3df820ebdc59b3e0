/*
 * Lets remote clients control the shared WMP.Player object. The Play* methods replace its current
 * playlist with media chosen by artist, album, title, playlist name or station title, and they
 * don't call play themselves. The transport methods then play, pause, stop or skip within that
 * playlist. GetCurrentPlayList and GetCurrentTrack report titles back, and each method rethrows a
 * failure as ApplicationException wrapping the original.
 */
using System;
using System.Runtime.Remoting;

namespace StreamerServer
{
	public class Player : MarshalByRefObject 
	{
		public Player()
		{
		}

		public void PlayArtist(string artist)
		{
			try
			{
				Microsoft.MediaPlayer.Interop.IWMPPlaylist songs = WMP.Player.mediaCollection.getByAuthor(artist);
				WMP.Player.currentPlaylist = songs;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to set playlist.", err);
			}
		}

		public void PlayAlbum(string album)
		{
			try
			{
				Microsoft.MediaPlayer.Interop.IWMPPlaylist songs = WMP.Player.mediaCollection.getByAlbum(album);
				WMP.Player.currentPlaylist = songs;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to set playlist.", err);
			}
		}

		public void PlayTrack(string title)
		{
			try
			{
				// Every item with exactly this title goes into the playlist, so tracks sharing a
				// title are queued together.
				Microsoft.MediaPlayer.Interop.IWMPPlaylist songs = WMP.Player.mediaCollection.getByAttribute("Title", title);
				WMP.Player.currentPlaylist = songs;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to set playlist.", err);
			}
		}

		public void PlayPlaylist(string playlistName)
		{
			try
			{
				Microsoft.MediaPlayer.Interop.IWMPPlaylistArray playlists = WMP.Player.playlistCollection.getByName(playlistName);
				// Only the first playlist returned for the name is used.
				Microsoft.MediaPlayer.Interop.IWMPPlaylist playlist = playlists.Item(0);
				WMP.Player.currentPlaylist = playlist;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to set playlist.", err);
			}
		}

		public void PlayRadioStation(string stationName)
		{
			try
			{
				// Stations are matched by Title across the whole collection, not only RADIO items,
				// so a track sharing the station's name is included too.
				Microsoft.MediaPlayer.Interop.IWMPPlaylist radioStations = WMP.Player.mediaCollection.getByAttribute("Title", stationName);
				WMP.Player.currentPlaylist = radioStations;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to set playlist.", err);
			}
		}

		public void Play()
		{
			try
			{
				WMP.Player.Ctlcontrols.play();
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to start media player.", err);
			}
		}

		public void Stop()
		{
			try
			{
				WMP.Player.Ctlcontrols.stop();
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to stop media player.", err);
			}
		}

		public void Pause()
		{
			try
			{
				WMP.Player.Ctlcontrols.pause();
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to stop media player.", err);
			}
		}

		public void NextTrack()
		{
			try
			{
				WMP.Player.Ctlcontrols.next();
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to stop media player.", err);
			}
		}

		public void PreviousTrack()
		{
			try
			{
				WMP.Player.Ctlcontrols.previous();
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to stop media player.", err);
			}
		}

		public string[] GetCurrentPlayList()
		{
			try
			{
				Microsoft.MediaPlayer.Interop.IWMPPlaylist playlist = WMP.Player.currentPlaylist;
				// Titles come back in playlist order, one entry per item, and an empty playlist
				// gives an empty array.
				String[] tracks = new String[playlist.count];
				for (int i=0; i<playlist.count; i++)
				{
					Microsoft.MediaPlayer.Interop.IWMPMedia media = playlist[i];
					tracks[i] = media.getItemInfo("Title");
				}
				return tracks;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to get current playlist.", err);
			}
		}

		public string GetCurrentTrack()
		{
			try
			{
				// Reads currentMedia instead of indexing the playlist, so the result follows
				// NextTrack and PreviousTrack.
				Microsoft.MediaPlayer.Interop.IWMPMedia media = WMP.Player.currentMedia;
				return media.getItemInfo("Title");
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to get current track.", err);
			}
		}
	}
}
