// Stand-in for the Windows Media Player ActiveX control (AxMicrosoft.MediaPlayer.Interop and
// Microsoft.MediaPlayer.Interop), a host that cannot run here: only what StreamerServer calls.
// Its media library is read from the file named by the environment variable WMP_LIBRARY: one
// media item a line, tab-separated Attribute=Value pairs; a line "Playlist=<name>" followed by
// tab-separated titles is a playlist. The Ctlcontrols write each new play state to standard output.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.MediaPlayer.Interop;

namespace AxMicrosoft.MediaPlayer.Interop
{
	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		private MediaCollection media = new MediaCollection();
		private PlaylistCollection playlists = new PlaylistCollection();
		private WMPControls controls = new WMPControls();
		private AxHost.State ocxState;

		public AxWindowsMediaPlayer()
		{
			string libraryFile = Environment.GetEnvironmentVariable("WMP_LIBRARY");
			if (libraryFile == null) return;

			ArrayList playlistLines = new ArrayList();
			foreach (string line in File.ReadAllLines(libraryFile))
			{
				if (line.StartsWith("Playlist=")) playlistLines.Add(line);
				else if (line.Trim().Length > 0) media.Add(new Media(line.Split('\t')));
			}

			// playlists name their tracks by title
			foreach (string line in playlistLines)
			{
				string[] fields = line.Split('\t');
				ArrayList items = new ArrayList();
				for (int i=1; i<fields.Length; i++)
				{
					IWMPPlaylist found = media.getByAttribute("Title", fields[i]);
					if (found.count > 0) items.Add(found[0]);
				}
				playlists.Add(new Playlist(fields[0].Substring("Playlist=".Length), items));
			}
		}

		public MediaCollection mediaCollection
		{
			get { return media; }
		}

		public PlaylistCollection playlistCollection
		{
			get { return playlists; }
		}

		public WMPControls Ctlcontrols
		{
			get { return controls; }
		}

		public IWMPPlaylist currentPlaylist
		{
			set { controls.currentPlaylist = value; }
			get { return controls.currentPlaylist; }
		}

		public IWMPMedia currentMedia
		{
			get { return controls.currentMedia; }
		}

		public AxHost.State OcxState
		{
			set { ocxState = value; }
			get { return ocxState; }
		}

		/// <summary>
		/// BeginInit and EndInit do nothing in this stub, so OcxState is only stored and never
		/// applied, unlike AxHost, which applies it when the control is created.
		/// </summary>
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

namespace Microsoft.MediaPlayer.Interop
{
	public interface IWMPMedia
	{
		string name { get; }
		string sourceURL { get; }
		string getItemInfo(string attribute);
	}

	public interface IWMPPlaylist
	{
		int count { get; }
		string name { get; }
		IWMPMedia this[int index] { get; }
	}

	public interface IWMPPlaylistArray
	{
		int count { get; }
		IWMPPlaylist Item(int index);
	}

	public interface IWMPStringCollection
	{
		int count { get; }
		string Item(int index);
	}

	public class Media : IWMPMedia
	{
		private Hashtable attributes = new Hashtable();

		public Media(string[] pairs)
		{
			foreach (string pair in pairs)
			{
				int equals = pair.IndexOf('=');
				if (equals > 0) attributes[pair.Substring(0, equals)] = pair.Substring(equals + 1);
			}
		}

		public string name
		{
			get { return getItemInfo("Title"); }
		}

		public string sourceURL
		{
			get { return getItemInfo("SourceURL"); }
		}

		public string getItemInfo(string attribute)
		{
			string value = (string)attributes[attribute];
			return value == null ? "" : value;
		}
	}

	public class Playlist : IWMPPlaylist
	{
		private string playlistName;
		private ArrayList items;

		public Playlist(string name, ArrayList items)
		{
			this.playlistName = name;
			this.items = items;
		}

		public int count
		{
			get { return items.Count; }
		}

		public string name
		{
			get { return playlistName; }
		}

		public IWMPMedia this[int index]
		{
			get { return (IWMPMedia)items[index]; }
		}
	}

	public class PlaylistArray : IWMPPlaylistArray
	{
		private ArrayList playlists;

		public PlaylistArray(ArrayList playlists)
		{
			this.playlists = playlists;
		}

		public int count
		{
			get { return playlists.Count; }
		}

		public IWMPPlaylist Item(int index)
		{
			return (IWMPPlaylist)playlists[index];
		}
	}

	public class StringCollection : IWMPStringCollection
	{
		private ArrayList strings;

		public StringCollection(ArrayList strings)
		{
			this.strings = strings;
		}

		public int count
		{
			get { return strings.Count; }
		}

		public string Item(int index)
		{
			return (string)strings[index];
		}
	}

	// the library's media; values are compared as the player does, case ignored
	public class MediaCollection
	{
		private ArrayList items = new ArrayList();

		public void Add(IWMPMedia media)
		{
			items.Add(media);
		}

		public IWMPStringCollection getAttributeStringCollection(string attribute, string mediaType)
		{
			ArrayList values = new ArrayList();
			IWMPPlaylist media = getByAttribute("MediaType", mediaType);
			for (int i=0; i<media.count; i++)
			{
				string value = media[i].getItemInfo(attribute);
				bool found = false;
				foreach (string known in values) found |= Same(known, value);
				if (!found) values.Add(value);
			}
			return new StringCollection(values);
		}

		public IWMPPlaylist getByAuthor(string author)
		{
			return getByAttribute("Author", author);
		}

		public IWMPPlaylist getByAlbum(string album)
		{
			return getByAttribute("WM/AlbumTitle", album);
		}

		public IWMPPlaylist getByAttribute(string attribute, string value)
		{
			ArrayList found = new ArrayList();
			foreach (IWMPMedia media in items)
			{
				if (Same(media.getItemInfo(attribute), value)) found.Add(media);
			}
			return new Playlist(value, found);
		}

		private static bool Same(string a, string b)
		{
			return String.Compare(a, b, true) == 0;
		}
	}

	public class PlaylistCollection
	{
		private ArrayList playlists = new ArrayList();

		public void Add(IWMPPlaylist playlist)
		{
			playlists.Add(playlist);
		}

		public IWMPPlaylistArray getAll()
		{
			return new PlaylistArray(playlists);
		}

		public IWMPPlaylistArray getByName(string name)
		{
			ArrayList found = new ArrayList();
			foreach (IWMPPlaylist playlist in playlists)
			{
				if (playlist.name == name) found.Add(playlist);
			}
			return new PlaylistArray(found);
		}
	}

	// playback: the current playlist, the position within it and the play state
	public class WMPControls
	{
		private IWMPPlaylist playlist = new Playlist("", new ArrayList());
		private int position;
		private string state = "stopped";

		public IWMPPlaylist currentPlaylist
		{
			// Setting a playlist in this stub only rewinds to its first item, keeps the play state
			// and writes nothing; the ActiveX control, with autoStart on as by default, starts
			// playing it.
			set { playlist = value; position = 0; }
			get { return playlist; }
		}

		public IWMPMedia currentMedia
		{
			get { return position < playlist.count ? playlist[position] : null; }
		}

		public void play()
		{
			Report("playing");
		}

		public void pause()
		{
			Report("paused");
		}

		public void stop()
		{
			Report("stopped");
		}

		public void next()
		{
			if (position < playlist.count - 1) position++;
			Report(state);
		}

		public void previous()
		{
			if (position > 0) position--;
			Report(state);
		}

		private void Report(string newState)
		{
			state = newState;
			IWMPMedia media = currentMedia;
			Console.WriteLine("Windows Media Player: {0} {1}", state, media == null ? "" : media.name);
		}
	}
}
