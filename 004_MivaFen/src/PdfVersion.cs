namespace MivaFen
{
	/// <summary>
	/// Specifies supported versions of PDF.
	/// </summary>
	public enum PdfVersion
	{
		/// <summary>
		/// Unknown version.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// PDF 1.0 format version.
		/// </summary>
		Version10 = 10,
		/// <summary>
		///  PDF 1.1 format version.
		/// </summary>
		Version11 = 11,
		/// <summary>
		/// PDF 1.2 format version.
		/// </summary>
		Version12 = 12,
		/// <summary>
		/// PDF 1.3 format version.
		/// </summary>
		Version13 = 13,
		/// <summary>
		/// PDF 1.4 format version. The main new feature is transparency support. This version includes support for 128-bit encryption.
		/// </summary>
		Version14 = 14,
		/// <summary>
		/// PDF 1.5 format version. The main new features are optional content (layers) and support for 256-bit encryption.
		/// </summary>
		Version15 = 15,
		/// <summary>
		/// PDF 1.6 format version. The main new features are embedding of OpenType fonts and encrypted documents in which metadata is available for searching.
		/// </summary>
		Version16 = 16,
		/// <summary>
		/// PDF 1.7 format version. The main new features are signature enhancements, signature longevity enhancements, and wrapping of attachments.
		/// For more information please see Appendix B of the official PDF Reference guide.
		/// </summary>
		Version17 = 17,
		/// <summary>
		/// PDF 2.0 format version.
		/// </summary>
		Version20 = 20
	}
}
