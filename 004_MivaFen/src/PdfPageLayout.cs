namespace MivaFen
{
	/// <summary>
	/// Specifies layout that is to be used when opening PDF document.
	/// </summary>
	public enum PdfPageLayout
	{
		/// <summary>
		/// Reader default.
		/// </summary>
		ReaderDefault,

		/// <summary>
		/// Display one page at a time.
		/// </summary>
		SinglePage,

		/// <summary>
		/// Display the pages in one column.
		/// </summary>
		OneColumn,

		/// <summary>
		/// Display the pages in two columns, With odd-numbered pages on the left.
		/// </summary>
		TwoColumnLeft,

		/// <summary>
		/// Display the pages in two columns, With odd-numbered pages on the right.
		/// </summary>
		TwoColumnRight,

		/// <summary>
		/// (PDF 1.5) Display the pages two at a time, With odd-numbered pages on the left.
		/// </summary>
		TwoPageLeft,

		/// <summary>
		/// (PDF 1.5) Display the pages two at a time, With odd-numbered pages on the right.
		/// </summary>
		TwoPageRight
	}
}
