using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies flip direction for a graphical content.
	/// </summary>
	[Flags]
	public enum PdfFlipDirection
	{
		/// <summary>
		/// No flip.
		/// </summary>
		NoFlip = 0,
		/// <summary>
		/// Vertical flip.
		/// </summary>
		VerticalFlip = 1,
		/// <summary>
		/// Horizontal flip.
		/// </summary>
		HorizontalFlip = 2
	}
}
