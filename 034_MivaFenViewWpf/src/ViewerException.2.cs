/*
 * Declares an internal exception type carrying an optional message and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace MivaFen.View.Wpf
{
	internal class ViewerException : Exception
	{
		internal ViewerException()
		{
		}

		internal ViewerException(string message) : base(message)
		{
		}

		internal ViewerException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Rebuilds the exception from serialized data through the base constructor.
		/// </summary>
		protected ViewerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
