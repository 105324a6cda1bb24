using System;


namespace MivaFen
{
	/// <summary>
	/// Specifies the visual style of an outline item.
	/// </summary>
	[Flags]
	public enum PdfOutlineItemVisualStyle
	{
		/// <summary>
		/// Specifies normal, nonbolded, nonitalic text.
		/// </summary>
		Regular = 0,
		/// <summary>
		/// Specifies that outline item text must be italic.
		/// </summary>
		Italic = 1,
		/// <summary>
		/// Specifies that outline item text must be bold.
		/// </summary>
		Bold = 2
	}
}
