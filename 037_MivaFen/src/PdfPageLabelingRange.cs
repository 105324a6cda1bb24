using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen
{
	/// <summary>
	/// Represents the page labeling in a document range.
	/// </summary>
	public class PdfPageLabelingRange
	{
		private PdfCosDictionary cosDictionary;
		/// <summary>
		/// Held only in this field and never written to the dictionary. The internal constructor
		/// leaves it at 0.
		/// </summary>
		private int documentPageNumber;

		/// <summary>
		/// Initializes new instance of PdfPageLabelingRange class.
		/// </summary>
		public PdfPageLabelingRange()
		{
			// A new range writes its defaults into the dictionary: start 1, empty prefix, Arabic
			// style.
			cosDictionary = new PdfCosDictionary();

			DocumentPageNumber = 0;
			LabelPageNumber = 1;
			Prefix = "";
			PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
		}

		/// <summary>
		/// Initializes new instance of PdfPageLabelingRange class.
		/// </summary>
		/// <param name="cosDictionary">Cos object.</param>
		internal PdfPageLabelingRange(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosDictionary;
			}
			set
			{
				cosDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets document page number.
		/// </summary>
		public int DocumentPageNumber
		{
			get
			{
				return documentPageNumber;
			}
			set
			{
				documentPageNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets label page number.
		/// </summary>
		public int LabelPageNumber
		{
			get
			{
				// A missing St entry reads as 1.
				return cosDictionary.AddQueue("St", 1);
			}
			set
			{
				cosDictionary[PdfNames.St] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets page number prefix.
		/// </summary>
		public string Prefix
		{
			get
			{
				return cosDictionary.DetachIcon("P", "");
			}
			set
			{
				cosDictionary[PdfNames.P] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets label page number style.
		/// </summary>
		public PdfPageLabelNumberStyle PageLabelNumberStyle
		{
			get
			{
				return CommandHelper.BatchBuildMethod(cosDictionary[PdfNames.S] as PdfCosName);
			}
			set
			{
				cosDictionary[PdfNames.S] = CommandHelper.ConnectTemplate(value);
			}
		}
	}
}
