/*
 * Builds and describes a composite font with no embedded program, taking its descriptor values
 * from the FaceLoader tables. The face-based constructors call CreateCosFont, which assembles a
 * Type0 font with a single CIDFontType2 descendant, then InitializeFontProperties, which reads
 * that dictionary back into fontMetrics. The COS-based constructor skips the build and only reads.
 * Character widths are flat, so line fitting and both text writers measure text the same way, and
 * each writes every character as its two UTF-16 bytes.
 */
using System;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.IO;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class VectorLayout : PdfFont
	{
		/// <summary>
		/// The value itself picks the FontNames entry, and the value divided by four picks the row
		/// of every other FaceLoader table.
		/// </summary>
		private EmulatorTree face;

		#region Initialization Code

		internal VectorLayout(PdfStandardFontFace face, double size)
		{
			// The standard face value is shifted down by 100 to reach this type's numbering, e.g.
			// 105 becomes 5, which uses FontNames[5] and table row 1.
			int f = (int)face;
			this.face = (EmulatorTree)(f - 100);
			this.Size = size;
			this.cosFont = CreateCosFont();
			InitializeFontProperties();
		}

		internal VectorLayout(EmulatorTree face, double size)
		{
			this.face = face;
			this.Size = size;
			this.cosFont = CreateCosFont();
			InitializeFontProperties();
		}

		/// <summary>
		/// Uses an existing dictionary as is, so face and Size keep their defaults; the dictionary
		/// must hold DescendantFonts with a FontDescriptor dictionary, or InitializeFontProperties
		/// throws on a null cast.
		/// </summary>
		internal VectorLayout(PdfCosDictionary cosFont)
		{
			this.cosFont = cosFont;
			InitializeFontProperties();
		}

		#endregion

		#region Properties Code

		internal EmulatorTree Face
		{
			get
			{
				return this.face;
			}
			set
			{
				// Rebuilding happens only when the value changes, so assigning the same face keeps
				// the current dictionary object.
				if (value != this.face)
				{
					this.face = value;
					this.cosFont = CreateCosFont();
				}
			}
		}

		#endregion

		#region Methods Code

		public override double GetCharWidth(char charCode)
		{
			return GetCharWidthRoutine(charCode);
		}

		/// <summary>
		/// Widths are in thousandths of the font size: any code below 256 counts 500 and any other
		/// 1000, e.g. at size 12 'A' advances 6 units and a CJK character 12.
		/// </summary>
		internal double GetCharWidthRoutine(char code)
		{
			if (code < 256)
			{
				return 500;
			}
			else
			{
				return 1000;
			}
		}

		/// <summary>
		/// Every entry except the name entries comes from row face/4; FontBBox, W and Supplement
		/// are raw literals, and DW 1000 gives CIDs not listed in W full width.
		/// </summary>
		private PdfCosDictionaryContainer CreateCosFont()
		{
			int f = (int)this.face;
			int r = f / 4;

			PdfCosDictionary flags = new PdfCosDictionary();
			flags[PdfNames.Panose] = new PdfCosString(FaceLoader.Metadata[r][3]);

			PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
			descriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			descriptor[PdfNames.FontName] = new PdfCosName(FaceLoader.FontNames[f]);
			descriptor[PdfNames.Flags] = new PdfCosNumber(FaceLoader.FlagArray[r]);
			descriptor[PdfNames.FontBBox] = new PdfCosLiteral(FaceLoader.BoundingBoxes[r]);
			descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(FaceLoader.Metrics[r][0]);
			descriptor[PdfNames.Ascent] = new PdfCosNumber(FaceLoader.Metrics[r][1]);
			descriptor[PdfNames.Descent] = new PdfCosNumber(FaceLoader.Metrics[r][2]);
			descriptor[PdfNames.Leading] = new PdfCosNumber(FaceLoader.Metrics[r][3]);
			descriptor[PdfNames.CapHeight] = new PdfCosNumber(FaceLoader.Metrics[r][4]);
			descriptor[PdfNames.XHeight] = new PdfCosNumber(FaceLoader.Metrics[r][5]);
			descriptor[PdfNames.StemV] = new PdfCosNumber(FaceLoader.Metrics[r][6]);
			descriptor[PdfNames.StemH] = new PdfCosNumber(FaceLoader.Metrics[r][7]);
			descriptor[PdfNames.AvgWidth] = new PdfCosNumber(FaceLoader.Metrics[r][8]);
			descriptor[PdfNames.MaxWidth] = new PdfCosNumber(FaceLoader.Metrics[r][9]);
			descriptor[PdfNames.MissingWidth] = new PdfCosNumber(FaceLoader.Metrics[r][10]);
			descriptor[PdfNames.Style] = flags;

			PdfCosDictionary systemInfo = new PdfCosDictionary();
			systemInfo[PdfNames.Registry] = new PdfCosString(FaceLoader.Metadata[r][0]);
			systemInfo[PdfNames.Ordering] = new PdfCosString(FaceLoader.Metadata[r][1]);
			systemInfo[PdfNames.Supplement] = new PdfCosLiteral(FaceLoader.Metadata[r][2]);

			PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();
			font[PdfNames.Type] = PdfNames.Font;
			font[PdfNames.Subtype] = PdfNames.CIDFontType2;
			font[PdfNames.BaseFont] = new PdfCosName(FaceLoader.FontNames[f]);
			font[PdfNames.CIDSystemInfo] = systemInfo;
			font[PdfNames.FontDescriptor] = descriptor;
			font[PdfNames.W] = new PdfCosLiteral(FaceLoader.Positions[r]);
			font[PdfNames.DW] = new PdfCosNumber(1000);

			PdfCosDictionaryContainer cosFont = new PdfCosDictionaryContainer();
			cosFont[PdfNames.Type] = PdfNames.Font;
			cosFont[PdfNames.Subtype] = PdfNames.Type0;
			cosFont[PdfNames.Encoding] = new PdfCosName(FaceLoader.Encodings[r]);
			cosFont[PdfNames.BaseFont] = new PdfCosName(FaceLoader.FontNames[f]);

			PdfCosArray descendentFonts = new PdfCosArray();
			descendentFonts.Add(font);

			cosFont[PdfNames.DescendantFonts] = descendentFonts;

			return cosFont;
		}

		private void InitializeFontProperties()
		{
			// Reads through DescendantFonts[0] to its FontDescriptor, the shape CreateCosFont
			// builds; the font name drops the first character of the returned name string.
			PdfCosDictionary descendantFonts = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary);
			PdfCosDictionary fontDescriptor = (descendantFonts[PdfNames.FontDescriptor] as PdfCosDictionary);
			string fontName = SharpFontHelper.GetFontName(fontDescriptor.GetName(FileCollection.DetachQueue(66375), AuxConst.S46).Substring(1));
			PdfCosArray fontbBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;

			if (fontbBox == null)
			{
				PdfCosLiteral token = fontDescriptor[PdfNames.FontBBox] as PdfCosLiteral;

				if (token != null)
				{
					// Literal boxes are split on spaces and brackets; only exactly four tokens are
					// accepted, and a token that fails to parse becomes 0 because TryParse sets
					// its output to 0.
					string[] coords = token.Value.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);

					if (coords.Length == 4)
					{
						fontbBox = new PdfCosArray();

						double val = 0;

						for (int i = 0; i < coords.Length; i++)
						{
							double.TryParse(coords[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val);
							fontbBox.Add(new PdfCosNumber(val));
						}
					}
				}
			}

			if (fontbBox == null)
			{
				// With no usable box, a 1000 by 1000 box at the origin is used.
				fontbBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
			}

			// Missing descriptor numbers default to 0.
			double ascent = fontDescriptor.GetNumber(FileCollection.DetachQueue(66394), 0);
			double descent = fontDescriptor.GetNumber(FileCollection.DetachQueue(66409), 0);
			double leading = fontDescriptor.GetNumber(FileCollection.DetachQueue(66426), 0);
			double capHeight = fontDescriptor.GetNumber(FileCollection.DetachQueue(66443), 0);
			double xHeight = fontDescriptor.GetNumber(FileCollection.DetachQueue(66464), 0);
			double stemV = fontDescriptor.GetNumber(FileCollection.DetachQueue(66481), 0);
			double stemH = fontDescriptor.GetNumber(FileCollection.DetachQueue(66494), 0);
			double avgWidth = fontDescriptor.GetNumber(FileCollection.DetachQueue(66507), 0);
			double maxWidth = fontDescriptor.GetNumber(FileCollection.DetachQueue(66526), 0);

			this.fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontbBox.ToRectangle());
		}

		#endregion

		#region Rendering Code

		internal override double FontAscent
		{
			get
			{
				int f = (int)this.face;
				int r = f / 4;

				// Scales the row's column 4, the value written as CapHeight, from thousandths to
				// the size: size 10 with 718 gives 7.18.
				return this.Size * FaceLoader.Metrics[r][4] / 1000;
			}
		}

		internal override double FontSize
		{
			get
			{
				return this.Size;
			}
		}

		internal override bool _IsVertical
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns how many leading characters fit in width, counting a CR or LF that ends the run
		/// as fitted. At size 10, width 12 and "abc" stops at 'c' (15 &gt; 12) and returns 2.
		/// "ab\ncd" with ample width stops at the LF and returns 3. Empty text, or a first
		/// character wider than width, gives 0.
		/// </summary>
		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int textLength = text.Length;
			int charCount = 0;
			int lastFittedTextIndex = 0;
			int lastSpaceIndex = 0;
			int terminationIndex = -1;
			double letterWidth;
			double summaryTextWidth = 0;
			int charactersFitted = 0;
			char[] separators = new char[] { ' ', '\r', '\n' };

			while (charCount < textLength)
			{
				// Set before each check, so after a break on width or on a line break it equals
				// charCount; this is how the branches below tell a break from reaching the end.
				lastFittedTextIndex = charCount;

				if (text[charCount] == ' ')
				{
					lastSpaceIndex = charCount;
				}

				if (text[charCount] == '\r' || text[charCount] == '\n')
				{
					terminationIndex = charCount;
					break;
				}

				letterWidth = (this.GetCharWidth(text[charCount]) * this.Size) / 1000;

				if ((summaryTextWidth + letterWidth) > width)
				{
					break;
				}

				summaryTextWidth += letterWidth;
				charCount++;
			}

			// A line break was hit: it is counted so the caller resumes after it.
			if (terminationIndex == charCount)
			{
				charactersFitted = terminationIndex + 1;
			}
			else if ((lastFittedTextIndex == charCount) || (charCount == textLength))
			{
				charactersFitted = charCount;
			}
			else if (lastFittedTextIndex == 0)
			{
				if (lastSpaceIndex == 0)
				{
					int trIndex = text.IndexOfAny(separators, lastSpaceIndex);
					if (trIndex == -1)
					{
						charactersFitted = text.Length;
					}
					else
					{
						charactersFitted = trIndex + 1;
					}
				}
				else
				{
					charactersFitted = lastSpaceIndex + 1;
				}
			}
			else
			{
				charactersFitted = lastFittedTextIndex + 1;
			}

			return charactersFitted;
		}

		internal override byte[] GetTextDrawingByteArray(PdfEncoding encoding, string text, double[] positions, bool doPostproc)
		{
			byte[] bytes;

			if (positions == null || positions.Length == 0)
			{
				StringBuilder sb = new StringBuilder(AuxConst.S201);
				for (int i = 0; i < text.Length; i++)
				{
					char c = text[i];
					sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, AuxConst.S202, (c >> 8) & 255, c & 255);
				}
				sb.Append(AuxConst.S203);

				bytes = encoding.GetBytes(sb.ToString());
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(AuxConst.S201);

				double oldX = positions[0];
				double newX;
				double charWidthX = 0;

				for (int i = 0; i < text.Length; i++)
				{
					// The first character and any character past the end of positions get no
					// adjustment; positions[0] serves only as the starting X.
					if (i > 0 && i < positions.Length)
					{
						charWidthX = (Size * this.GetCharWidth(text[i - 1])) / 1000;
						newX = positions[i];

						// NaN means no requested position: oldX advances by the previous
						// character's natural width and nothing extra is written.
						if (double.IsNaN(newX))
						{
							newX = oldX + charWidthX;
						}
						else
						{
							sb.Append(AuxConst.S203);

							// The gap between where the previous character's advance ends and the
							// requested X, negated and converted to thousandths of the size; size
							// 10, previous width 5, oldX 0 and newX 7 give -200.
							double tj = -((newX - oldX - charWidthX) * 1000) / Size;
							sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, AuxConst.S204, tj);

							sb.Append(AuxConst.S201);
						}

						oldX = newX;
					}

					char c = text[i];
					// Each character is passed as the high and low byte of its UTF-16 code unit,
					// so 0x4E2D yields 78 and 45.
					sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, AuxConst.S202, (c >> 8) & 255, c & 255);
				}
				sb.Append(AuxConst.S203);

				bytes = encoding.GetBytes(sb.ToString());
			}

			return bytes;
		}

		internal override byte[] GetTextDrawingByteArray(string text, double width, bool doJustify)
		{
			int spaceCount = 0;

			int length = text.Length;
			for (int i = 0; i < length; i++)
			{
				if (text[i] == ' ')
				{
					spaceCount++;
				}
			}

			string spaceCharSpacingString = "";

			if (spaceCount > 0)
			{
				// Spreads the gap between width and the measured text width evenly over the
				// spaces, in thousandths of the size; width 100, measured 80, 4 spaces and size 10
				// give 500. With no spaces, no extra spacing is written.
				double charSpacing = (1000 * (width - this.CalculateTextDisplayWidth(text)) / spaceCount) / Size;
				spaceCharSpacingString = string.Format(System.Globalization.CultureInfo.InvariantCulture, AuxConst.S205, charSpacing);
			}

			StringBuilder sb = new StringBuilder(AuxConst.S201);

			for (int i = 0; i < length; i++)
			{
				// The spacing string goes before each space character.
				if (text[i] == ' ')
				{
					sb.Append(spaceCharSpacingString);
				}

				char c = text[i];
				sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, AuxConst.S202, (c >> 8) & 255, c & 255);
			}

			sb.Append(AuxConst.S203);

			// Unlike the positioned overload, bytes come from MenuResolver.CheckDatabase rather
			// than a caller-supplied encoding.
			return MenuResolver.CheckDatabase.GetBytes(sb.ToString());
		}

		#endregion
	}
}
