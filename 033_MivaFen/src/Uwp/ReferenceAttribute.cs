using MivaFen.Core;
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Represents the reference value that identifies an object in the PDF document.
	/// </summary>
	internal class ReferenceAttribute : PdfCosObject
	{
		/// <summary>
		/// Marks the object as a string type; the reference text stays null until the other
		/// constructor or the property setter assigns it.
		/// </summary>
		internal ReferenceAttribute()
		{
			currentTimer = PdfCosObjectType.String;
		}

		/// <summary>
		/// Initializes a new instance of the class by using the specified reference as a text value.
		/// </summary>
		/// <param name="reference">The reference text.</param>
		internal ReferenceAttribute(string reference)
			: this()
		{
			UnregisterLine = reference;
		}

		#region internal properties

		internal string UnregisterLine
		{
			get
			{
				return referenceText;
			}

			set
			{
				// Empty text is rejected like null, so a successfully set reference always holds
				// at least one character.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("Value property cannot be null or empty.");
				}

				referenceText = value;
			}
		}

		#endregion

		/// <summary>
		/// Returns a string that represents the current reference.
		/// </summary>
		/// <returns>The reference text.</returns>
		public override string ToString()
		{
			return referenceText;
		}

		#region Overrided Methods

		internal override void DeployGroup(CommandInvoker writer, long position)
		{
			// Writes the text exactly as stored, with no surrounding delimiters added here.
			DeviceCollection.LoadDrive(writer.CopyImage, ToString());
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			var reference = objectToMatch as ReferenceAttribute;
			if (reference == null)
			{
				return false;
			}

			// Two references match only when their texts are equal by ordinal comparison; any
			// other object type never matches.
			return reference.UnregisterLine == UnregisterLine;
		}

		#endregion

		#region private fields

		private string referenceText;

		#endregion
	}
}
