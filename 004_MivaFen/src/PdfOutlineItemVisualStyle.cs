namespace MivaFen
{
	/// <summary>
	/// Specifies the visual style for outline items.
	/// </summary>
	[System.Flags]
	public enum PdfOutlineItemVisualStyle
	{
		/// <summary>
		/// Regular visual style.
		/// </summary>
		Regular = 0,

		/// <summary>
		/// Italic font style.
		/// </summary>
		Italic = 1,

		/// <summary>
		/// Bold font style.
		/// </summary>
		Bold = 2
	}
}
