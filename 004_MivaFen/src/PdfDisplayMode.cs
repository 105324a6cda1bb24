namespace MivaFen
{
	/// <summary>
	/// Specifies the mode to use when opening PDF document.
	/// </summary>
	public enum PdfDisplayMode
	{
		/// <summary>
		/// Neither document outline nor thumbnail images are displayed.
		/// </summary>
		UseNone,

		/// <summary>
		/// Document outline is displayed.
		/// </summary>
		UseOutlines,

		/// <summary>
		/// Thumbnail images are displayed.
		/// </summary>
		UseThumbs,

		/// <summary>
		/// Document takes the entire screen.
		/// </summary>
		FullScreen,

		/// <summary>
		/// Optional content group panel is visible.
		/// </summary>
		UseOC,

		/// <summary>
		/// Attachments panel is visible.
		/// </summary>
		UseAttachments
	}
}
