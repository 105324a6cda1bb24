using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents mark information structure of PDF document.
	/// </summary>
	public class PdfMarkInformation
	{
		/// <summary>
		/// Holds the Marked, UserProperties and Suspects keys; the public flags read and write it
		/// directly.
		/// </summary>
		private PdfCosDictionary dictionary;

		/// <summary>
		/// Starts with an empty dictionary, so every flag reads false until set.
		/// </summary>
		public PdfMarkInformation()
		{
			dictionary = new PdfCosDictionary();
		}

		internal PdfMarkInformation(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return dictionary;
			}
		}

		/// <summary>
		/// Gets or sets value indicating if current document conforms to Tagged PDF convention.
		/// </summary>
		public bool IsTaggedPdf
		{
			get
			{
				// A missing Marked key reads as false, so absence and an explicit false look the
				// same.
				return dictionary.GetKeyValueAsBool(PdfNames.Marked, false);
			}
			set
			{
				// Setting false still writes the key rather than removing it.
				dictionary[PdfNames.Marked] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets value indicating if current document contains structure elements with user properties.
		/// </summary>
		public bool HasUserProperties
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.UserProperties, false);
			}
			set
			{
				dictionary[PdfNames.UserProperties] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets value indicating if current document has structure elements marked as suspects.
		/// </summary>
		public bool HasTagSuspects
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.Suspects, false);
			}
			set
			{
				dictionary[PdfNames.Suspects] = new PdfCosBoolean(value);
			}
		}
	}
}
