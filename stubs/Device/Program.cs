// Stand-in for the phone: the Device program, which boots the app and reads one command a line, printing the screen after each.
using System;

namespace Device
{
	static class Program
	{
		static int Main (string[] args)
		{
			string server = null, data = null, name = "", mccmnc = "";
			bool mobile = Array.IndexOf (args, "--mobile") >= 0;
			args = Array.FindAll (args, a => a != "--mobile");
			for (int i = 0; i < args.Length; i += 2)
				if (args[i] == "--server" && i + 1 < args.Length)
					server = args[i + 1];
				else if (args[i] == "--data" && i + 1 < args.Length)
					data = args[i + 1];
				else if (args[i] == "--operator" && i + 1 < args.Length)
					name = args[i + 1];
				else if (args[i] == "--mccmnc" && i + 1 < args.Length)
					mccmnc = args[i + 1];
				else {
					Console.Error.WriteLine ("usage: Device [--server URL] [--data DIR] [--operator NAME] [--mccmnc CODE] [--mobile]");
					return 2;
				}
			using var phone = new Phone (server, data) { OperatorName = name, OperatorMccMnc = mccmnc, MobileData = mobile };
			Console.Write (phone.Run ("screen"));
			for (string line; (line = Console.ReadLine ()) != null && line.Trim () != "quit";)
				Console.Write (phone.Run (line));
			return 0;
		}
	}
}
