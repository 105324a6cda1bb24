/*
 * Represents a composite Type0 PDF font whose descendant is a CIDFontType2 font built from
 * per-face tables in GroupSet. Each constructor builds or receives cosFont before calling
 * ReadCosFont, which reads the name, bounding box and nine metrics back out of that dictionary
 * into fontMetrics, so the dictionary must exist first. Width queries use a fixed 500 or 1000
 * units per character. Text is emitted as two bytes per character, with optional position or
 * justification adjustments.
 */
using System;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
	internal class TemplateOptions : PdfFont
	{
		/// <summary>
		/// The face number indexes GroupSet.versionCache directly, while face / 4 selects a row
		/// shared by four consecutive faces in the other tables, so face 6 uses row 1.
		/// </summary>
		private VectorSerializer m_fontsFace;
		internal TemplateOptions(PdfStandardFontFace FontFace, double Size)
		{
			// Standard face values sit 100 above VectorSerializer values, so face 105 maps to 5.
			int PdfFace = (int)(FontFace) - 100;
			m_fontsFace = (VectorSerializer)(PdfFace);
			this.Size = Size;
			cosFont = CreateCosFont();
			ReadCosFont();
		}
		internal TemplateOptions(VectorSerializer FontFace, double Size)
		{
			m_fontsFace = FontFace;
			this.Size = Size;
			cosFont = CreateCosFont();
			ReadCosFont();
		}
		/// <summary>
		/// This constructor wraps an existing dictionary: m_fontsFace keeps its default value and
		/// Size is not set here, so SortResource reads row 0 of the tables.
		/// </summary>
		internal TemplateOptions(PdfCosDictionary CosFont)
		{
			cosFont = CosFont;
			ReadCosFont();
		}
		internal VectorSerializer PublishActivity
		{
			get
			{
				return m_fontsFace;
			}
			set
			{
				// Only a changed face rebuilds cosFont, and fontMetrics keeps the values read at
				// construction.
				if (value != m_fontsFace)
				{
					m_fontsFace = value;
					cosFont = CreateCosFont();
				}
			}
		}
		public override double GetCharWidth(char charCode)
		{
			return ReducePackage(charCode);
		}
		/// <summary>
		/// Widths are in thousandths of the font size: codes below 256 count 500 and all others
		/// 1000, so at Size 12 'A' is 6 units wide and U+4E2D is 12.
		/// </summary>
		internal double ReducePackage(char charCode)
		{
			if (charCode < 256)
			{
				return 500.0;
			}
			else
			{
				return 1000.0;
			}
		}
		/// <summary>
		/// Builds the font descriptor first, then the CID font that references it and its
		/// CIDSystemInfo, then the Type0 font whose DescendantFonts array holds that CID font;
		/// FontName and both BaseFont entries use the same name-table entry.
		/// </summary>
		private PdfCosDictionaryContainer CreateCosFont()
		{
			int PdfFace = (int)(m_fontsFace);
			int fi = (PdfFace / 4);

			PdfCosDictionary fontStyle = new PdfCosDictionary();
			fontStyle[PdfNames.Panose] = new PdfCosString(GroupSet.currentHandler[fi][3]);

			PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
			fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			fontDescriptor[PdfNames.FontName] = new PdfCosName(GroupSet.versionCache[PdfFace]);
			fontDescriptor[PdfNames.Flags] = new PdfCosNumber(GroupSet.sessionSet[fi]);
			fontDescriptor[PdfNames.FontBBox] = new ActivatorSettings(GroupSet.nodeCache[fi]);
			fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(GroupSet.lastWrapper[fi][0]);
			fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(GroupSet.lastWrapper[fi][1]);
			fontDescriptor[PdfNames.Descent] = new PdfCosNumber(GroupSet.lastWrapper[fi][2]);
			fontDescriptor[PdfNames.Leading] = new PdfCosNumber(GroupSet.lastWrapper[fi][3]);
			fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(GroupSet.lastWrapper[fi][4]);
			fontDescriptor[PdfNames.XHeight] = new PdfCosNumber(GroupSet.lastWrapper[fi][5]);
			fontDescriptor[PdfNames.StemV] = new PdfCosNumber(GroupSet.lastWrapper[fi][6]);
			fontDescriptor[PdfNames.StemH] = new PdfCosNumber(GroupSet.lastWrapper[fi][7]);
			fontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(GroupSet.lastWrapper[fi][8]);
			fontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(GroupSet.lastWrapper[fi][9]);
			fontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(GroupSet.lastWrapper[fi][10]);
			fontDescriptor[PdfNames.Style] = fontStyle;

			PdfCosDictionary cidSystemInfo = new PdfCosDictionary();
			cidSystemInfo[PdfNames.Registry] = new PdfCosString(GroupSet.currentHandler[fi][0]);
			cidSystemInfo[PdfNames.Ordering] = new PdfCosString(GroupSet.currentHandler[fi][1]);
			cidSystemInfo[PdfNames.Supplement] = new ActivatorSettings(GroupSet.currentHandler[fi][2]);

			PdfCosDictionaryContainer cidFont = new PdfCosDictionaryContainer();
			cidFont[PdfNames.Type] = PdfNames.Font;
			cidFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
			cidFont[PdfNames.BaseFont] = new PdfCosName(GroupSet.versionCache[PdfFace]);
			cidFont[PdfNames.CIDSystemInfo] = cidSystemInfo;
			cidFont[PdfNames.FontDescriptor] = fontDescriptor;
			cidFont[PdfNames.W] = new ActivatorSettings(GroupSet.optionsCount[fi]);
			cidFont[PdfNames.DW] = new PdfCosNumber(1000.0);

			PdfCosDictionaryContainer cosFont = new PdfCosDictionaryContainer();
			cosFont[PdfNames.Type] = PdfNames.Font;
			cosFont[PdfNames.Subtype] = PdfNames.Type0;
			cosFont[PdfNames.Encoding] = new PdfCosName(GroupSet.activeTimer[fi]);
			cosFont[PdfNames.BaseFont] = new PdfCosName(GroupSet.versionCache[PdfFace]);
			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(cidFont);
			cosFont[PdfNames.DescendantFonts] = descendantFonts;

			return cosFont;
		}
		private void ReadCosFont()
		{
			PdfCosArray cosDescendants = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
			PdfCosDictionary cosCidFont = cosDescendants[0] as PdfCosDictionary;
			PdfCosDictionary cosFontDescriptor = cosCidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			// The name comes from one descriptor entry, with a default when that entry is absent,
			// and its first character is dropped before the rest is passed to
			// MemoryManager.EditComponent.
			string fontName = MemoryManager.EditComponent(cosFontDescriptor.DetachStub(TextFileStack.ShowDomain(66375), TextFileStack.ShowDomain(131)).Substring(1));

			PdfCosArray fontBBoxCollection = cosFontDescriptor[PdfNames.FontBBox] as PdfCosArray;

			// The bounding box comes from a real array if there is one. Otherwise it comes from
			// the bracketed text of an ActivatorSettings value, when that text splits into exactly
			// four numbers. Failing both, it is 0 0 1000 1000, and any number that fails to parse
			// becomes 0.
			if (fontBBoxCollection == null)
			{
				ActivatorSettings fontBBoxNumCollection = cosFontDescriptor[PdfNames.FontBBox] as ActivatorSettings;
				if (fontBBoxNumCollection != null)
				{
					string[] fontBBoxText = fontBBoxNumCollection.ToggleDialog.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
					if (fontBBoxText.Length == 4)
					{
						fontBBoxCollection = new PdfCosArray();

						double value = 0;
						for (int i = 0; i < fontBBoxText.Length; i++)
						{
							Double.TryParse(fontBBoxText[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
							fontBBoxCollection.Add(new PdfCosNumber(value));
						}
					}
				}
			}
			if (fontBBoxCollection == null)
			{
				fontBBoxCollection = new PdfCosArray(new double[] { 0.0, 0.0, 1000.0, 1000.0 });
			}

			// Each of the nine metrics defaults to 0.0 when its entry is missing.
			double metric1 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66394), 0.0);
			double metric2 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66409), 0.0);
			double metric3 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66426), 0.0);
			double metric4 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66443), 0.0);
			double metric5 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66464), 0.0);
			double metric6 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66481), 0.0);
			double metric7 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66494), 0.0);
			double metric8 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66507), 0.0);
			double metric9 = cosFontDescriptor.DeletePartition(TextFileStack.ShowDomain(66526), 0.0);

			fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, fontBBoxCollection.RemoveNetwork());
		}
		internal override double SortResource
		{
			get
			{
				int PdfFace = (int)(m_fontsFace);
				int fi = (PdfFace / 4);
				// Index 4 of the row is the CapHeight value written by CreateCosFont, scaled by
				// Size, so Size 10 and a cap height of 700 give 7.
				return (Size * GroupSet.lastWrapper[fi][4] / 1000.0);
			}			
		}
		internal override double CleanMethod
		{
			get
			{
				return Size;
			}
		}
		internal override bool ReduceIcon
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Returns how many characters of text fit in width, counting a CR or LF that ends the
		/// scan. lastWhiteSpace is set to i on every pass, so a width break at i &gt; 0 returns i
		/// without backing up to a word boundary. With Size 10 (5 per character), width 12 and "ab
		/// cd", it returns 2.
		/// </summary>
		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int l = text.Length;
			int i = 0;

			int lastWhiteSpace = 0, savedLastWhiteSpace = 0;

			int idx = -1;
			double charWidth;

			double currentWidth = 0.0;

			int fittedLength = 0;

			char[] whiteSpaceChars = new char[] { ' ', (char)0x0d, (char)0x0a };

			while (i < l)
			{
				lastWhiteSpace = i;
				if (text[i] == ' ')
				{
					savedLastWhiteSpace = i;
				}
				if ((text[i] == (char)0x0d) || (text[i] == (char)0x0a))
				{
					idx = i;
					break;
				}
				charWidth = (GetCharWidth(text[i]) * Size / (1000.0));
				if (currentWidth + charWidth > width)
				{
					break;
				}
				currentWidth += charWidth;
				i++;
			}
			// A line break inside the fitting text is included in the count, so "ab", LF, "cd"
			// with enough width returns 3.
			if (idx == i)
			{
				fittedLength = (idx + 1);
			}
			else if (((lastWhiteSpace == i) && (i > 0)) || (i == l))
			{
				// Empty text returns 0 through the i == l case.
				fittedLength = i;
			}
			else
			{
				// Reached when even the first character does not fit: the whole first word plus
				// its following whitespace is taken so the caller still advances. Width 3 and "abc
				// def" return 4, and text without whitespace returns its full length.
				if (lastWhiteSpace == 0)
				{
					if (savedLastWhiteSpace == 0)
					{
						int spaceIndex = text.IndexOfAny(whiteSpaceChars, savedLastWhiteSpace);
						if (spaceIndex == -1)
						{
							fittedLength = text.Length;
						}
						else
						{
							fittedLength = spaceIndex + 1;
						}
					}
					else
					{
						fittedLength = (savedLastWhiteSpace + 1);
					}
				}
				else
				{
					fittedLength = (lastWhiteSpace + 1);
				}
			}
			return fittedLength;
		}
		/// <summary>
		/// Encodes each character as its high and low byte, formatted through a TextFileStack
		/// pattern between opening and closing delimiters, then converts the text with encoding.
		/// </summary>
		internal override byte[] ViewLine(PdfEncoding encoding, string line, double[] textPosition, bool tJsupport)
		{
			byte[] buffer;

			if ((textPosition == null) || (textPosition.Length == 0))
			{
				StringBuilder sb = new StringBuilder(TextFileStack.ShowDomain(25674));

				for (int i = 0; i < line.Length; i++)
				{
					int c = line[i];

					sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, TextFileStack.ShowDomain(66545), (c >> 8) & 0xff, c & 0xff);
				}

				sb.Append(TextFileStack.ShowDomain(25677));
				buffer = encoding.UncheckPane(sb.ToString());
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(TextFileStack.ShowDomain(25674));

				// expectedPos tracks where the next glyph would land without adjustment. A NaN
				// position advances it by the previous character's width and adds nothing, and
				// characters beyond textPosition add no adjustment.
				double expectedPos = textPosition[0];
				double pos;
				double prevCharWidth = 0.0;
				for (int i = 0; i < line.Length; i++)
				{
					if ((i > 0) && (i < textPosition.Length))
					{
						prevCharWidth = ((Size * GetCharWidth(line[i - 1]) / 1000.0));
						pos = textPosition[i];
						if (double.IsNaN(pos))
						{
							pos = expectedPos + prevCharWidth;
						}
						else
						{
							sb.Append(TextFileStack.ShowDomain(25677));

							// The gap is converted to thousandths of the font size and negated, so
							// Size 10, expectedPos 0, a previous width of 5 and pos 7 give -200.
							double offset = (-(pos - expectedPos - prevCharWidth)) * 1000.0 / Size;
							sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, TextFileStack.ShowDomain(66574), offset);

							sb.Append(TextFileStack.ShowDomain(25674));
						}
						expectedPos = pos;
					}
					int c = line[i];

					sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, TextFileStack.ShowDomain(66545), (c >> 8) & 0xff, c & 0xff);
				}

				sb.Append(TextFileStack.ShowDomain(25677));
				buffer = encoding.UncheckPane(sb.ToString());
			}
			return buffer;
		}
		internal override byte[] SortClient(string line, double width, bool wordWrap)
		{
			byte[] buffer = null;
			int spaceCount = 0;

			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == ' ')
				{
					spaceCount++;
				}
			}
			string spaceWidth = "";
			if (spaceCount > 0)
			{
				// The extra room is shared equally among the spaces in thousandths of the font
				// size: width 100, a RebuildToolbox result of 90, 4 spaces and Size 10 give 250. A
				// line without spaces gets no adjustment.
				double justifySpaceWidth = 1000.0 * (width - this.RebuildToolbox(line)) / spaceCount / this.Size;

				spaceWidth = string.Format(System.Globalization.CultureInfo.InvariantCulture, TextFileStack.ShowDomain(66597), justifySpaceWidth);
			}

			StringBuilder sb = new StringBuilder(TextFileStack.ShowDomain(25674));

			for (int i = 0; i < line.Length; i++)
			{
				// The adjustment is written before each space character's own bytes.
				if (line[i] == ' ')
				{
					sb.Append(spaceWidth);
				}

				int c = line[i];

				sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, TextFileStack.ShowDomain(66545), (c >> 8) & 0xff, c & 0xff);
			}
			sb.Append(TextFileStack.ShowDomain(25677));
			// The result is converted through DatabaseAttribute.PublishActivity rather than an
			// encoding supplied by the caller.
			buffer = DatabaseAttribute.PublishActivity.UncheckPane(sb.ToString());
			return buffer;
		}
	}
}
