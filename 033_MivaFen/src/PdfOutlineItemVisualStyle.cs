/*
 * Flags enum with implicit values Regular 0, Italic 1 and Bold 2, so Italic | Bold is 3.
 */
using System;

namespace MivaFen
{   
	[Flags]
	public enum PdfOutlineItemVisualStyle
	{
		Regular,
		Italic,
		Bold
	}
}
