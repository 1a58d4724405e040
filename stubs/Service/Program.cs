// Stand-in for the music service: the command line that serves it on 127.0.0.1 until stopped.
using System;
using System.Threading;

namespace ServiceStandIn
{
	static class Program
	{
		static int Main (string[] args)
		{
			int port = 0;
			for (int i = 0; i + 1 < args.Length; i++)
				if (args [i] == "--port" && !Int32.TryParse (args [i + 1], out port))
					return Usage ();
			var server = new MusicServer (port) { LogWriter = Console.Error };
			server.Start ();
			Console.WriteLine ("Service stand-in listening on " + server.BaseUrl);
			var stop = new ManualResetEvent (false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set (); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set ();
			stop.WaitOne ();
			server.Stop ();
			return 0;
		}

		static int Usage ()
		{
			Console.Error.WriteLine ("usage: Service [--port N]");
			return 2;
		}
	}
}
