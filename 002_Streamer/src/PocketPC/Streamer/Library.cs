/*
 * Builds an XML description of the player's media library for remote clients and serves album art.
 * GetLibrary joins three fragments inside a <library> root: artists with their albums and tracks,
 * playlists by name, and radio stations by name. Each fragment is the OuterXml of its own
 * XmlDocument. Every builder reads the shared WMP.Player object and wraps any failure in an
 * ApplicationException that keeps the original as its inner exception. GetAlbumArt finds a track
 * by title and returns its cover image as Base64.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting;

namespace StreamerServer
{
	public class Library : MarshalByRefObject 
	{
		public Library()
		{

		}

		public string GetLibrary() 
		{
			// The fragments are joined as plain strings, giving
			// <library><artists>…</artists><playlists>…</playlists><radio>…</radio></library> in
			// that order. An empty collection still adds its wrapper, such as <artists />.
			StringBuilder libraryXml = new StringBuilder("<library>");
			libraryXml.Append(this.BuildAudio());
			libraryXml.Append(this.BuildPlaylists());
			libraryXml.Append(this.BuildRadio());
			libraryXml.Append("</library>");

			return libraryXml.ToString();
		}

		private string BuildAudio()
		{
			try
			{
				XmlDocument libraryXml = new XmlDocument();

				// build the artists...albums
				XmlElement artistsElement = libraryXml.CreateElement("artists");
				libraryXml.AppendChild(artistsElement);
				// One <artist> element is made for each Author value among audio items.
				// BuildAlbums then uses that name to query the artist's tracks.
				Microsoft.MediaPlayer.Interop.IWMPStringCollection stringCollection = WMP.Player.mediaCollection.getAttributeStringCollection("Author", "AUDIO");
				for (int i=0;i<stringCollection.count;i++) 
				{
					// build contributing artist element
					XmlElement artistElement = libraryXml.CreateElement("artist");

					// build title element and attribute
					XmlAttribute artistAttribute = libraryXml.CreateAttribute("name");
					artistAttribute.Value = stringCollection.Item(i); 
					artistElement.Attributes.Append(artistAttribute);

					// get the albums
					BuildAlbums(libraryXml, artistElement);

					// append it to the artist element
					artistsElement.AppendChild(artistElement);
				}

				return libraryXml.OuterXml;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to obtain list of artists.", err);
			}
		}

		/// <summary>
		/// Groups an artist's tracks under &lt;album&gt; elements keyed by the WM/AlbumTitle value,
		/// inside a new &lt;albums&gt; child of the given artist element. Items whose MediaType is
		/// "playlist" are skipped.
		/// </summary>
		private void BuildAlbums(XmlDocument libraryXml, XmlElement artist)
		{
			// get artists tracks
			Microsoft.MediaPlayer.Interop.IWMPPlaylist tracks = WMP.Player.mediaCollection.getByAuthor(artist.GetAttribute("name"));


			// create albums element
			XmlElement albumsElement = libraryXml.CreateElement("albums");
			artist.AppendChild(albumsElement);

				
			// loop through each track
			for (int i=0; i<tracks.count; i++)
			{
				Microsoft.MediaPlayer.Interop.IWMPMedia track = tracks[i];

				
				// build track attributes
				if (track.getItemInfo("MediaType")!="playlist") 
				{
					// build track element
					XmlElement trackElement = libraryXml.CreateElement("track");
					XmlAttribute idAttribute = libraryXml.CreateAttribute("ID");
					idAttribute.Value = track.getItemInfo("WM/WMContentID");
					trackElement.Attributes.Append(idAttribute);

					XmlAttribute titleAttribute = libraryXml.CreateAttribute("title");
					titleAttribute.Value = track.getItemInfo("Title");
					trackElement.Attributes.Append(titleAttribute);

					string albumTitle = track.getItemInfo("WM/AlbumTitle");
						
					// look for existing ablum
					bool foundAlbum = false;
					// Searches the albums already built for this artist, comparing titles exactly.
					// For example, tracks on albums A, B, A give two album elements, and the third
					// track joins the first A.
					XmlNodeList albums = albumsElement.GetElementsByTagName("album");
					if (albums.Count>0)
					{
						for (int j=0; j<albums.Count;j++) 
						{
							XmlNode album = albums.Item(j);
							string albumName = ((XmlElement)album).GetAttribute("title");
							if (albumName==albumTitle) 
							{
								// found it so append
								album.AppendChild(trackElement);
								foundAlbum = true;
								break;
							}
						}
					}

					// albulm wasn't found so create one
					if (!foundAlbum)
					{
						// album doesn't exists yet so create it
						XmlElement albumElement = libraryXml.CreateElement("album");
						XmlAttribute albumAttribute = libraryXml.CreateAttribute("title");
						albumAttribute.Value = albumTitle;
						albumElement.Attributes.Append(albumAttribute);
						albumsElement.AppendChild(albumElement);
						albumElement.AppendChild(trackElement);
					}
				}
			}
		}

		private string BuildPlaylists()
		{
			try
			{
				XmlDocument libraryXml = new XmlDocument();

				// build the playlists
				XmlElement playlistsElement = libraryXml.CreateElement("playlists");
				libraryXml.AppendChild(playlistsElement);


				// Only playlist names are emitted here; the player looks a playlist's contents up
				// by name when a client plays it.
				Microsoft.MediaPlayer.Interop.IWMPPlaylistArray playlists = WMP.Player.playlistCollection.getAll();
				for (int i=0;i<playlists.count;i++) 
				{
					// build playlist element
					XmlElement playlistElement = libraryXml.CreateElement("playlist");

					// build name attribute
					XmlAttribute nameAttribute = libraryXml.CreateAttribute("name");
					Microsoft.MediaPlayer.Interop.IWMPPlaylist playlist = playlists.Item(i);
					nameAttribute.Value = playlist.name;
					playlistElement.Attributes.Append(nameAttribute);
					
					// append it to the playlists element
					playlistsElement.AppendChild(playlistElement);
				}

				return libraryXml.OuterXml;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to obtain list of artists.", err);
			}
		}

		private string BuildRadio()
		{
			try
			{
				XmlDocument libraryXml = new XmlDocument();

				// build the radio stations
				XmlElement radioElement = libraryXml.CreateElement("radio");
				libraryXml.AppendChild(radioElement);

				// Radio stations are the media items whose MediaType attribute is RADIO, and each
				// is listed by its name property.
				Microsoft.MediaPlayer.Interop.IWMPPlaylist stations = WMP.Player.mediaCollection.getByAttribute("MediaType", "RADIO");
				for (int i=0;i<stations.count;i++) 
				{
					// create radio station element
					XmlElement stationElement = libraryXml.CreateElement("radiostation");

					// create station name elements
					XmlAttribute nameAttribute = libraryXml.CreateAttribute("name");
					Microsoft.MediaPlayer.Interop.IWMPMedia station = stations[i];
					nameAttribute.Value = station.name;
					
					stationElement.Attributes.Append(nameAttribute);
					
					// append it to the radio element
					radioElement.AppendChild(stationElement);
				}

				return libraryXml.OuterXml;
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to obtain list of artists.", err);
			}
		}

		public string GetAlbumArt(string title)
		{
			try
			{
				// Uses the first media item whose Title matches.
				Microsoft.MediaPlayer.Interop.IWMPMedia media = WMP.Player.mediaCollection.getByAttribute("Title", title)[0];

				// the album art file lives beside the media file
				string albumArtFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(media.sourceURL), String.Format("AlbumArt_{0}_Large.jpg", media.getItemInfo("WM/WMCollectionID")));

				// The path joins the media file's directory with its WM/WMCollectionID; for
				// example, collection ID X gives AlbumArt_X_Large.jpg beside the track.
				if (File.Exists(albumArtFile)) 
				{
					MemoryStream ms = new MemoryStream();
					// The JPEG is re-encoded as BMP before Base64 encoding, so the string carries
					// bitmap bytes rather than the original file.
					Bitmap img = new Bitmap(albumArtFile);
					img.Save(ms, ImageFormat.Bmp);
					byte[] imgBytes = ms.ToArray();
					return Convert.ToBase64String(imgBytes);
				} 
				else 
				{
					// When no art file exists, the method returns an empty string instead of
					// throwing.
					return "";
				}
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to get album art.", err);
			}
		}

	}
}
