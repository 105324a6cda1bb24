using MivaFen.Xamarin.Mac;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents the PdfCosName object.
	/// </summary>
	public class PdfCosName : PdfCosObject
	{
		/// <summary>
		/// The string value of name object.
		/// </summary>
		protected string value;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCosName"/> class.
		/// </summary>
		public PdfCosName()
		{
			this.firstLog = PdfCosObjectType.Name;
		}
		
		/// <summary>
		/// Name object constructor.
		/// </summary>
		public PdfCosName(string value)
			: this()
		{
			Value = value;
		}

		/// <summary>
		/// Name value.
		/// </summary>
		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				// Null and empty both raise ArgumentNullException.
				if (value == null || value.Length == 0)
				{
					throw new System.ArgumentNullException(FileCollection.DetachQueue(137735));
				}

				// A name must start with the required prefix; otherwise ArgumentException is
				// thrown and the old value is kept.
				if (!value.StartsWith(FileCollection.DetachQueue(131)))
				{
					throw new System.ArgumentException(FileCollection.DetachQueue(622293));
				}

				this.value = value;
				// Runs only after both checks pass, so a rejected value leaves no mark.
				ListAddin();
			}
		}

		///<summary>
		/// Get string representation of name object.
		///</summary>
		public override string ToString()
		{
			return value;
		}

		internal override void UpdateDisk(QueueInvoker invoker, long queryHeader)
		{
			// The value is passed through ChangeNode before writing, while ToString returns it
			// raw.
			Resource.DetachQueue(invoker.BuildActivity, ReferenceSite.ChangeNode(value, true));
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
			var nameObject = objectToMatch as PdfCosName;
			if (nameObject == null)
			{
				return false;
			}
			return nameObject.Value == Value;
		}

		/// <summary>
		/// Returns a new name with the same string, so changes to the copy do not reach this
		/// instance.
		/// </summary>
		internal override PdfCosObject ClearDisk()
		{
			return new PdfCosName(value);
		}

		public override bool Equals(object obj)
		{
			var compare = obj as PdfCosName;
			if (compare == null)
			{
				return false;
			}
			// Ordinal-free CompareTo is culture sensitive, while GetHashCode hashes the raw
			// string.
			return value.CompareTo(compare.Value) == 0;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
	}
}
