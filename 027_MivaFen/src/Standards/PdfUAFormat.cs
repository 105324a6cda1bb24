namespace MivaFen.Standards
{
	/// <summary>
	/// Specifies PDF/UA standard format.
	/// </summary>
	public enum PdfUAFormat
	{
		/// <summary>
		/// Conforms to PDF/UA-1.
		/// </summary>
		PdfUA1
	}
}
