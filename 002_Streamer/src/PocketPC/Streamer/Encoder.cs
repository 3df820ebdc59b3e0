/*
 * Starts and stops a shared encoder object, and remote callers can reach it because the class
 * derives from MarshalByRefObject. Start rebuilds a single audio source group that reads the
 * default audio device and uses a profile file next to the executable, then broadcasts over HTTP
 * on port 8080. Stop halts the encoder.
 */
using System;
using System.Windows.Forms; 
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;

namespace StreamerServer
{
	public class Encoder : MarshalByRefObject
	{
		public Encoder()
		{

		}

		public void Start()
		{
			try
			{
				// If the encoder is already running, Start returns early, so a repeated call
				// leaves the live broadcast and its source group untouched.
				if (WMP.Encoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING) return;

				WMEncoderLib.IWMEncSourceGroupCollection sourceGroupCollection = WMP.Encoder.SourceGroupCollection;
				if (sourceGroupCollection.Count > 0) sourceGroupCollection.Remove("SG_1");
			
				WMEncoderLib.IWMEncSourceGroup sourceGroup = sourceGroupCollection.Add("SG_1");

				WMEncoderLib.IWMEncSource audioSource = sourceGroup.AddSource(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO);
				audioSource.SetInput("Default_Audio_Device", "Device", "");

				sourceGroup.Profile = System.IO.Path.Combine(Application.StartupPath, "pocketprofile.prx");

				WMEncoderLib.IWMEncBroadcast encBrd = WMP.Encoder.Broadcast;
				encBrd.set_PortNumber(WMEncoderLib.WMENC_BROADCAST_PROTOCOL.WMENC_PROTOCOL_HTTP,8080);
				WMP.Encoder.Start();

				
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to start the encoder.", err);
			}
		}

		public void Stop()
		{
			try
			{
				WMP.Encoder.Stop();
			}
			catch (Exception err)
			{
				throw new ApplicationException("Failed to stop the encoder.", err);
			}
		}
	}
}
