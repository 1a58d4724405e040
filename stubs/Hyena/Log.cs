// Replacement for the Hyena library's logging, with the members the app and core call only.
using System;

namespace Hyena
{
    public enum LogPriority { Verbose, Debug, Info, Warning, Error, Critical, Emergency }

    public class LogEntry
    {
        public LogEntry (LogPriority priority, string tag, string messageSubject, string formattedMessage)
        {
            Priority = priority;
            Tag = tag;
            MessageSubject = messageSubject;
            FormattedMessage = formattedMessage;
            TimeStamp = DateTime.Now;
        }

        public LogPriority Priority { get; private set; }
        public string Tag { get; private set; }
        public string MessageSubject { get; private set; }
        public string FormattedMessage { get; private set; }
        public DateTime TimeStamp { get; private set; }
    }

    public static class Log
    {
        public static Action<LogEntry> Handler { get; set; }

        public static void Debug (string tag, Exception e, string format, params object [] args) { Write (LogPriority.Debug, tag, e, format, args); }
        public static void Info (string tag, string format, params object [] args) { Write (LogPriority.Info, tag, null, format, args); }
        public static void Info (string tag, Exception e, string format, params object [] args) { Write (LogPriority.Info, tag, e, format, args); }
        public static void Warning (string tag, string format, params object [] args) { Write (LogPriority.Warning, tag, null, format, args); }
        public static void Warning (string tag, Exception e, string format, params object [] args) { Write (LogPriority.Warning, tag, e, format, args); }
        public static void Error (string tag, string format, params object [] args) { Write (LogPriority.Error, tag, null, format, args); }
        public static void Error (string tag, Exception e, string format, params object [] args) { Write (LogPriority.Error, tag, e, format, args); }

        // A message is formatted only when it has arguments, and a bad format never throws.
        static void Write (LogPriority priority, string tag, Exception e, string format, object [] args)
        {
            string message = format ?? "";
            if (args != null && args.Length > 0) {
                try {
                    message = string.Format (message, args);
                } catch (FormatException) {
                    message += " " + string.Join (", ", args);
                }
            }
            var entry = new LogEntry (priority, tag, message, e == null ? message : message + Environment.NewLine + e);
            var handler = Handler;
            if (handler != null) {
                handler (entry);
            } else {
                Console.Error.WriteLine ("[{0}] {1}: {2}", priority, tag, entry.FormattedMessage);
            }
        }
    }
}
