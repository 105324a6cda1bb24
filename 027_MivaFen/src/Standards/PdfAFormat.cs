namespace MivaFen.Standards
{
	/// <summary>
	/// Specifies PDF/A standard format.
	/// </summary>
	public enum PdfAFormat
	{
		/// <summary>
		/// Conforms to PDF/A-1b, ISO 19005-1:2005/Cor. 1:2007, Level B (entry level).
		/// </summary>
		PdfA1b,
		
		/// <summary>
		/// Conforms to PDF/A-2a, ISO 19005-2:2011, Level A (ensures logical structure, accessibility).
		/// </summary>
		PdfA2a,
		
		/// <summary>
		/// Conforms to PDF/A-2b, ISO 19005-2:2011, Level B (guarantees the same visual appearance generation when the file is printed or displayed).
		/// </summary>
		PdfA2b,
		
		/// <summary>
		/// Conforms to PDF/A-2u, ISO 19005-2:2011, Level U (ensures generation of correct Unicode character mapping, allowed text search and copying).
		/// </summary>
		PdfA2u,

		/// <summary>
		/// Conforms to PDF/A-3a, ISO 19005-3:2012, Level A (ensures logical structure, accessibility, allows to attach arbitrary documents).
		/// </summary>
		PdfA3a,

		/// <summary>
		/// Conforms to PDF/A-3b, ISO 19005-3:2012, Level B (guarantees the same visual appearance generation when the file is printed or displayed, allows to attach arbitrary documents).
		/// </summary>
		PdfA3b,

		/// <summary>
		/// Conforms to PDF/A-3u, ISO 19005-3:2012, Level U (ensures generation of correct Unicode character mapping, allows text search and copying, allows to attach arbitrary documents).
		/// </summary>
		PdfA3u
	}
}
