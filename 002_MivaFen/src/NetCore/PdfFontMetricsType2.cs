/*
 * Font metrics that give each character code's width from a code-to-width dictionary, falling back
 * to a default width for codes not in it. Assigning the Encoding decides whether that fallback is
 * halved: an RKSJ encoding turns halving on, and any other encoding turns it off.
 */
using System.Collections.Generic;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
	internal class PdfFontMetricsType2 : PdfFontMetrics
	{
		Dictionary<int, double> widths;
		bool hasHalfWidthCodes;
		PdfEncoding encoding;
		double defaultWidth;

		internal PdfFontMetricsType2(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
			double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
			: base(name, ascent, descent, leading, capHeight, xHeight,
			stemV, stemH, averageWidth, maxWidth, boundingBox)
		{
			widths = new Dictionary<int, double>();
			hasHalfWidthCodes = false;
		}

		internal Dictionary<int, double> Widths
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

		internal PdfEncoding Encoding
		{
			get
			{
				return encoding;
			}
			set
			{
				encoding = value;
				hasHalfWidthCodes = encoding is PdfRksjEncoding;
			}
		}

		internal double DefaultWidth
		{
			get
			{
				return defaultWidth;
			}
			set
			{
				defaultWidth = value;
			}
		}

		internal override int GetCharWidth(int code)
		{
			double width = 0;
			if (!widths.TryGetValue(code, out width))
			{
				width = defaultWidth;
				if (hasHalfWidthCodes)
				{
					// Only codes missing from the dictionary reach this point: with a default of
					// 1000, code 65 or 200 gets 500, while code 300 keeps 1000.
					if (code < 128 || (code >= 161 && code <= 223))
					{
						width /= 2;
					}
				}
			}
			// The cast truncates toward zero, so a width of 500.7 is returned as 500.
			return (int)width;
		}
	}
}
