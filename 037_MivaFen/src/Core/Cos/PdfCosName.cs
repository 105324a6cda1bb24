namespace MivaFen.Core.Cos
{
	using System;
	using MivaFen.Wpf;

	/// <summary>
	/// Represents PDF name object.
	/// </summary>
	public class PdfCosName : PdfCosObject
	{
		protected string value;

		/// <summary>
		/// Initializes a new instance of the PdfCosName class.
		/// </summary>
		public PdfCosName()
		{
			managerPosition = PdfCosObjectType.Name;

		}

		/// <summary>
		/// Initializes a new instance of the PdfCosName class with the specified value.
		/// </summary>
		/// <param name="value">
		/// Text name for this Cos Name object.
		/// </param>
		public PdfCosName(string value)
			: this()
		{
			Value = value;
		}

		/// <summary>
		/// Gets or sets the text of this Cos Name object.
		/// </summary>
		public string Value
		{
			get { return value; }
			set
			{
				// Null and empty are both rejected with ArgumentNullException, so Value is never
				// null after construction with a value. The parameterless constructor leaves it
				// null.
				if ((value == null) || (value.Length == 0))
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(137994));
				}

				// A name must start with a fixed prefix. Callers pass the full token, not a bare
				// word.
				if (!value.StartsWith(MemoryInfo.BatchBuildMethod(202)))
				{
					throw new ArgumentException(MemoryInfo.BatchBuildMethod(610250));
				}

				this.value = value;
				AttachProject();
			}
		}

		/// <summary>
		/// Returns a string representation of this Cos Name object.
		/// </summary>
		/// <returns>
		/// Returns a string representation of this Cos Name object.
		/// </returns>
		public override string ToString()
		{
			return value;
		}

		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			// The name passes through PathSite.ConnectPath before it is written. Subclasses
			// override this method to write it raw or not at all.
			PackageInvoker.BatchBuildMethod(handlerHeader.SelectAssistant, PathSite.ConnectPath(value, true));
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosName name = objectToMatch as PdfCosName;
			if (name == null)
			{
				return false;
			}

			return name.Value == Value;
		}

		internal override PdfCosObject ChangeServer()
		{
			// A new name with the same text, so a copy can change without touching the source.
			return new PdfCosName(value);
		}

		/// <summary>
		/// Determines whether the provided object is equal to this Cos Name.
		/// </summary>
		/// <param name="obj">The object to be compared to this Cos Name.</param>
		/// <returns>True if the objects are equal, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			PdfCosName name = obj as PdfCosName;
			if (name == null)
			{
				return false;
			}

			// Ordinal-insensitive CompareTo is culture-dependent, while GetHashCode is ordinal.
			// Equals and the hash must agree for use as dictionary keys.
			return value.CompareTo(name.Value) == 0;
		}

		/// <summary>
		/// Gets the hash code for this Cos Name.
		/// </summary>
		/// <returns>
		/// Hash code for this Cos Name.
		/// </returns>
		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
	}
}
