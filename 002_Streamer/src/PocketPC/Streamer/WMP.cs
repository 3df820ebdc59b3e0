/*
 * Static holder through which the form shares its media player control and encoder; both are
 * process-wide and stay null until Form1's constructor assigns them.
 */
namespace StreamerServer
{
	class WMP
	{
		private static AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer _player;
		private static WMEncoderLib.IWMEncoder _encoder;

		public WMP()
		{

		}

		public static AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer Player
		{
			set { _player = value; }
			get { return _player; }
		}

		public static WMEncoderLib.IWMEncoder Encoder
		{
			set { _encoder = value; }
			get { return _encoder; }
		}
	}
}
