/*
 * Sends a log report to the service; any successful answer gives true.
 */
using System;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public partial class WebService
	{
		public void SubmitLog (string appName, string subject, string report, Action<SelbevioResult<bool>> done)
		{
			Call ("SubmitLog", new { appName, subject, report }, e => true, done);
		}
	}
}
