using System;
using System.Runtime.Serialization;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents PDF View control exception.
	/// </summary>
	class StoreConverter : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StoreConverter"/> class.
		/// </summary>
		internal StoreConverter()
		{ 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreConverter"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		internal StoreConverter(string message)
			: base(message)
		{ 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreConverter"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">The inner exception.</param>
		internal StoreConverter(string message, Exception innerException)
			: base(message, innerException)
		{ 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreConverter"/> class with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo">SerializationInfo</see> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext">StreamingContext</see> that contains contextual information about the source or destination.</param>
		protected StoreConverter(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ 
		}
	}
}
