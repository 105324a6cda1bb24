using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
	/// <summary>
	///     Describes a group of pages in a PDF document that all share a common format for specifying their page numbers.
	/// </summary>
	public class PdfPageLabelingRange
	{
		PdfCosDictionary cosDictionary;
		/// <summary>
		/// Kept in a field rather than the dictionary, because the starting page is the key in the
		/// parent Nums array, not an entry here.
		/// </summary>
		int documentPageNumber;
		/// <summary>
		///     Creates new instance of PDF page labeling range.
		/// </summary>
		public PdfPageLabelingRange()
		{
			cosDictionary = new PdfCosDictionary();

			// Page 0 is the first page, and labels start at 1 in Arabic style with no prefix.
			DocumentPageNumber = 0;
			LabelPageNumber = 1;
			Prefix = "";
			PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
		}

		/// <summary>
		/// The style getter reads S without a null check, so a dictionary passed here needs an S
		/// entry that is a name.
		/// </summary>
		internal PdfPageLabelingRange(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		internal PdfCosDictionary DisconnectForm
		{
			get { return cosDictionary; }
			set { cosDictionary = value; }
		}

		/// <summary>
		///     Gets or sets the document page number where labeling range starts. 
		/// </summary>
		public int DocumentPageNumber
		{
			get { return documentPageNumber; }
			set { documentPageNumber = value; }
		}

		/// <summary>
		///     The value of the numeric portion for the first page label in a given page label range.
		/// </summary>
		public int LabelPageNumber
		{
			// When St is absent, numbering starts at 1.
			get { return cosDictionary.ListActivator("St", 1); }
			set
			{
				cosDictionary[PdfNames.St] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		///     The label prefix for page labels in a given page label range.
		/// </summary>
		public string Prefix
		{
			// A missing prefix reads as an empty string.
			get { return cosDictionary.ReplaceContext("P", ""); }
			set
			{
				cosDictionary[PdfNames.P] = new PdfCosString(value);
			}
		}

		/// <summary>
		///     The page numbering style of the label.
		/// </summary>
		public PdfPageLabelNumberStyle PageLabelNumberStyle
		{
			// A missing S entry, or one that is not a name, reaches the extension method as null;
			// any unrecognised name maps to None.
			get { return (cosDictionary[PdfNames.S] as PdfCosName).NavigateProcess(); }
			set
			{
				cosDictionary[PdfNames.S] = value.BatchBuildLine();
			}
		}
	}
}
