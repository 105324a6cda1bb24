namespace MivaFen
{
	/// <summary>
	/// Specifies the page scaling option to be used when printing a PDF document from the print dialog box.
	/// </summary>
	public enum PdfPrintScaling
	{
		/// <summary>
		/// No specific scaling option.
		/// </summary>
		None,
		
		/// <summary>
		/// Use the current printer's scaling option as a print dialog default.
		/// </summary>
		AppDefault
	}
}
