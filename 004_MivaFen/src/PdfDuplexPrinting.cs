namespace MivaFen
{
	/// <summary>
	/// Specifies the page handling option to be used when printing a PDF document.
	/// </summary>
	public enum PdfDuplexPrinting
	{
		/// <summary>
		/// No option is specified.
		/// </summary>
		None,
		/// <summary>
		/// Print single-sided.
		/// </summary>
		Simplex,
		/// <summary>
		/// Duplex and flip on the short edge of the sheet.
		/// </summary>
		DuplexFlipShortEdge,
		/// <summary>
		/// Duplex and flip on the long edge of the sheet.
		/// </summary>
		DuplexFlipLongEdge
	}
}
