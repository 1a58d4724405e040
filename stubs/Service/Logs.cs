// Stand-in for the music service: the diagnostic reports clients send.
using System;
using System.Collections.Generic;

namespace ServiceStandIn
{
	public class LogReport
	{
		public string App { get; set; }
		public string Subject { get; set; }
		public string Report { get; set; }
		public string User { get; set; }
	}

	public partial class MusicServer
	{
		public List<LogReport> Reports { get; } = new List<LogReport> ();

		[Api]
		object SubmitLog (Request r)
		{
			Reports.Add (new LogReport {
				App = r.Str ("appName"), Subject = r.Str ("subject"), Report = r.Need ("report"),
				User = r.User == null ? null : r.User.Key
			});
			Write ("log report received: " + r.Str ("subject"));
			return true;
		}
	}
}
