/*
 * Hosts the streaming server. The form carries a Windows Media Player control and creates a hidden
 * Windows Media Encoder. It stores both in the static WMP holder. It then registers Encoder,
 * Library and Player as singleton SOAP services on an HTTP channel. A tray icon's Exit item closes
 * the form, and the form's Closing handler stops the encoder and the player.
 */
using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;

namespace StreamerServer
{
	public class Form1 : System.Windows.Forms.Form
	{
		private AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer axWindowsMediaPlayer1;
		private WMEncoderLib.IWMEncoder Encoder;
		private WMEncoderLib.WMEncoderApp EncoderApp;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.ComponentModel.IContainer components;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This runs after InitializeComponent, which creates the control; WMP keeps it in a
			// static field for the whole process.
			WMP.Player = axWindowsMediaPlayer1;
			this.Encoder = null;
			EncoderApp = null;

			try
			{
				EncoderApp = new WMEncoderLib.WMEncoderAppClass();
				this.Encoder = EncoderApp.Encoder;
				// Keeps the encoder application's own window hidden.
				EncoderApp.Visible = false;
				WMP.Encoder = Encoder;
			}
			catch (Exception err)
			{
				// Any failure here aborts construction before the services, the channel or the
				// tray icon are set up.
				throw new ApplicationException("Failed to create the encoder object.", err);
			}


			// register the object as a Singleton, SAOP service
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(Encoder), "Encoder.soap", WellKnownObjectMode.Singleton);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(Library), "Library.soap", WellKnownObjectMode.Singleton);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(Player), "Player.soap", WellKnownObjectMode.Singleton);

			// create a channel so the remote object can be accessed, by default port
			// 9000 is used
			HttpChannel channel = new HttpChannel(9000);
			// Listens on port 9000; the Encoder.soap, Library.soap and Player.soap URIs registered
			// above are served through this channel.
			ChannelServices.RegisterChannel(channel);

			// build context menu
			contextMenu = new ContextMenu();
			contextMenu.MenuItems.Add(0, new MenuItem("Exit", new EventHandler(Exit_Click)));

			// build the notify icon
			notifyIcon = new NotifyIcon();
			notifyIcon.Text = "Pocket Streamer Server";
			notifyIcon.Visible = true;
			// Loads the icon from an embedded resource named App.ico, looked up relative to
			// Form1's namespace.
			notifyIcon.Icon = new Icon(this.GetType(), "App.ico");
			notifyIcon.ContextMenu = contextMenu;
		}

		protected void Exit_Click(object sender, EventArgs e)
		{
			// Close raises Closing, which stops the encoder and the player; Exit then ends the
			// message loop even when Application.Run was started without a form.
			this.Close();
			Application.Exit();
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The constructor's tray icon is not added to components, so it is disposed here
				// to remove it from the tray.
				notifyIcon.Dispose();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.axWindowsMediaPlayer1 = new AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
			this.SuspendLayout();
			// 
			// axWindowsMediaPlayer1
			// 
			this.axWindowsMediaPlayer1.Enabled = true;
			this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(80, 144);
			this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
			this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
			this.axWindowsMediaPlayer1.TabIndex = 0;
			// 
			// notifyIcon
			// 
			this.notifyIcon.Text = "notifyIcon";
			this.notifyIcon.Visible = true;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.axWindowsMediaPlayer1);
			this.Name = "Form1";
			this.Text = "Form1";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Uses the static WMP values set in the constructor, so it stops the same encoder and
		/// player shared across the process.
		/// </summary>
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{		
			// stop the encoder and media player
			WMP.Encoder.Stop();
			WMP.Player.Ctlcontrols.stop();
		}
	}
}
