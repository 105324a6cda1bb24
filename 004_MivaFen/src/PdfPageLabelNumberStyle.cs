namespace MivaFen
{
	/// <summary>
	/// Specifies the numbering style that is to be used for the numeric portion of each page label.
	/// </summary>
	public enum PdfPageLabelNumberStyle
	{
		/// <summary>
		/// Uppercase Roman numerals.
		/// </summary>
		UppercaseRoman,
		/// <summary>
		/// Lowercase Roman numerals.
		/// </summary>
		LowercaseRoman,
		/// <summary>
		/// Uppercase letters (A - Z for the first 26 pages, AA - ZZ for the second 26, and so on.
		/// </summary>
		UppercaseLetter,
		/// <summary>
		/// Lowercase letters (a - z for the first 26 pages, aa - zz for the second 26, and so on.
		/// </summary>
		LowercaseLetter,
		/// <summary>
		/// Decimal Arabic numerals (starting with 1)
		/// </summary>
		Arabic,
		/// <summary>
		/// No numeric portion is set for pages in the range.
		/// </summary>
		None
	}
}
