using System;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Represents indirect object stream.
	/// </summary>
	internal class ConfigStream : PdfCosObject
	{
		private string variableCollection;

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal ConfigStream()
		{
			// Reports the String type, so code that switches on Type treats it like a string
			// object.
			firstLog = PdfCosObjectType.String;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigStream"/> class.
		/// </summary>
		/// <param name="addressInstance">The string value.</param>
		internal ConfigStream(string addressInstance) : this()
		{
			ResolveDirectory = addressInstance;
		}

		/// <summary>
		/// Gets or sets the string value.
		/// </summary>
		/// <value>
		/// The string value.
		/// </value>
		internal string ResolveDirectory
		{
			get { return variableCollection; }
			set
			{
				// Null and empty both throw, so the stored value is never empty once set.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException(FileCollection.DetachQueue(622411));
				}
				variableCollection = value;
			}
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents this instance.</returns>
		public override string ToString()
		{
			// Raw text with no escaping; UpdateDisk writes this exact text.
			return variableCollection; //return unescaped string value.
		}

		internal override void UpdateDisk(QueueInvoker addressInstance, long queryHeader)
		{
			Resource.DetachQueue(addressInstance.BuildActivity, ToString());
		}

		/// <summary>
		/// Determines whether this object is match to specified object value.
		/// </summary>
		/// <param name="objectToMatch">The object to match.</param>
		/// <returns>
		///   <c>true</c> if this object value matches object to compare value for logical comparison; otherwise, <c>false</c>.
		/// </returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			var stringObject = objectToMatch as ConfigStream;
			if (stringObject == null)
			{
				return false;
			}
			// Ordinal string equality; any other object kind never matches.
			return stringObject.ResolveDirectory == ResolveDirectory;
		}
	}
}
