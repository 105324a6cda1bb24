/*
 * Read-only list of laid-out lines returned by wrapping; it wraps the given list rather than
 * copying it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Text
{
	public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
	{
		internal PdfTextLineCollection(IList<PdfTextLine> lineList)
			:base(lineList)
		{
		}
	}
}
