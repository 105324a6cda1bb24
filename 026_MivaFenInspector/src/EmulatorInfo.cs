using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents inspector-specific errors that occur during PDF operator execution.
	/// </summary>
	public class EmulatorInfo : ApplicationException
	{
		/// <summary>
		/// Internal, so only this assembly can raise it; no inner cause is recorded.
		/// </summary>
		internal EmulatorInfo(string message) : this(message, null)
		{
		}

		internal EmulatorInfo(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
