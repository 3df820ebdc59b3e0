/*
 * Lets the user edit the server host address in a dialog prefilled with the current value. The OK
 * menu item sets DialogResult to OK, after which the caller reads Host. The soft input panel opens
 * when the address box gains focus.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PocketStreamer
{
	public class SettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox hostAddress;
		private System.Windows.Forms.Label label1;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemOK;

		public SettingsForm(string host)
		{
			InitializeComponent();
			this.hostAddress.Text = host;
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
			this.hostAddress = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemOK = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemOK);
			// 
			// menuItemOK
			// 
			this.menuItemOK.Text = "OK";
			this.menuItemOK.Click += new System.EventHandler(this.menuItemOK_Click);
			// 
			// hostAddress
			// 
			this.hostAddress.Location = new System.Drawing.Point(16, 40);
			this.hostAddress.Size = new System.Drawing.Size(208, 20);
			this.hostAddress.Text = "";
			this.hostAddress.GotFocus += new System.EventHandler(this.hostAddress_GotFocus);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Text = "Host address:";
			// 
			// SettingsForm
			//	
			this.Controls.Add(this.hostAddress);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Text = "Settings";

		}
		#endregion

		private void menuItemOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void hostAddress_GotFocus(object sender, System.EventArgs e)
		{
			this.inputPanel1.Enabled = true;
		}

		public string Host
		{
			get
			{
				// Returns the box's current text as typed, without trimming or checking it.
				return this.hostAddress.Text;
			}
		}
	}
}
