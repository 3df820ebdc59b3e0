// Stand-in for the Pocket PC's soft keyboard (Microsoft.WindowsCE.Forms.InputPanel), a device part
// that the desktop does not have: only what PocketStreamer calls.
namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		private bool enabled;

		public bool Enabled
		{
			set { enabled = value; }
			get { return enabled; }
		}
	}
}
