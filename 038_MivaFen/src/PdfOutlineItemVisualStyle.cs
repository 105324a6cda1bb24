/*
 * Bit flags for outline text style. Italic and Bold combine as 3.
 */
using System;

namespace MivaFen
{
	[Flags]
	public enum PdfOutlineItemVisualStyle
	{
		Regular = 0,
		Italic = 1,
		Bold = 1 << 1,
	}
}
