namespace MivaFen
{
	/// <summary>
	/// Specifies the standard output intent type.
	/// </summary>
	public enum PdfOutputIntentType
	{
		/// <summary>
		///  Specifies the PDF/X output intent.
		/// </summary>
		PdfX,

		/// <summary>
		///  Specifies the PDF/A-1 output intent.
		/// </summary>
		PdfA1,

		/// <summary>
		/// The output intent does not comply with published standards.
		/// </summary>
		Unknown
	}
}
