/*
 * Window that shows a media library in three tree views: artists with their albums and tracks,
 * playlists, and radio stations. It also sends the chosen item to a remote player. The library XML
 * comes either from a local cache file at construction or from the library service when the
 * toolbar button is pressed. Both paths feed an XmlTextReader to BuildTree, which hands each
 * element to AddNode. AddNode relies on fields holding the latest artist and album nodes, so
 * elements are nested in document order. A Play that completes sets DialogResult to Yes; the
 * constructor leaves it at Retry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Net;
using System.Web.Services.Protocols;

namespace PocketStreamer
{
	public class LibraryForm : Form
	{
		/// <summary>
		/// Server host taken at construction. It is used to build the player and library endpoint
		/// URLs with port 9000.
		/// </summary>
		private string host;
		/// <summary>
		/// Cache file beside the executable. It is read by the constructor and overwritten after
		/// each download.
		/// </summary>
		private string libraryPath;

		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton syncButton;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ContextMenu libraryPopupMenu;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TreeView audioTreeView;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage audioTab;
		private System.Windows.Forms.TabPage playlistsTab;
		private System.Windows.Forms.TabPage radioTab;
		private System.Windows.Forms.TreeView playlistsTreeView;
		private System.Windows.Forms.TreeView radioTreeView;

		/// <summary>
		/// Latest artist and album nodes added. AddNode attaches album elements under artistNode
		/// and track elements under albumNode.
		/// </summary>
		private TreeNode artistNode;
		private TreeNode albumNode;
		private TreeNode playlistNode;
		private TreeNode radioStationNode;

		public LibraryForm( string host )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Create image list
			//
			imageList1.Images.Add( GetIcon( "sync" ) );
			//
			// Assign image indices
			//
			toolBar1.Buttons[0].ImageIndex = 0;
			//
			// Store server address
			//
			DialogResult = DialogResult.Retry;
			this.host = host;
			//
			// Attemt to open library on disk
			//
			try
			{
				// Any failure while locating or parsing the cache is swallowed by the empty catch,
				// leaving the trees empty or partly filled.
				libraryPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "library.xml");
				if( File.Exists( libraryPath ) )
				{
					XmlTextReader reader = new XmlTextReader( libraryPath );
					reader.WhitespaceHandling = WhitespaceHandling.None;
					// With no resolver, the reader fetches no external resources such as DTDs
					// referenced by the file.
					reader.XmlResolver = null;
					BuildTree( reader );
				}
			}
			// Catch all errors, do nothing
			catch{}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.syncButton = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.audioTreeView = new System.Windows.Forms.TreeView();
			this.libraryPopupMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.audioTab = new System.Windows.Forms.TabPage();
			this.playlistsTab = new System.Windows.Forms.TabPage();
			this.playlistsTreeView = new System.Windows.Forms.TreeView();
			this.radioTab = new System.Windows.Forms.TabPage();
			this.radioTreeView = new System.Windows.Forms.TreeView();
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.Add(this.syncButton);
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// audioTreeView
			// 
			this.audioTreeView.ContextMenu = this.libraryPopupMenu;
			this.audioTreeView.ImageIndex = -1;
			this.audioTreeView.Location = new System.Drawing.Point(8, 8);
			this.audioTreeView.SelectedImageIndex = -1;
			this.audioTreeView.Size = new System.Drawing.Size(224, 224);
			// 
			// libraryPopupMenu
			// 
			this.libraryPopupMenu.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Play";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.audioTab);
			this.tabControl1.Controls.Add(this.playlistsTab);
			this.tabControl1.Controls.Add(this.radioTab);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(240, 264);
			// 
			// audioTab
			// 
			this.audioTab.Controls.Add(this.audioTreeView);
			this.audioTab.Location = new System.Drawing.Point(4, 4);
			this.audioTab.Size = new System.Drawing.Size(232, 238);
			this.audioTab.Text = "Audio";
			// 
			// playlistsTab
			// 
			this.playlistsTab.Controls.Add(this.playlistsTreeView);
			this.playlistsTab.Location = new System.Drawing.Point(4, 4);
			this.playlistsTab.Size = new System.Drawing.Size(232, 238);
			this.playlistsTab.Text = "Playlists";
			// 
			// playlistsTreeView
			// 
			this.playlistsTreeView.ContextMenu = this.libraryPopupMenu;
			this.playlistsTreeView.ImageIndex = -1;
			this.playlistsTreeView.Location = new System.Drawing.Point(8, 8);
			this.playlistsTreeView.SelectedImageIndex = -1;
			this.playlistsTreeView.Size = new System.Drawing.Size(224, 224);
			// 
			// radioTab
			// 
			this.radioTab.Controls.Add(this.radioTreeView);
			this.radioTab.Location = new System.Drawing.Point(4, 4);
			this.radioTab.Size = new System.Drawing.Size(232, 238);
			this.radioTab.Text = "Radio";
			// 
			// radioTreeView
			// 
			this.radioTreeView.ContextMenu = this.libraryPopupMenu;
			this.radioTreeView.ImageIndex = -1;
			this.radioTreeView.Location = new System.Drawing.Point(8, 8);
			this.radioTreeView.SelectedImageIndex = -1;
			this.radioTreeView.Size = new System.Drawing.Size(224, 224);
			// 
			// LibraryForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 294);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.toolBar1);
			this.MinimizeBox = false;
			this.Text = "Media Library";

		}
		#endregion
		/// <summary>
		/// Loads an embedded icon named from the assembly name. For example, "sync" in an assembly
		/// named PocketStreamer gives PocketStreamer.Images.sync.ico. GetManifestResourceStream
		/// returns null when no such resource exists.
		/// </summary>
		private Icon GetIcon( string name )
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			Stream iconStream = assembly.GetManifestResourceStream(
				assembly.GetName().Name + ".Images." + name + ".ico" );
			return( new Icon( iconStream ) );
		}

		/// <summary>
		/// Reads to the end, passing only element nodes to AddNode, so text, attributes and end
		/// tags are not visited directly. It then closes the reader and selects the first artist,
		/// if any.
		/// </summary>
		private void BuildTree( XmlTextReader reader )
		{
			while ( reader.Read() )
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					AddNode( reader );
				}
			}
			reader.Close();
			if( audioTreeView.Nodes.Count > 0 )
				audioTreeView.SelectedNode = audioTreeView.Nodes[0];
		}

		private void AddNode( XmlTextReader reader )
		{
			// Element names outside these five are skipped, so a wrapping root element adds
			// nothing. Each empty name or title is displayed as "Unknown".
			switch( reader.Name )
			{
				case "artist":
                    // Artists are the top-level nodes of the audio tree.
                    artistNode = audioTreeView.Nodes.Add( reader.GetAttribute("name") );
					if (artistNode.Text.Length == 0)
						artistNode.Text = "Unknown";
					artistNode.Tag = "artist";
					break;
				case "album":
					albumNode = artistNode.Nodes.Add( reader.GetAttribute("title") );
					if (albumNode.Text.Length == 0)
						albumNode.Text = "Unknown";
					albumNode.Tag = "album";
					break;
				case "track":
					TreeNode trackNode = albumNode.Nodes.Add( reader.GetAttribute("title") );
					if (trackNode.Text.Length == 0)
						trackNode.Text = "Unknown";
					// Tracks keep their ID attribute as Tag, while the other four kinds store
					// their kind name. menuItem1_Click sends any Tag other than those four names
					// down the track branch.
					trackNode.Tag = reader.GetAttribute("ID");
					break;
				case "playlist":
					playlistNode = playlistsTreeView.Nodes.Add( reader.GetAttribute("name") );
					if (playlistNode.Text.Length == 0)
						playlistNode.Text = "Unknown";
					playlistNode.Tag = "playlist";
					break;
				case "radiostation":
					radioStationNode = radioTreeView.Nodes.Add( reader.GetAttribute("name") );
					if (radioStationNode.Text.Length == 0)
						radioStationNode.Text = "Unknown";
					radioStationNode.Tag = "radiostation";
					break;
			}
		}

		/// <summary>
		/// Picks the selected node from the tree on the visible tab and sends its displayed text to
		/// the player operation chosen by the node's Tag.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			//
			// Check for actionable selection
			//
			if( audioTreeView.SelectedNode != null )
			{
				//
				// Send selection to server
				//
				try
				{
					Player.PlayerService playerService = new Player.PlayerService();
					// A new proxy is made on every click and pointed at the configured host.
					playerService.Url = "http://" + host + ":9000/Player.soap";
					TreeNode node = null;
					switch(tabControl1.SelectedIndex)
					{
						case 0:
							node = audioTreeView.SelectedNode;
							break;
						case 1:
							node = playlistsTreeView.SelectedNode;
							break;
						case 2:
							node = radioTreeView.SelectedNode;
							break;
						default:
							node = audioTreeView.SelectedNode;
							break;
					}
					if( node == null )
						return;
					// For example, a node tagged "album" with text "Blue" calls PlayAlbum("Blue"),
					// while a track node falls through to default.
					switch((string)node.Tag)
					{
						case "artist":
							playerService.PlayArtist(node.Text);
							break;
						case "album":
							playerService.PlayAlbum(node.Text);
							break;
						case "playlist":
							playerService.PlayPlaylist(node.Text);
							break;
						case "radiostation":
							playerService.PlayRadioStation(node.Text);
							break;
						default:
							playerService.PlayTrack(node.Text);
							break;
					}
				}
				catch(WebException)
				{
					// A WebException means the server could not be reached. Returning here skips
					// the DialogResult change below.
					MessageBox.Show(
						"Cannot find server at address " + host,
						"Communication error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
					return;
				}
				catch( SoapException se )
				{
					MessageBox.Show(
						"Failed to play selection.\r\n" + se.Message,
						"Server error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);
					return;
				}
			}
			// Assigning DialogResult on a form shown modally closes it.
			DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Replaces all three trees with a fresh download from the library service, then caches
		/// that download.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string libraryContent = "";
			//
			// Clear current tree contents
			//
			audioTreeView.Nodes.Clear();
			// The trees are cleared before the request, so a failed download leaves them empty
			// until the next sync.
			playlistsTreeView.Nodes.Clear();
			radioTreeView.Nodes.Clear();
			//
			// Get library contents
			//
			try
			{
				Library.LibraryService proxy = new Library.LibraryService();
			    proxy.Url = "http://" + host + ":9000/Library.soap";
				libraryContent = proxy.GetLibrary();
			}
			catch(WebException)
			{
				MessageBox.Show(
					"Cannot find server at address " + host,
					"Communication error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				return;
			}
			catch( SoapException se )
			{
				MessageBox.Show(
					"Failed to download library.\r\n" + se.Message,
					"Server error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				return;
			}
			//
			// If library contents, then build tree
			//
			if( libraryContent.Length > 0 )
			{
				// An empty reply skips parsing, and BuildTree is not called.
				XmlTextReader reader = new XmlTextReader(new StringReader(libraryContent));
				reader.WhitespaceHandling = WhitespaceHandling.None;
				reader.XmlResolver = null;
				BuildTree( reader );
			}
			//
			// Store local copy of library
			//
			try
			{
				// Writes the downloaded text unchanged over the cache file so the next start loads
				// it. Write errors are ignored.
				XmlTextWriter writer = new XmlTextWriter( libraryPath, System.Text.Encoding.UTF8 );
				writer.WriteRaw(libraryContent);
				writer.Close();
			}
			// Catch all errors, do nothing
			catch{}
		}
	}
}
