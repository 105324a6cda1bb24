/*
 * Holds text that is written to the output exactly as stored, with no escaping or delimiters
 * added, while reporting the String type; PdfSignatureDictionary uses it for hex contents and a
 * byte range placeholder.
 */
using System;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	internal class PdfCosRawString : PdfCosObject
	{
		private string value;

		internal string Value
		{
			get
			{
				return value;
			}
			set
			{
				// Null and empty text are both refused, so a value set here has at least one
				// character.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("Value property cannot be null or empty.");
				}
				this.value = value;
			}
		}

		internal PdfCosRawString()
		{
			objectType = PdfCosObjectType.String;
		}

		internal PdfCosRawString(string value)
			: this()
		{
			Value = value;
		}

		public override string ToString()
		{
			return value;
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			ContentStreamWriter.WriteText(saveContext.Stream, ToString());
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosRawString pdfCosRawString = objectToMatch as PdfCosRawString;
			if (pdfCosRawString == null)
			{
				return false;
			}
			return pdfCosRawString.Value == Value;
		}
	}
}
