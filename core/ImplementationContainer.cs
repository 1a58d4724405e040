/*
 * Holds one settable implementation per reference type T, shared across the process and null until
 * assigned.
 */
namespace Selbevio
{
	public static class ImplementationContainer<T> where T : class
	{
		public static T Implementation { get; set; }
	}
}
