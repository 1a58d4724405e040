/*
 * Carries the outcome of a service call: either a result, or an error with a code, a message and
 * an optional exception. Success depends only on Error being null, so a success may still hold a
 * null or default Result.
 */
using System;

namespace Selbevio.Net
{
	public class SelbevioError
	{
		public SelbevioError (string code, string message, Exception exception = null)
		{
			Code = code;
			Message = message;
			Exception = exception;
		}

		public string Code { get; private set; }
		public string Message { get; private set; }
		public Exception Exception { get; private set; }

		public override string ToString ()
		{
			return Code + ": " + Message;
		}
	}

	public class SelbevioResult<T>
	{
		public SelbevioResult (T result)
		{
			Result = result;
		}

		public SelbevioResult (SelbevioError error)
		{
			Error = error;
		}

		public T Result { get; private set; }
		public SelbevioError Error { get; private set; }
		public bool IsSuccess { get { return Error == null; } }
	}
}
