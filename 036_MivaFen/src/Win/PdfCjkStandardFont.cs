/*
 * Provides CJK fonts described entirely from built-in tables rather than font files. CreateCosFont
 * assembles a Type0 font with one CIDFontType2 descendant from CjkFontTables, and FontFamily reads
 * that structure back into a PdfFontMetrics. Character widths follow a fixed two-value rule. Text
 * is emitted as hex strings of 16-bit codes, with optional positioning numbers between them.
 */
using System;
using System.Text;
using System.Drawing;
using System.Globalization;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
	#region PdfCjkStandardFont

	internal class PdfCjkStandardFont : PdfFont
	{
		/// <summary>
		/// Family number. CreateCosFont and Height use it directly as x and derive the table row as
		/// x / 4.
		/// </summary>
		CjkFontFamily family;

		internal PdfCjkStandardFont(PdfStandardFontFace standardFontName, double size)
		{
			// The face value is offset by 100 from the family number, so a face with value 105
			// maps to family 5.
			int x = (int)standardFontName;
			this.family = (CjkFontFamily)(x - 100);
			this.Size = size;
			this.cosFont = CreateCosFont();
			// Must follow the cosFont assignment, because it reads the metrics back from that
			// dictionary.
			FontFamily();
		}

		internal PdfCjkStandardFont(CjkFontFamily family, double size)
		{
			this.family = family;
			this.Size = size;
			this.cosFont = CreateCosFont();
			FontFamily();
		}

		/// <summary>
		/// Wraps an existing dictionary, so FontFamily reads whatever descriptor it holds,
		/// including a FontBBox stored as an array.
		/// </summary>
		internal PdfCjkStandardFont(PdfCosDictionary cosFont)
		{
			this.cosFont = cosFont;
			FontFamily();
		}

		internal CjkFontFamily FontFamilyName
		{
			get
			{
				return family;
			}
			set
			{
				if (value != family)
				{
					family = value;
					cosFont = CreateCosFont();
				}
			}
		}

		public override double GetCharWidth(char charCode)
		{
			return GetCharWidthInternal(charCode);
		}

		internal double GetCharWidthInternal(char charCode)
		{
			// Codes below 256 count as half width (500) and all others as full width (1000), in
			// 1/1000 units of the font size. 'A' gives 500 and a CJK ideograph gives 1000.
			if (charCode < 256)
			{
				return 500;
			}

			return 1000;
		}

		PdfCosDictionaryContainer CreateCosFont()
		{
			int x = (int)family;
			// The font name comes from x, while every other table value comes from row x / 4.
			// Family 13 gives row 3: Adobe GB1 with UniGB-UCS2-H.
			int y = x / 4;

			PdfCosDictionary cosDictionaryFlags = new PdfCosDictionary();
			cosDictionaryFlags[PdfNames.Panose] = new PdfCosString(CjkFontTables.CidSystemInfo[y][3]);

			PdfCosDictionaryContainer cosDictionaryFontDescriptor = new PdfCosDictionaryContainer();

			cosDictionaryFontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			cosDictionaryFontDescriptor[PdfNames.FontName] = new PdfCosName(CjkFontTables.FontNames[x]);
			cosDictionaryFontDescriptor[PdfNames.Flags] = new PdfCosNumber(CjkFontTables.Flags[y]);
			cosDictionaryFontDescriptor[PdfNames.FontBBox] = new PdfCosRawObject(CjkFontTables.BoundingBoxes[y]);
			cosDictionaryFontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(CjkFontTables.Metrics[y][0]);
			cosDictionaryFontDescriptor[PdfNames.Ascent] = new PdfCosNumber(CjkFontTables.Metrics[y][1]);
			cosDictionaryFontDescriptor[PdfNames.Descent] = new PdfCosNumber(CjkFontTables.Metrics[y][2]);
			cosDictionaryFontDescriptor[PdfNames.Leading] = new PdfCosNumber(CjkFontTables.Metrics[y][3]);
			cosDictionaryFontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(CjkFontTables.Metrics[y][4]);
			cosDictionaryFontDescriptor[PdfNames.XHeight] = new PdfCosNumber(CjkFontTables.Metrics[y][5]);
			cosDictionaryFontDescriptor[PdfNames.StemV] = new PdfCosNumber(CjkFontTables.Metrics[y][6]);
			cosDictionaryFontDescriptor[PdfNames.StemH] = new PdfCosNumber(CjkFontTables.Metrics[y][7]);
			cosDictionaryFontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(CjkFontTables.Metrics[y][8]);
			cosDictionaryFontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(CjkFontTables.Metrics[y][9]);
			cosDictionaryFontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(CjkFontTables.Metrics[y][10]);
			cosDictionaryFontDescriptor[PdfNames.Style] = cosDictionaryFlags;

			PdfCosDictionary cosCidSystemInfo = new PdfCosDictionary();

			cosCidSystemInfo[PdfNames.Registry] = new PdfCosString(CjkFontTables.CidSystemInfo[y][0]);
			cosCidSystemInfo[PdfNames.Ordering] = new PdfCosString(CjkFontTables.CidSystemInfo[y][1]);
			cosCidSystemInfo[PdfNames.Supplement] = new PdfCosRawObject(CjkFontTables.CidSystemInfo[y][2]);

			PdfCosDictionaryContainer cosDescendantFonts = new PdfCosDictionaryContainer();

			cosDescendantFonts[PdfNames.Type] = PdfNames.Font;
			cosDescendantFonts[PdfNames.Subtype] = PdfNames.CIDFontType2;
			cosDescendantFonts[PdfNames.BaseFont] = new PdfCosName(CjkFontTables.FontNames[x]);
			cosDescendantFonts[PdfNames.CIDSystemInfo] = cosCidSystemInfo;
			cosDescendantFonts[PdfNames.FontDescriptor] = cosDictionaryFontDescriptor;
			cosDescendantFonts[PdfNames.W] = new PdfCosRawObject(CjkFontTables.Widths[y]);
			cosDescendantFonts[PdfNames.DW] = new PdfCosNumber(1000);

			// The top-level Type0 font repeats the base font name and names the CMap used to read
			// the hex codes.
			PdfCosDictionaryContainer cosDictionary = new PdfCosDictionaryContainer
			{
				[PdfNames.Type] = PdfNames.Font, [PdfNames.Subtype] = PdfNames.Type0, [PdfNames.Encoding] = new PdfCosName(CjkFontTables.EncodingNames[y]), [PdfNames.BaseFont] = new PdfCosName(CjkFontTables.FontNames[x])
			};

			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(cosDescendantFonts);
			cosDictionary[PdfNames.DescendantFonts] = descendantFonts;

			return cosDictionary;
		}

		void FontFamily()
		{
			// Follows DescendantFonts[0] to the FontDescriptor, matching the layout CreateCosFont
			// builds. The FontName loses its leading slash before the PostScript name is made.
			PdfCosDictionary cosFontDescriptor = (((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary);
			string postScriptName = FontMetricsHelper.CreateFontMetricsPostScriptName(cosFontDescriptor.GetName("FontName", "/").Substring(1));

			PdfCosArray cosFontBBox = cosFontDescriptor[PdfNames.FontBBox] as PdfCosArray;
			if (cosFontBBox == null)
			{
				PdfCosRawObject pdfFontBBox = cosFontDescriptor[PdfNames.FontBBox] as PdfCosRawObject;
				if (pdfFontBBox != null)
				{
					// Raw text such as "[-100 -148 1001 1001]" splits into four number strings;
					// any other item count leaves the box unset. An item that fails to parse is
					// added as 0, because TryParse outputs 0 on failure.
					string[] items = pdfFontBBox.Text.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
					if (items.Length == 4)
					{
						cosFontBBox = new PdfCosArray();
						double tempValue = 0;
						for (int index = 0; index < items.Length; index++)
						{
							bool success = Double.TryParse(items[index], global::System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out tempValue);
							cosFontBBox.Add(new PdfCosNumber(tempValue));
						}
					}
				}
			}

			if (cosFontBBox == null)
			{
				// Default box when FontBBox is neither an array nor four-item raw text.
				cosFontBBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
			}

			double ascent = cosFontDescriptor.GetDouble("Ascent", 0);
			double descent = cosFontDescriptor.GetDouble("Descent", 0);
			double leading = cosFontDescriptor.GetDouble("Leading", 0);
			double capHeight = cosFontDescriptor.GetDouble("CapHeight", 0);
			double xHeight = cosFontDescriptor.GetDouble("XHeight", 0);
			double stemV = cosFontDescriptor.GetDouble("StemV", 0);
			double stemH = cosFontDescriptor.GetDouble("StemH", 0);
			double avgWidth = cosFontDescriptor.GetDouble("AvgWidth", 0);
			double maxWidth = cosFontDescriptor.GetDouble("MaxWidth", 0);

			this.fontMetrics = new PdfFontMetrics(postScriptName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, cosFontBBox.ToPdfString());
		}

		internal override double Height
		{
			get
			{
				int x = (int)family;
				int y = x / 4;
				// Cap height scaled by size: family 0 at size 12 gives 12 * 718 / 1000 = 8.616.
				return Size * CjkFontTables.Metrics[y][4] / 1000;
			}
		}

		internal override double AverageCharWidth
		{
			get
			{
				return Size;
			}
		}

		internal override bool FixedWidth
		{
			get
			{
				return false;
			}
		}

		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int textLength = text.Length;
			int index = 0;
			int currentIndex = 0;
			int whiteSpaceIndex = 0;
			int lineBreakIndex = -1;
			double contentLength = 0;
			int length = 0;
			char[] splitChars = { ' ', '\r', '\n' };

			// Adds character widths until a CR or LF is met or the next character would exceed
			// width. Afterwards, index points at the first character not taken.
			while (index < textLength)
			{
				currentIndex = index;

				if (text[index] == ' ')
				{
					whiteSpaceIndex = index;
				}

				if (text[index] == '\r' || text[index] == '\n')
				{
					lineBreakIndex = index;
					break;
				}

				// At size 10, each code below 256 adds 5. With width 12 and text "abc", adding 'c'
				// would reach 15, so the loop stops at index 2.
				double charLength = GetCharWidth(text[index]) * Size / 1000;

				if (contentLength + charLength > width)
				{
					break;
				}

				contentLength += charLength;
				index++;
			}

			// lineBreakIndex starts at -1, so this is true only when the loop stopped on a CR or
			// LF, which is then counted in the length.
			if (lineBreakIndex == index)
			{
				length = lineBreakIndex + 1;
			}
			else if ((currentIndex == index && index > 0) || index == textLength)
			{
				// Covers text that fits entirely (empty text gives 0) and an overflow after at
				// least one character fitted. The "abc" case returns 2, with no step back to a
				// word boundary.
				length = index;
			}
			else if (currentIndex == 0)
			{
				// Reached when not even the first character fits. The length then runs through the
				// first space, CR or LF, or covers the whole text if there is none; for "ab cd"
				// that is 3.
				if (whiteSpaceIndex == 0)
				{
					int newWordIndex = text.IndexOfAny(splitChars, whiteSpaceIndex);
					if (newWordIndex == -1)
					{
						length = text.Length;
					}
					else
					{
						length = newWordIndex + 1;
					}
				}
				else
				{
					length = whiteSpaceIndex + 1;
				}
			}
			else
			{
				length = currentIndex + 1;
			}

			return length;
		}

		internal override byte[] SetFontRenderingInfo(PdfEncoding controlEncoding, string textElement, double[] widthArray, bool controlMalformed)
		{
			// Without positions, each character is written as four hex digits of its 16-bit code,
			// high byte first, so 'A' becomes 0041.
			if (widthArray == null || widthArray.Length == 0)
			{
				StringBuilder hexText = new StringBuilder("<");
				for (int index = 0; index < textElement.Length; index++)
				{
					int symbol = textElement[index];

					hexText.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (symbol >> 8) & 0xFF, symbol & 0xFF);
				}

				hexText.Append(">");

				return controlEncoding.GetBytes(hexText.ToString());
            }
			else
			{
				StringBuilder hexText = new StringBuilder();
				hexText.Append("<");

				// widthArray holds one x position per character. The first character sets the
				// starting point and gets no number before it.
				double lastXPosition = widthArray[0];
				double lastCharWidth = 0;

				//skip first char (always start from left)
				for (int index = 0; index < textElement.Length; index++)
				{
					// Characters past the end of widthArray get no number and leave lastXPosition
					// unchanged.
					if (index > 0 && index < widthArray.Length)
					{
						lastCharWidth = Size * GetCharWidth(textElement[index - 1]) / 1000;

						double xPosition = widthArray[index];
						// NaN means no explicit position: the expected position is carried forward
						// and nothing is written.
						if (Double.IsNaN(xPosition))
						{
							xPosition = lastXPosition + lastCharWidth;
						}
						else
						{
							hexText.Append(">");

							// The gap between the given position and the end of the previous
							// character, in 1/1000 units with the sign flipped. At size 10, 'a' at
							// 0 and 'b' at 6 give -(6 - 0 - 5) * 1000 / 10 = -100, so the output
							// is <0061>-100 <0062>.
							double chardiff = -(xPosition - lastXPosition - lastCharWidth) * 1000 / Size;
							hexText.AppendFormat(CultureInfo.InvariantCulture, "{0} ", chardiff);

							hexText.Append("<");
						}

						lastXPosition = xPosition;
					}

					int symbol = textElement[index];

					hexText.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (symbol >> 8) & 0xFF, symbol & 0xFF);
				}

				hexText.Append(">");

				return controlEncoding.GetBytes(hexText.ToString());
			}
		}

		internal override byte[] SetFontRenderingInfo(string textElement, double totalTextWidth, bool controlMalformed)
		{
			int spaceCount = 0;
			for (int index = 0; index < textElement.Length; index++)
			{
				if (textElement[index] == ' ')
				{
					spaceCount++;
				}
			}

			string wordSpaceText = "";
			// With no spaces, no adjustment text is produced and spaceCount never becomes a
			// divisor.
			if (spaceCount > 0)
			{
				// The leftover width is spread evenly over the spaces, in 1/1000 units. The number
				// goes before each space glyph, between hex strings.
				double wordSpacing = -(1000 * (totalTextWidth - MeasureText(textElement)) / spaceCount / Size);
				// At size 10, with totalTextWidth 30, MeasureText 20 and two spaces, the result is
				// -(1000 * 10 / 2 / 10) = -500, inserted as >-500 <.
				wordSpaceText = String.Format(CultureInfo.InvariantCulture, ">{0} <", wordSpacing);
			}

			StringBuilder hexText = new StringBuilder("<");
			for (int index = 0; index < textElement.Length; index++)
			{
				if (textElement[index] == ' ')
				{
					hexText.Append(wordSpaceText);
				}
				int symbol = textElement[index];

				hexText.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (symbol >> 8) & 0xFF, symbol & 0xFF);
			}

			hexText.Append(">");

			// Unlike the positioned overload, this one encodes with EncodingHelper.Default rather
			// than a caller-supplied encoding.
			return EncodingHelper.Default.GetBytes(hexText.ToString());
		}
	}
	#endregion
}
