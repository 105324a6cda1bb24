namespace MivaFen.Forms
{
	/// <summary>
	/// Push button highlight styles.
	/// </summary>
	public enum PdfPushButtonHighlightMode
	{
		/// <summary>
		/// These values match PdfLinkAnnotationHighlightStyle member for member, from None at 0 to
		/// Push at 3.
		/// </summary>
		None,
		Invert,
		Outline,
		Push
	}
}
