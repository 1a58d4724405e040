/*
 * Fetches one source by key and reads it with ModelReader.Source.
 */
using System;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public partial class WebService
	{
		public void GetSource (string key, Action<SelbevioResult<Source>> done)
		{
			Call ("GetSource", new { key }, ModelReader.Source, done);
		}
	}
}
