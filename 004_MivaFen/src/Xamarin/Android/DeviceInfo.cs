/*
 * Builds an in-memory Type0 font dictionary for one of a fixed set of faces, and answers width,
 * line-fitting and text-encoding requests for it. A face number picks a name from
 * TextFileLoader.fontNames and, divided by four, a row from each per-face table. GetCosFont
 * assembles the dictionaries, and GetMetrics reads the descriptor back into fontMetrics, so every
 * constructor sets cosFont before calling GetMetrics. Text is encoded as four hex digits per
 * character, and widths come from a two-value rule, not per-glyph data.
 */
using System;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// PdfFont subclass whose cosFont is either generated from the TextFileLoader tables or
	/// supplied by the caller.
	/// </summary>
	internal class DeviceInfo : PdfFont
	{
		#region Private

		/// <summary>
		/// Face number used as the index into TextFileLoader; it stays at its default of zero when
		/// the dictionary constructor is used, so Ascent then reads the first table row.
		/// </summary>
		private TemplateProvider standardFontFace;

		#endregion

		#region Internal

		internal DeviceInfo(PdfStandardFontFace standardFontFace, double size)
		{
			// Shifts the PdfStandardFontFace value down by 100 to get the TemplateProvider number
			// that indexes the tables; Size is set before the dictionary is built, and GetMetrics
			// runs last because it reads that dictionary.
			this.standardFontFace = (TemplateProvider)(standardFontFace - 100);

			Size = size;

			cosFont = GetCosFont();
			GetMetrics();
		}

		internal DeviceInfo(TemplateProvider standardFontFace, double size)
		{
			this.standardFontFace = standardFontFace;

			Size = size;

			cosFont = GetCosFont();
			GetMetrics();
		}

		/// <summary>
		/// Adopts a caller-supplied dictionary as it is; GetMetrics expects it to hold
		/// DescendantFonts with a FontDescriptor in its first entry.
		/// </summary>
		internal DeviceInfo(PdfCosDictionary cosDictionary)
		{
			cosFont = cosDictionary;
			GetMetrics();
		}

		internal TemplateProvider StandardFontFace
		{
			get { return standardFontFace; }
			// Only a different value rebuilds cosFont; GetMetrics is not called here, so
			// fontMetrics keeps the values read at construction.
			set
			{
				if (value != standardFontFace)
				{
					standardFontFace = value;
					cosFont = GetCosFont();
				}
			}
		}

		public override double GetCharWidth(char charCode)
		{
			return GetCidWidth(charCode);
		}

		/// <summary>
		/// Width in thousandths of the font size: codes below 256 count 500 and all others 1000, so
		/// at Size 12 'A' advances 6 and a code such as U+4E00 advances 12.
		/// </summary>
		internal double GetCidWidth(char charCode)
		{
			if (charCode < 256)
				return 500;
			else
				return 1000;
		}

		/// <summary>
		/// Face number 13, for instance, takes its name from fontNames[13] and every other value
		/// from row 3 of the per-face tables. The result is a Type0 font whose single CIDFontType2
		/// descendant carries the descriptor, CIDSystemInfo, W and a DW of 1000.
		/// </summary>
		private PdfCosDictionaryContainer GetCosFont()
		{
			int fontIndex = (int)standardFontFace;

			int columnIndex = fontIndex / 4;

			PdfCosDictionary panose_1 = new PdfCosDictionary();
			// The Panose entry from the fourth element of the row is wrapped in its own
			// dictionary, which becomes the descriptor's Style.
			panose_1.Add(PdfNames.Panose, new PdfCosString(TextFileLoader.decimalNumbers[columnIndex][3]));

			PdfCosDictionaryContainer descendantFontDescriptor = new PdfCosDictionaryContainer();
			descendantFontDescriptor.Add(PdfNames.Type, PdfNames.FontDescriptor);
			descendantFontDescriptor.Add(PdfNames.FontName, new PdfCosName(TextFileLoader.fontNames[fontIndex]));
			descendantFontDescriptor.Add(PdfNames.Flags, new PdfCosNumber(TextFileLoader.fontFlags[columnIndex]));
			// FontBBox is stored as a byte string of text, not as an array; GetMetrics parses it
			// back into numbers.
			descendantFontDescriptor.Add(PdfNames.FontBBox, new PdfCosByteString(TextFileLoader.fontBBox[columnIndex]));
			descendantFontDescriptor.Add(PdfNames.ItalicAngle, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][0]));
			descendantFontDescriptor.Add(PdfNames.Ascent, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][1]));
			descendantFontDescriptor.Add(PdfNames.Descent, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][2]));
			descendantFontDescriptor.Add(PdfNames.Leading, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][3]));
			descendantFontDescriptor.Add(PdfNames.CapHeight, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][4]));
			descendantFontDescriptor.Add(PdfNames.XHeight, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][5]));
			descendantFontDescriptor.Add(PdfNames.StemV, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][6]));
			descendantFontDescriptor.Add(PdfNames.StemH, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][7]));
			descendantFontDescriptor.Add(PdfNames.AvgWidth, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][8]));
			descendantFontDescriptor.Add(PdfNames.MaxWidth, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][9]));
			descendantFontDescriptor.Add(PdfNames.MissingWidth, new PdfCosNumber(TextFileLoader.fontInfos[columnIndex][10]));
			descendantFontDescriptor.Add(PdfNames.Style, panose_1);

			PdfCosDictionary cidSystemInfo = new PdfCosDictionary();
			// Registry, Ordering and Supplement come from elements 0 to 2 of the same
			// decimalNumbers row.
			cidSystemInfo.Add(PdfNames.Registry, new PdfCosString(TextFileLoader.decimalNumbers[columnIndex][0]));
			cidSystemInfo.Add(PdfNames.Ordering, new PdfCosString(TextFileLoader.decimalNumbers[columnIndex][1]));
			cidSystemInfo.Add(PdfNames.Supplement, new PdfCosByteString(TextFileLoader.decimalNumbers[columnIndex][2]));

			PdfCosDictionaryContainer cidDescendantFont = new PdfCosDictionaryContainer();
			cidDescendantFont.Add(PdfNames.Type, PdfNames.Font);
			cidDescendantFont.Add(PdfNames.Subtype, PdfNames.CIDFontType2);
			cidDescendantFont.Add(PdfNames.BaseFont, new PdfCosName(TextFileLoader.fontNames[fontIndex]));
			cidDescendantFont.Add(PdfNames.CIDSystemInfo, cidSystemInfo);
			cidDescendantFont.Add(PdfNames.FontDescriptor, descendantFontDescriptor);
			// W, the width table, is also stored as a preformatted byte string and emitted exactly
			// as held.
			cidDescendantFont.Add(PdfNames.W, new PdfCosByteString(TextFileLoader.cidWidths[columnIndex]));
			cidDescendantFont.Add(PdfNames.DW, new PdfCosNumber(1000));

			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(cidDescendantFont);

			PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();
			font.Add(PdfNames.Type, PdfNames.Font);
			font.Add(PdfNames.Subtype, PdfNames.Type0);
			font.Add(PdfNames.Encoding, new PdfCosName(TextFileLoader.cidEncodings[columnIndex]));
			font.Add(PdfNames.BaseFont, new PdfCosName(TextFileLoader.fontNames[fontIndex]));
			font.Add(PdfNames.DescendantFonts, descendantFonts);

			return font;
		}

		/// <summary>
		/// Reads back through DescendantFonts[0] and its FontDescriptor, so it serves both
		/// generated dictionaries and supplied ones with the same layout.
		/// </summary>
		private void GetMetrics()
		{
			PdfCosArray array = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
			PdfCosDictionary dict = array[0] as PdfCosDictionary;
			PdfCosDictionary fd = dict[PdfNames.FontDescriptor] as PdfCosDictionary;
			// The stored name has its first character dropped and StripNameSlash applied before it
			// becomes the metrics name.
			string n = PdfName.StripNameSlash(fd.GetOptionalName(PdfNames.FontName).Substring(1));
			PdfCosArray bbox = fd[PdfNames.FontBBox] as PdfCosArray;

			if (bbox == null)
			{
				// A byte-string FontBBox is split on spaces and brackets and is used only when it
				// yields exactly four tokens; a token that fails to parse becomes 0, because
				// TryParse leaves v at 0.
				PdfCosByteString byteString = fd[PdfNames.FontBBox] as PdfCosByteString;

				if (byteString != null)
				{
					string[] a = byteString.String.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);

					if (a.Length == 4)
					{
						bbox = new PdfCosArray();

						double v = 0;

						for (int i = 0; i < a.Length; i++)
						{
							Double.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
							bbox.Add(new PdfCosNumber(v));
						}
					}
				}
			}

			if (bbox == null)
			{
				// Without a usable box, the metrics fall back to 0 0 1000 1000.
				bbox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
			}

			// Missing descriptor entries read as 0; ItalicAngle and MissingWidth are not carried
			// into the metrics.
			double a1 = fd.GetOptionalNumber(PdfNames.Ascent, 0);
			double d = fd.GetOptionalNumber(PdfNames.Descent, 0);
			double l = fd.GetOptionalNumber(PdfNames.Leading, 0);
			double ch = fd.GetOptionalNumber(PdfNames.CapHeight, 0);
			double xh = fd.GetOptionalNumber(PdfNames.XHeight, 0);
			double sv = fd.GetOptionalNumber(PdfNames.StemV, 0);
			double sh = fd.GetOptionalNumber(PdfNames.StemH, 0);
			double aw = fd.GetOptionalNumber(PdfNames.AvgWidth, 0);
			double mw = fd.GetOptionalNumber(PdfNames.MaxWidth, 0);

			fontMetrics = new PdfFontMetrics(n, a1, d, l, ch, xh, sv, sh, aw, mw, bbox.ToDoubleArray());
		}

		internal override double Ascent
		{
			get
			{
				// Divides the face number by four to pick the row, then scales element 4, the
				// value also written as CapHeight, by Size/1000; with 718 at Size 12 this gives
				// 8.616.
				int fi = (int)standardFontFace / 4;
				return Size * TextFileLoader.fontInfos[fi][4] / 1000;
			}
		}

		internal override double DefaultLineHeight
		{
			get { return Size; }
		}

		internal override bool ReverseHorizontalText
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the index where the next line starts. Characters are added while their widths
		/// fit within width, and a CR or LF ends the line early, with the break itself skipped.
		/// </summary>
		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int l = text.Length;
			int i = 0;
			int index = 0;
			int sps = 0;
			int crln = -1;
			double cw;
			double tw = 0;
			int startIndex = 0;
			char[] a = { ' ', '\r', '\n' };

			while (i < l)
			{
				index = i;

				// Spaces are recorded before the width test, so a space that overflows is still
				// recorded.
				if (text[i] == 0x20)
				{
					sps = i;
				}

				if (text[i] == 0x0D || text[i] == 0x0A)
				{
					crln = i;
					break;
				}

				// Scales the per-mille width to the font size; at Size 10, each code below 256
				// takes 5 units.
				cw = GetCharWidth(text[i]) * Size / 1000;

				if (tw + cw > width)
				{
					break;
				}

				tw += cw;
				i++;
			}

			// crln starts at -1, so this matches only when the loop stopped on a CR or LF; for
			// "ab\ncd" with room to spare, the result is 3.
			if (crln == i)
			{
				startIndex = crln + 1;
			}
			else
				if ((index == i && i > 0) || i == l)
				{
					// Either some characters fit before an overflow, or the whole text fit. For
					// "ab cd" with width 12 at Size 10, 'a' and 'b' take 10 and the space would
					// reach 15, so 2 is returned; empty text returns 0 here.
					startIndex = i;
				}
				else
					if (index == 0)
					{
						// Reached when even the first character is too wide. The result then jumps
						// just past the first space, CR or LF, or to the end of the text, so at
						// least one character is consumed.
						if (sps == 0)
						{
							int f = text.IndexOfAny(a, sps);

							if (f == -1)
							{
								startIndex = text.Length;
							}
							else
							{
								startIndex = f + 1;
							}
						}
						else
						{
							startIndex = sps + 1;
						}
					}
					else
					{
						startIndex = index + 1;
					}

			return startIndex;
		}

		/// <summary>
		/// Writes each character as four hex digits, high byte first, so 'A' becomes 0041; the
		/// whole run is enclosed in angle brackets and turned into bytes with the given encoding.
		/// </summary>
		internal override byte[] EncodeText(PdfEncoding encoding, string text, double[] x, bool needDoubleByte)
		{
			byte[] cmd = null;

			if (x == null || x.Length == 0)
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder("<");

				for (int i = 0; i < text.Length; i++)
				{
					int code = text[i];
					builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (code >> 8) & 0xFF, code & 0xFF);
				}

				builder.Append(">");

				cmd = encoding.GetBytes(builder.ToString());

			}
			else
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				builder.Append("<");

				// x[0] only seeds the running position; each later x[i] is compared with where the
				// previous character's advance would place that character.
				double xofs = x[0];
				double cxofs;
				double cw = 0;
				int i;

				for (i = 0; i < text.Length; i++)
				{
					if (i > 0 && i < x.Length)
					{
						cw = Size * GetCharWidth(text[i - 1]) / 1000;
						cxofs = x[i];

						// A NaN entry means no explicit position: the running position advances by
						// the previous width and no adjustment is written.
						if (Double.IsNaN(cxofs))
						{
							cxofs = xofs + cw;
						}
						else
						{
							builder.Append(">");

							// The gap between the requested and natural position is negated,
							// expressed in thousandths of the font size and written between hex
							// runs. At Size 10, after a 5-unit character starting at 0, x[1] = 7
							// gives -200.00. Characters past the end of x get no adjustment.
							double delta = -(cxofs - xofs - cw) * 1000 / Size;

							builder.AppendFormat(CultureInfo.InvariantCulture, "{0:F2}", delta);
							builder.Append("<");
						}

						xofs = cxofs;
					}

					int code = text[i];
					builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (code >> 8) & 0xFF, code & 0xFF);
				}

				builder.Append(">");

				cmd = encoding.GetBytes(builder.ToString());
			}

			return cmd;
		}

		/// <summary>
		/// Spreads the difference between defaultWidth and GetTextWidth(text) evenly over the
		/// spaces, writing the per-space amount in thousandths of Size before each space. With
		/// defaultWidth 100, a text width of 90, two spaces and Size 10, each space gets
		/// &gt;500&lt;.
		/// </summary>
		internal override byte[] EncodeText(string text, double defaultWidth, bool dwO)
		{
			byte[] cmd = null;

			int length = 0;

			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == 0x20)
				{
					length++;
				}
			}

			string space = "";

			// Text without spaces gets no adjustment, which also avoids dividing by a zero count.
			if (length > 0)
			{
				double value = 1000 * (defaultWidth - GetTextWidth(text)) / length / Size;
				space = String.Format(CultureInfo.InvariantCulture, ">{0}<", value);
			}

			System.Text.StringBuilder builder = new System.Text.StringBuilder("<");


			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == 0x20)
				{
					builder.Append(space);
				}

				int code = text[i];
				builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}{1:X2}", (code >> 8) & 0xFF, code & 0xFF);
			}

			builder.Append(">");

			// Unlike the other overload, this result is always encoded with PdfEncoding.Latin1.
			cmd = PdfEncoding.Latin1.GetBytes(builder.ToString());

			return cmd;
		}

		#endregion
	}
}
