// Stand-in for Windows Media Encoder (WMEncoderLib), a host that cannot run here: only what
// StreamerServer calls. It keeps the run state and what the code set, and Start and Stop write
// to standard output what the encoder would broadcast. Its source groups are named, one to a name.
using System;
using System.Collections;

namespace WMEncoderLib
{
	/// <summary>
	/// This stub has only two states, so RunState goes straight from stopped to running; the
	/// encoder library's enum also has states such as starting and stopping.
	/// </summary>
	public enum WMENC_ENCODER_STATE
	{
		WMENC_ENCODER_RUNNING,
		WMENC_ENCODER_STOPPED
	}

	public enum WMENC_SOURCE_TYPE
	{
		WMENC_AUDIO
	}

	public enum WMENC_BROADCAST_PROTOCOL
	{
		WMENC_PROTOCOL_HTTP
	}

	public interface WMEncoderApp
	{
		IWMEncoder Encoder { get; }
		bool Visible { set; get; }
	}

	public interface IWMEncoder
	{
		WMENC_ENCODER_STATE RunState { get; }
		IWMEncSourceGroupCollection SourceGroupCollection { get; }
		IWMEncBroadcast Broadcast { get; }
		void Start();
		void Stop();
	}

	public interface IWMEncSourceGroupCollection
	{
		int Count { get; }
		IWMEncSourceGroup Add(string name);
		void Remove(string name);
	}

	public interface IWMEncSourceGroup
	{
		IWMEncSource AddSource(WMENC_SOURCE_TYPE type);
		string Profile { set; get; }
	}

	public interface IWMEncSource
	{
		void SetInput(string input, string scheme, string stream);
	}

	public interface IWMEncBroadcast
	{
		void set_PortNumber(WMENC_BROADCAST_PROTOCOL protocol, int port);
	}

	public class WMEncoderAppClass : WMEncoderApp
	{
		private IWMEncoder encoder = new WMEncoder();
		private bool visible = true;

		public IWMEncoder Encoder
		{
			get { return encoder; }
		}

		public bool Visible
		{
			set { visible = value; }
			get { return visible; }
		}
	}

	public class WMEncoder : IWMEncoder, IWMEncSourceGroupCollection, IWMEncBroadcast
	{
		private WMENC_ENCODER_STATE state = WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED;
		private SortedList sourceGroups = new SortedList();
		private WMENC_BROADCAST_PROTOCOL protocol;
		private int port;

		public WMENC_ENCODER_STATE RunState
		{
			get { return state; }
		}

		public IWMEncSourceGroupCollection SourceGroupCollection
		{
			get { return this; }
		}

		public IWMEncBroadcast Broadcast
		{
			get { return this; }
		}

		public int Count
		{
			get { return sourceGroups.Count; }
		}

		public IWMEncSourceGroup Add(string name)
		{
			SourceGroup sourceGroup = new SourceGroup(name);
			sourceGroups.Add(name, sourceGroup); // throws when the name is taken
			return sourceGroup;
		}

		public void Remove(string name)
		{
			sourceGroups.Remove(name);
		}

		public void set_PortNumber(WMENC_BROADCAST_PROTOCOL protocol, int port)
		{
			this.protocol = protocol;
			this.port = port;
		}

		public void Start()
		{
			state = WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING;
			Console.WriteLine("Windows Media Encoder: running, {0}, {1} port {2}", sourceGroups.GetByIndex(0), protocol, port);
		}

		public void Stop()
		{
			state = WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED;
			Console.WriteLine("Windows Media Encoder: stopped");
		}
	}

	public class SourceGroup : IWMEncSourceGroup, IWMEncSource
	{
		private string name;
		private string input = "";
		private string profile = "";

		public SourceGroup(string name)
		{
			this.name = name;
		}

		// the stand-in's source group holds one source
		public IWMEncSource AddSource(WMENC_SOURCE_TYPE type)
		{
			return this;
		}

		public void SetInput(string input, string scheme, string stream)
		{
			this.input = input;
		}

		public string Profile
		{
			set { profile = value; }
			get { return profile; }
		}

		public override string ToString()
		{
			return String.Format("source group {0}, input {1}, profile {2}", name, input, profile);
		}
	}
}
