/*
 * Sends diagnostic reports to the web service: the static LogSubmitter forwards to whatever
 * LogSubmitterBase implementation is registered, and the base class builds a plain-text report
 * from subject, app name, message and the sections subclasses add.
 */
using System;
using System.Text;

namespace Selbevio
{
	public static class LogSubmitter
	{
		public static void SubmitWtfLog (string subject, string message, Action<bool> done)
		{
			var impl = ImplementationContainer<LogSubmitterBase>.Implementation;
			// With nothing registered the log is dropped and done is never called.
			if (impl != null)
				impl.SubmitWtfLog (subject, message, done);
		}
	}

	public abstract class LogSubmitterBase
	{
		protected abstract string AppName { get; }

		protected void Initialize ()
		{
		}

		protected virtual void AppendHeader (StringBuilder sb)
		{
		}

		protected virtual void AppendNetworking (StringBuilder sb)
		{
		}

		protected virtual void AppendLog (StringBuilder sb)
		{
		}

		/// <summary>
		/// A getter that throws becomes its exception type name in parentheses, so one broken
		/// property cannot stop a report.
		/// </summary>
		protected string SafeProperty (Func<object> get)
		{
			try {
				var v = get ();
				return v == null ? "(null)" : v.ToString ();
			} catch (Exception e) {
				return "(" + e.GetType ().Name + ")";
			}
		}

		public void SubmitCrashLog (string message, string stack)
		{
			// The subject is the message's first line, so a null message gives just the prefix.
			SubmitLog ("Crash: " + (message ?? "").Split ('\n')[0].Trim (), message + Environment.NewLine + stack, null);
		}

		public void SubmitWtfLog (string subject, string message, Action<bool> done)
		{
			SubmitLog (subject, message, done);
		}

		public void SubmitLog (string subject, string message, Action<bool> done)
		{
			var report = BuildReport (subject, message);
			// Only exceptions thrown while starting the submission land in the catch and report
			// false; otherwise done gets the result's success.
			try {
				Session.WebService.SubmitLog (AppName, subject, report, result => {
					if (done != null)
						done (result.IsSuccess);
				});
			} catch (Exception e) {
				Hyena.Log.Warning ("LogSubmitter", "Submitting the log failed: {0}", e.Message);
				if (done != null)
					done (false);
			}
		}

		protected string BuildReport (string subject, string message)
		{
			var sb = new StringBuilder ();
			sb.AppendLine ("Subject: " + subject);
			sb.AppendLine ("App     : " + AppName);
			sb.AppendLine ();
			sb.AppendLine (message);
			sb.AppendLine ();
			AppendHeader (sb);
			AppendNetworking (sb);
			AppendLog (sb);
			return sb.ToString ();
		}

		public void UnhandledException (object sender, UnhandledExceptionEventArgs args)
		{
			var e = args.ExceptionObject as Exception;
			SubmitCrashLog (e == null ? "" + args.ExceptionObject : e.Message, e == null ? null : e.StackTrace);
		}
	}
}
