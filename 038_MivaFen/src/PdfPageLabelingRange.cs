using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen
{
	/// <summary>
	/// Represents a page labeling range.
	/// </summary>
	public class PdfPageLabelingRange
	{
		private PdfCosDictionary dictionary;

		private int documentPageNumber;

		#region Constructors

		/// <summary>
		/// Initializes new instance of the <see cref="PdfPageLabelingRange"/> class.
		/// </summary>
		public PdfPageLabelingRange()
		{
			// A new range starts at document page 0, labelled 1, with no prefix and Arabic
			// numbers.
			dictionary = new PdfCosDictionary();
			DocumentPageNumber = 0;
			LabelPageNumber = 1;
			Prefix = "";
			PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
		}

		internal PdfPageLabelingRange(PdfCosDictionary dictionary)
		{
			// DocumentPageNumber is not stored in this dictionary. It is the key in the Nums
			// array, so the loading collection assigns it afterwards.
			this.dictionary = dictionary;
		}
		#endregion

		#region Internal Properties

		internal PdfCosDictionary ExtractWindow
		{
			get
			{
				return dictionary;
			}
			set
			{
				dictionary = value;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the 0-based document page number.
		/// </summary>
		public int DocumentPageNumber
		{
			get
			{
				return documentPageNumber;
			}
			set
			{
				// Changing this after the range has been added does not update the key in the Nums
				// array. Reassign the item to update it.
				documentPageNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets numeric value of the first page label in this range.
		/// </summary>
		public int LabelPageNumber
		{
			get
			{
				// St defaults to 1 when absent.
				return dictionary.OrderStub("St", 1);
			}
			set
			{
				dictionary[PdfNames.St] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets string that shall be prefixed to the numeric portion of the page label.
		/// </summary>
		public string Prefix
		{
			get
			{
				return dictionary.AddDomain("P", "");
			}
			set
			{
				dictionary[PdfNames.P] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the numbering style that shall be used for the numeric portion of each page label.
		/// </summary>
		public PdfPageLabelNumberStyle PageLabelNumberStyle
		{
			get
			{
				return ToolboxAttribute.DetachQueue(dictionary[PdfNames.S] as PdfCosName);
			}
			set
			{
				dictionary[PdfNames.S] = ToolboxAttribute.GeneratePlugin(value);
			}
		}
		#endregion
	}
}
