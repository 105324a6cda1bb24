/*
 * Builds a CID-keyed TrueType font whose Type0 dictionary is assembled from the CjkFontData
 * tables, or wraps an existing font dictionary, and writes text as two-byte big-endian character
 * codes in hex strings. Every constructor sets cosFont first and then calls LoadFontMetrics, which
 * reads the metrics back from the first descendant font's descriptor, so the dictionary has to
 * exist before metrics load. Layout widths come from a fixed rule rather than the W entry: codes
 * below 256 are 500 units and all others are 1000. GetFittedTextLength, GetGlyphsForShow and
 * AlignText all scale that rule by Size/1000.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class PdfIdentityCidFontType2 : PdfFont
	{
		private CjkFontFace m_fontFace;

		internal PdfIdentityCidFontType2(PdfStandardFontFace fontFace, double size)
		{
			// The standard face value is shifted down by 100, so a value of 105 becomes
			// CjkFontFace 5.
			var ff = (int)fontFace;
			m_fontFace = (CjkFontFace)(ff - 100);
			Size = size;
			cosFont = CreateCosFontDictionary();
			LoadFontMetrics();
		}

		internal PdfIdentityCidFontType2(CjkFontFace fontFace, double size)
		{
			m_fontFace = fontFace;
			Size = size;
			cosFont = CreateCosFontDictionary();
			LoadFontMetrics();
		}

		internal PdfIdentityCidFontType2(PdfCosDictionary cosFont)
		{
			// m_fontFace keeps its default of 0 here, so FontAscent and FontFace comparisons treat
			// this font as face 0.
			this.cosFont = cosFont;
			LoadFontMetrics();
		}

		internal CjkFontFace FontFace
		{
			get { return m_fontFace; }
			set
			{
				// Only the COS dictionary is rebuilt on a change. Setting the same face keeps the
				// existing dictionary object.
				if (value != m_fontFace)
				{
					m_fontFace = value;
					cosFont = CreateCosFontDictionary();
				}
			}
		}

		public override double GetCharWidth(char charCode)
		{
			return GetCharGlyphWidth(charCode);
		}
		internal double GetCharGlyphWidth(char c)
		{
			// For example, 'A' (65) gives 500 and a code of 0x4E00 gives 1000. At size 10 these
			// become 5 and 10 points.
			var m = (int)c;
			if (m < 256) return 500;
			return 1000;
		}
		private PdfCosDictionaryContainer CreateCosFontDictionary()
		{
			var ffn = (int)m_fontFace;
			// The face number picks the name, and the face divided by four picks the table row.
			// For example, face 5 uses FontNames[5] with row 1.
			var fnt = ffn / 4;

			var panose = new PdfCosDictionary();
			panose[PdfNames.Panose] = new PdfCosString(CjkFontData.CidSystemInfo[fnt][3]);

			var fontDescriptor = new PdfCosDictionaryContainer();
			fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			fontDescriptor[PdfNames.FontName] = new PdfCosName(CjkFontData.FontNames[ffn]);
			fontDescriptor[PdfNames.Flags] = new PdfCosNumber(CjkFontData.Flags[fnt]);
			fontDescriptor[PdfNames.FontBBox] = new PdfCosRawString(CjkFontData.FontBBoxes[fnt]);
			fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(CjkFontData.Metrics[fnt][0]);
			fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(CjkFontData.Metrics[fnt][1]);
			fontDescriptor[PdfNames.Descent] = new PdfCosNumber(CjkFontData.Metrics[fnt][2]);
			fontDescriptor[PdfNames.Leading] = new PdfCosNumber(CjkFontData.Metrics[fnt][3]);
			fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(CjkFontData.Metrics[fnt][4]);
			fontDescriptor[PdfNames.XHeight] = new PdfCosNumber(CjkFontData.Metrics[fnt][5]);
			fontDescriptor[PdfNames.StemV] = new PdfCosNumber(CjkFontData.Metrics[fnt][6]);
			fontDescriptor[PdfNames.StemH] = new PdfCosNumber(CjkFontData.Metrics[fnt][7]);
			fontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(CjkFontData.Metrics[fnt][8]);
			fontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(CjkFontData.Metrics[fnt][9]);
			fontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(CjkFontData.Metrics[fnt][10]);
			fontDescriptor[PdfNames.Style] = panose;

			var cidSystemInfo = new PdfCosDictionary();
			cidSystemInfo[PdfNames.Registry] = new PdfCosString(CjkFontData.CidSystemInfo[fnt][0]);
			cidSystemInfo[PdfNames.Ordering] = new PdfCosString(CjkFontData.CidSystemInfo[fnt][1]);
			cidSystemInfo[PdfNames.Supplement] = new PdfCosRawString(CjkFontData.CidSystemInfo[fnt][2]);

			var descendantFont = new PdfCosDictionaryContainer();
			descendantFont[PdfNames.Type] = PdfNames.Font;
			descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
			descendantFont[PdfNames.BaseFont] = new PdfCosName(CjkFontData.FontNames[ffn]);
			descendantFont[PdfNames.CIDSystemInfo] = cidSystemInfo;
			descendantFont[PdfNames.FontDescriptor] = fontDescriptor;
			descendantFont[PdfNames.W] = new PdfCosRawString(CjkFontData.Widths[fnt]);
			descendantFont[PdfNames.DW] = new PdfCosNumber(1000);

			// The result is a Type0 font with a single CIDFontType2 descendant. DW 1000 makes 1000
			// the default width for CIDs that W does not list.
			var fontDict = new PdfCosDictionaryContainer()
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type0,
				[PdfNames.Encoding] = new PdfCosName(CjkFontData.Encodings[fnt]),
				[PdfNames.BaseFont] = new PdfCosName(CjkFontData.FontNames[ffn]),
			};

			var dfa = new PdfCosArray();
			dfa.Add(descendantFont);
			fontDict[PdfNames.DescendantFonts] = dfa;

			return fontDict;
		}

		private void LoadFontMetrics()
		{
			var pbf = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
			var fd = (pbf[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
			// The first character (the leading slash) is dropped before the name is decoded.
			var fontName = PdfNameHelper.DecodeName(fd.GetAsOneByteString("FontName", "/").Substring(1));

			var bboxArray = fd[PdfNames.FontBBox] as PdfCosArray;
			if (bboxArray == null)
			{
				var str = fd[PdfNames.FontBBox] as PdfCosRawString;
				if (str != null)
				{
					// Splitting on spaces and brackets turns a string such as "[ -10 -20 1000 900
					// ]" into four numbers. A token that fails to parse becomes 0, because
					// TryParse sets its out value to 0 on failure.
					var strElems = str.Value.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
					if (strElems.Length == 4)
					{
						bboxArray = new PdfCosArray();
						double elemValue = 0;
						for (int r = 0; r < strElems.Length; r++)
						{
							double.TryParse(strElems[r], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out elemValue);
							bboxArray.Add(new PdfCosNumber(elemValue));
						}
					}
				}
			}
			// A missing box, or one without exactly four entries, falls back to 0 0 1000 1000.
			if (bboxArray == null) bboxArray = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });

			var ascent = fd.GetAsNumber("Ascent", 0);
			var descent = fd.GetAsNumber("Descent", 0);
			var leading = fd.GetAsNumber("Leading", 0);
			var capHeight = fd.GetAsNumber("CapHeight", 0);
			var xHeight = fd.GetAsNumber("XHeight", 0);
			var stemV = fd.GetAsNumber("StemV", 0);
			var stemH = fd.GetAsNumber("StemH", 0);
			var avgWidth = fd.GetAsNumber("AvgWidth", 0);
			var maxWidth = fd.GetAsNumber("MaxWidth", 0);

			fontMetrics = new PdfFontMetrics(
				fontName,
				ascent,
				descent,
				leading,
				capHeight,
				xHeight,
				stemV,
				stemH,
				avgWidth,
				maxWidth,
				bboxArray.ToDoubleArray());
		}

		internal override double FontAscent
		{
			get
			{
				var ffn = (int)m_fontFace / 4;
				// Example: at size 12 with row 0 (718), the result is 12 * 718 / 1000 = 8.616.
				return Size * CjkFontData.Metrics[ffn][4] / 1000;
			}
		}
		internal override double FontHeight => Size;
		internal override bool IncludeFixedSize => false;
		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			var allLength = text.Length;

			int i = 0;
			int lineBreakCharIndex = -1;

			double charWidthSum = 0; 

			while (i < allLength)
			{
				char c = text[i];

				if (c == '\r' || c == '\n')
				{
					// The scan stops at the first CR or LF, even if more text would fit.
					lineBreakCharIndex = i;
					break;
				}

				double charWidth = GetCharWidth(c) * Size / 1000;

				// The first character that would push the total past width ends the scan. For
				// example, at size 10 and width 12, "abc" (5 points each) stops after two
				// characters, because adding c would give 15. A first character wider than width
				// yields 0.
				if (charWidthSum + charWidth > width) break;
				charWidthSum += charWidth;

				i++;
			}

			int rv;
			// lineBreakCharIndex equals i only when a break stopped the loop, since it otherwise
			// stays -1. The break character is then counted as consumed, so "ab\ncd" returns 3.
			if (lineBreakCharIndex == i) rv = lineBreakCharIndex + 1;
			else rv = i;

			return rv;
		}
		internal override byte[] GetGlyphsForShow(PdfEncoding encoding, string text, double[] extraInfo, bool parseGlyphCodes)
		{
			byte[] rv;

			if (extraInfo == null || extraInfo.Length == 0)
			{
				var sb = new StringBuilder("<");
				for (int i = 0; i < text.Length; i++)
				{
					var j = text[i];
					// Each char becomes four hex digits, high byte first, so "A" yields <0041>.
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (j >> 8) & 0xff, j & 0xff);
				}
				sb.Append(">");

				rv = encoding.GetBytes(sb.ToString());
			}
			else
			{
				var sb = new StringBuilder();
				sb.Append("<");
				// extraInfo holds the wanted x position of each character, and entry 0 is the
				// starting x.
				double letterX = extraInfo[0];
				double newPos;
				double prevCharWidth = 0;

				for (int i = 0; i < text.Length; i++)
				{
					if (i > 0 && i < extraInfo.Length)
					{
						prevCharWidth = Size * GetCharWidth(text[i - 1]) / 1000;
						newPos = extraInfo[i];
						if (double.IsNaN(newPos))
						{
							// NaN means the natural advance, so no adjustment number is written.
							newPos = letterX + prevCharWidth;
						}
						else
						{
							sb.Append(">");
							// The gap beyond the natural advance is converted to text units and
							// negated. For example, at size 10, with the previous char 500 units
							// wide (5 points), letterX 0 and newPos 7, the result is -(7 - 0 - 5)
							// * 1000 / 10 = -200.
							double nx = -(newPos - letterX - prevCharWidth) * 1000 / Size;
							sb.AppendFormat(CultureInfo.InvariantCulture, "{0}", nx);
							sb.Append("<");
						}
						// Characters past the end of extraInfo get no adjustment, and letterX
						// stops advancing.
						letterX = newPos;
					}
					var j = text[i];
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (j >> 8) & 0xff, j & 0xff);
				}

				sb.Append(">");
				rv = encoding.GetBytes(sb.ToString());
			}
			return rv;
		}
		internal override byte[] AlignText(string text, double length, bool includeLeading)
		{
			var numOfSpaces = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ') numOfSpaces++;
			}
			var addLength = "";

			if (numOfSpaces > 0)
			{
				// The leftover width is spread evenly over the spaces in text units. Example: 20
				// extra points, 4 spaces and size 10 give -500 per space.
				var spaceNorm = -1000 * (length - MeasureString(text)) / numOfSpaces / Size;
				addLength = string.Format(CultureInfo.InvariantCulture, "{0}", spaceNorm);
			}

			var sb = new StringBuilder("<");

			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ')
					sb.Append(">" + addLength + "<");

				var j = text[i];
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (j >> 8) & 0xff, j & 0xff);
			}

			sb.Append(">");
			// The bytes always use IdentityH, unlike GetGlyphsForShow, which uses the encoding it
			// is given.
			return PdfCharEncoding.IdentityH.GetBytes(sb.ToString());
		}
	}
}
