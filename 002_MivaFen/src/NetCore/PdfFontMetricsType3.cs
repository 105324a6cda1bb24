/*
 * Font metrics that index a flat int array by character code; the constructor allocates 256 zero
 * widths, and the Widths setter can swap in an array of any length.
 */
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
	internal class PdfFontMetricsType3 : PdfFontMetrics
	{
		int[] widths;

		internal PdfFontMetricsType3(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
			double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
			: base(name, ascent, descent, leading, capHeight, xHeight,
			stemV, stemH, averageWidth, maxWidth, boundingBox)
		{
			widths = new int[256];
		}

		internal int[] Widths
		{
			get
			{
				return widths;
			}
			set
			{
				widths = value;
			}
		}

		internal override int GetCharWidth(int code)
		{
			int width = 0;
			// Negative codes and codes past the array end get 0 instead of throwing; code 300
			// against 256 entries returns 0.
			if ((code >= 0) && (code < widths.Length))
			{
				width = widths[code];
			}
			return width;
		}
	}
}
