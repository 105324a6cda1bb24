using System;


using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen
{
	/// <summary>
	/// Represents a range of labeled pages.
	/// </summary>
	public class PdfPageLabelingRange
	{
		private PdfCosDictionary _dictionary;
    /// <summary>
    /// Kept outside the dictionary; the collection writes it as the key of this range's pair in
    /// Nums.
    /// </summary>
    private Int32 _documentPageNumber;

    /// <summary>
    /// Initializes a new instance of the <see cref="MivaFen.PdfPageLabelingRange"/> class.
    /// </summary>
    public PdfPageLabelingRange() {
      _dictionary = new Core.Cos.PdfCosDictionary();
      // Defaults: range starts at page 0, numbering at 1, empty prefix, Arabic style. Every setter
      // but the first writes an entry into the new dictionary.
      this.DocumentPageNumber = 0;
      this.LabelPageNumber = 1;
      this.Prefix = "";
      this.PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic;
    }

		/// <summary>
		/// DocumentPageNumber stays 0 here; the collection sets it from the Nums key after
		/// construction.
		/// </summary>
		internal PdfPageLabelingRange(PdfCosDictionary dictionary) {
			_dictionary = dictionary;
		}

		internal Core.Cos.PdfCosDictionary RegisterClient
		{
			get { return _dictionary; }
			set { _dictionary = value; }
		}

    /// <summary>
    /// Gets or sets the page number where the range starts.
    /// </summary>
    public Int32 DocumentPageNumber {
      get { return _documentPageNumber; }
      set { _documentPageNumber = value; }
    }

		/// <summary>
		/// Gets or sets the page number in this range.
		/// </summary>
		public Int32 LabelPageNumber
    {
			// Reads 1 when the entry is missing.
			get { return _dictionary.SplitCommand(ActivatorEditor.ConnectActivity(1539), 1); }
      set { _dictionary[Core.PdfNames.St] = new Core.Cos.PdfCosNumber(value); }
    }

		/// <summary>
		/// Gets or sets the label prefix.
		/// </summary>
		public String Prefix
		{
			get { return _dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1546), ""); }
			set { _dictionary[Core.PdfNames.P] = new Core.Cos.PdfCosString(value); }
		}

		/// <summary>
		/// Gets or sets the numbering style that shall be used for the numeric portion of each page label.
		/// </summary>
		public PdfPageLabelNumberStyle PageLabelNumberStyle
		{
			get { return ToolboxInvoker.ConnectActivity(_dictionary[Core.PdfNames.S] as Core.Cos.PdfCosName); }
			set { _dictionary[Core.PdfNames.S] = ToolboxInvoker.InsertMethod(value); }
		}
	}
}
