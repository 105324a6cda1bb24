/*
 * Outline text styles as bit flags, so Italic | Bold combines to 3.
 */
using System;

namespace MivaFen
{
	[Flags]
	public enum PdfOutlineItemVisualStyle
	{
		Regular = 0,
		Italic = 1,
		Bold = 2
	}
}
