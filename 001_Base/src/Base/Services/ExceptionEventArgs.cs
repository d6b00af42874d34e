/*
 * Event data that carries an exception and optional ErrorInfo, and formats itself as text.
 */
using System;

namespace Base.Services
{
	internal class ExceptionEventArgs : EventArgs
	{
		private Exception raised;
		private ErrorInfo info;

		public Exception Raised
		{
			get { return raised; }
		}

		public ErrorInfo Info
		{
			get { return info; }
		}

		public override string ToString()
		{
			// With info present, each entry becomes key=value followed by a carriage return, for
			// example "errorCode=42\r"; otherwise the exception's own text is used.
			if (info != null)
			{
				string result = string.Empty;
				foreach (var kv in info)
				{
					result += kv.Key + "=" + kv.Value + "\r";
				}

				return result;
			}

			return raised.ToString();
		}
	}
}
