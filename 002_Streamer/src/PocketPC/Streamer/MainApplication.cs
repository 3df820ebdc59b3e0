/*
 * Starts the server with its form hidden and runs a formless message loop that only
 * Application.Exit ends.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Windows.Forms;

namespace StreamerServer
{
	public class MainApplication
	{
		public MainApplication()
		{
		}

		public static void Main()
		{
			Form frm = new Form1();
			frm.Visible = false;
			Application.Run();
		}

	}
}
