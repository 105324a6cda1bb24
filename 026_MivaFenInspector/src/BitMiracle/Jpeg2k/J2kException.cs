using System;
using System.Runtime.Serialization;

namespace BitMiracle.Jpeg2k
{
	/// <summary>
	/// Exception raised for JPEG 2000 codec errors.
	/// </summary>
	[Serializable]
	public class J2kException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="J2kException"></see> class.
		/// </summary>
		public J2kException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="J2kException"></see> class with a specified error message.
		/// </summary>
		public J2kException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="J2kException"></see> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		public J2kException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization constructor, needed for [Serializable] so the exception can cross
		/// serialization boundaries.
		/// </summary>
		protected J2kException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
