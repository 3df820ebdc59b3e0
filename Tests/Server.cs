using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PocketStreamerTests
{
	// StreamerServer, started once as its Main starts it, on a media library made here
	static class Server
	{
		public static readonly string Music = Path.Combine(Path.GetTempPath(), "PocketStreamerTests");
		public static readonly Thread Thread = new Thread(Run);
		public static Control Ui; // made on the server's thread, to run code there
		static readonly StringWriter output = new StringWriter();
		static readonly TextWriter console = TextWriter.Synchronized(output);
		static readonly ManualResetEvent ready = new ManualResetEvent(false);

		static bool started;

		public static void Start()
		{
			if (started) return;
			started = true;
			Directory.CreateDirectory(Music);
			string library = Path.Combine(Music, "library.txt");
			File.WriteAllLines(library, new[] {
				Track("Blue Train", "John Coltrane", "Blue Train", "A"),
				Track("Moment's Notice", "John Coltrane", "Blue Train", "A"),
				Track("So What", "Miles Davis", "Kind of Blue", "B"),
				"Title=Jazz Radio\tMediaType=radio",
				"Playlist=Evening\tSo What\tBlue Train" });
			// Named after collection A, the Blue Train tracks' ID; the tests expect this art for
			// those tracks and none for collection B.
			new Bitmap(30, 20).Save(Path.Combine(Music, "AlbumArt_A_Large.jpg"), ImageFormat.Jpeg);
			Environment.SetEnvironmentVariable("WMP_LIBRARY", library);
			// Synchronized because the server thread writes while tests read and clear the log
			// through TakeLog, which locks on the same wrapper.
			Console.SetOut(console);
			Thread.Start();
			// Ui is assigned on the server thread only before ready is set, so it must not be
			// touched before this wait.
			ready.WaitOne();
			Ui.Invoke(new MethodInvoker(delegate { })); // answered once Main's message loop runs
		}

		static void Run()
		{
			Ui = new Control();
			// CreateControl makes the handle that Invoke needs, on this thread, so invoked code
			// runs here.
			Ui.CreateControl();
			ready.Set();
			StreamerServer.MainApplication.Main();
		}

		static string Track(string title, string author, string album, string collection)
		{
			return "Title=" + title + "\tAuthor=" + author + "\tWM/AlbumTitle=" + album + "\tWM/WMContentID=" + title
				+ "\tWM/WMCollectionID=" + collection + "\tMediaType=audio\tSourceURL=" + Path.Combine(Music, title + ".mp3");
		}

		public static string Url(string service)
		{
			return "http://localhost:9000/" + service + ".soap";
		}

		// what the stand-ins wrote since the last call
		public static string TakeLog()
		{
			lock (console)
			{
				string log = output.ToString();
				// Emptying the builder under the lock means each logged line is returned by
				// exactly one call.
				output.GetStringBuilder().Length = 0;
				return log;
			}
		}

		// StreamerServer.WMP, which holds the player and the encoder
		public static PropertyInfo Wmp(string name)
		{
			return typeof(StreamerServer.Form1).Assembly.GetType("StreamerServer.WMP").GetProperty(name);
		}

		public static object Get(object o, string field)
		{
			return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static void Call(object o, string method, params object[] args)
		{
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}
	}
}
