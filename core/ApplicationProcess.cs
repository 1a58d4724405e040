/*
 * Base for the running process: the most recently constructed subclass becomes Current, and
 * subclasses report their name, memory figures and log stream.
 */
using System.IO;

namespace Selbevio
{
	public abstract class ApplicationProcess
	{
		public static ApplicationProcess Current { get; private set; }

		protected ApplicationProcess ()
		{
			Current = this;
		}

		public abstract string ProcessName { get; }
		public abstract long MemoryUsageLimit { get; }
		public abstract long CurrentMemoryUsage { get; }
		public abstract long DeviceTotalMemory { get; }

		protected abstract Stream OpenLogStream ();
	}
}
