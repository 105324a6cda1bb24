using System;

namespace MivaFen
{
	/// <summary>
	/// Represents PDF document duplex printing.
	/// </summary>
	public enum PdfDuplexPrinting
	{
		/// <summary>
		/// Default application setting.
		/// </summary>
		None,
		/// <summary>
		/// Single sided page printing.
		/// </summary>
		Simplex,
		/// <summary>
		/// Double sided page printing with flip of the short edge of the sheet.
		/// </summary>
		DuplexFlipShortEdge,
		/// <summary>
		/// Double sided page printing with filp of the long edge of the sheet.
		/// </summary>
		DuplexFlipLongEdge
	}

	/// <summary>
	/// Represents PDF document print scaling.
	/// </summary>
	public enum PdfPrintScaling
	{
		/// <summary>
		/// No automatic print scaling.
		/// </summary>
		None,
		/// <summary>
		/// Application's default print scaling.
		/// </summary>
		AppDefault
	}

	/// <summary>
	/// Represents PDF document page layout.
	/// </summary>
	public enum PdfPageLayout
	{
		/// <summary>
		/// Reader's default layout.
		/// </summary>
		ReaderDefault,
		/// <summary>
		/// Single page.
		/// </summary>
		SinglePage,
		/// <summary>
		/// One column.
		/// </summary>
		OneColumn,
		/// <summary>
		/// First and all odd pages on the left and all even pages on the right.
		/// </summary>
		TwoColumnLeft,
		/// <summary>
		/// First and all odd pages on the right and all even pages on the left.
		/// </summary>
		TwoColumnRight,
		/// <summary>
		/// First page and all odd pages on the left and all next even pages on the right, but when display 
		/// only first page show it in the center i.e. two pages will be at the center.
		/// </summary>
		TwoPageLeft,
		/// <summary>
		/// First page and all odd pages on the right and all next even pages on the left, but when display 
		/// only first page show it in the center i.e. two pages will be at the center.
		/// </summary>
		TwoPageRight,
	}

	/// <summary>
	/// Represents PDF page tab order.
	/// </summary>
	public enum PdfPageTabOrder
	{
		/// <summary>
		/// Current row order.
		/// </summary>
		Row,
		/// <summary>
		/// Current column order.
		/// </summary>
		Column,
		/// <summary>
		/// Current order of the structure.
		/// </summary>
		Structure,
		/// <summary>
		/// Order equals to the order in which annotations are added to the page.
		/// </summary>
		Annotations,
		/// <summary>
		/// Order equals to the order in which widgets(form fields) are added to the form or to the page.
		/// </summary>
		Widgets
	}

	/// <summary>
	/// Represents PDF output intent type.
	/// </summary>
	public enum PdfOutputIntentType
	{
		/// <summary>
		/// PDF/X.
		/// </summary>
		PdfX,
		/// <summary>
		/// PDF/A-1.
		/// </summary>
		PdfA1,
		/// <summary>
		/// Unknown.
		/// </summary>
		Unknown
	}

	/// <summary>
	/// Represents PDF page label number style.
	/// </summary>
	public enum PdfPageLabelNumberStyle
	{
		/// <summary>
		/// Uppercase roman numerals (e.g., I, II, etc)
		/// </summary>
		UppercaseRoman,
		/// <summary>
		/// Lowercase roman numerals (e.g., i, ii, etc)
		/// </summary>
		LowercaseRoman,
		/// <summary>
		/// Uppercase letters (e.g., A, B, etc)
		/// </summary>
		UppercaseLetter,
		/// <summary>
		/// Lowercase letters (e.g., a, b, etc)
		/// </summary>
		LowercaseLetter,
		/// <summary>
		/// Arabic numerals (e.g., 1, 2, etc)
		/// </summary>
		Arabic,
		/// <summary>
		/// No numbers.
		/// </summary>
		None
	}

	/// <summary>
	/// Represents PDF document display mode.
	/// </summary>
	public enum PdfDisplayMode
	{
		/// <summary>
		/// Neither document outline (bookmarks) nor thumbnail images should be visible.
		/// </summary>
		UseNone,
		/// <summary>
		/// Document outline (bookmarks) visable.
		/// </summary>
		UseOutlines,
		/// <summary>
		/// Thumbnail images visible.
		/// </summary>
		UseThumbs,
		/// <summary>
		/// FullScreen mode, with no menu bar, window controls, or any other window visible.
		/// </summary>
		FullScreen,
		/// <summary>
		/// Optional content(OCG) group panel visible.
		/// </summary>
		UseOC,
		/// <summary>
		/// Attachments panel visible.
		/// </summary>
		UseAttachments
	}

	/// <summary>
	/// Represents PDF attachment relationshipt.
	/// </summary>
	public enum PdfFileAttachmentRelationship
	{
		/// <summary>
		/// The source of the data was the referenced file.
		/// </summary>
		Source,
		/// <summary>
		/// The referenced file represents the data.
		/// </summary>
		Data,
		/// <summary>
		/// The data was an alternative rendition of the referenced file.
		/// </summary>
		Alternative,
		/// <summary>
		/// The data was a supplemental rendition of the referenced file.
		/// </summary>
		Supplement,
		/// <summary>
		/// The relationship is either unknown or unspecified.
		/// </summary>
		Unspecified
	}
}
