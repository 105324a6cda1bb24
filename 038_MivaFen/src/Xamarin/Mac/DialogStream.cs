/*
 * Builds a composite PDF font, a Type0 dictionary with one CIDFontType2 descendant, from static
 * rows in MenuItemDictionary, and exposes its widths and text encoding to the PdfFont base. Every
 * constructor sets cosFont before calling LoadMetrics, which reads the descriptor back out of that
 * dictionary into fontMetrics. Glyph widths are fixed per code unit. They feed line fitting,
 * positioned output in FindVector and justified output in TestPath, and all of these write each
 * character as two byte values.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class DialogStream : PdfFont
	{
		/// <summary>
		/// Row selector for the MenuItemDictionary tables. The full value picks the font name, and
		/// the value divided by 4 picks the shared metrics, widths, encoding and system-info row.
		/// </summary>
		private GroupInfo fontKind;

		internal GroupInfo SplitOptions
		{
			get
			{
				return this.fontKind;
			}
			set
			{
				// Assigning the same kind again keeps the existing cosFont object instead of
				// building a new one.
				if (value != this.fontKind)
				{
					this.fontKind = value;
					base.cosFont = this.CreateFontDictionary();
				}
			}
		}

		internal DialogStream(PdfStandardFontFace fontFace, double size)
		{
			int faceValue = (int)fontFace;
			// The face enumeration sits 100 above the kind enumeration, so face value 104 becomes
			// kind 4, which uses metrics row 1.
			this.fontKind = (GroupInfo)(faceValue - 100);
			base.Size = size;
			base.cosFont = this.CreateFontDictionary();
			this.LoadMetrics();
		}

		internal DialogStream(GroupInfo fontKind, double size)
		{
			this.fontKind = fontKind;
			base.Size = size;
			base.cosFont = this.CreateFontDictionary();
			this.LoadMetrics();
		}

		/// <summary>
		/// Uses the given dictionary as-is. fontKind keeps its default 0, so DisableNetwork reads
		/// metrics row 0 for fonts built this way.
		/// </summary>
		internal DialogStream(PdfCosDictionary fontDictionary)
		{
			base.cosFont = fontDictionary;
			this.LoadMetrics();
		}

		/// <summary>
		/// Width in thousandths of the font size: every code unit below 256 counts as 500 and any
		/// other as 1000, in line with the DW of 1000 written to the descendant font.
		/// </summary>
		internal double UpdateContext(char charCode)
		{
			if (charCode < 256)
			{
				return 500;
			}
			return 1000;
		}

		private PdfCosDictionaryContainer CreateFontDictionary()
		{
			int fontIndex = (int)this.fontKind;
			// Four consecutive kinds share one table row, e.g. kinds 4 to 7 all use row 1, while
			// fontHeader is indexed by the full kind so each kind keeps its own name.
			int metricsIndex = fontIndex / 4;
			PdfCosDictionary style = new PdfCosDictionary();
			style[PdfNames.Panose] = new PdfCosString(MenuItemDictionary.reasonPosition[metricsIndex][3]);
			PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
			descriptor[PdfNames.Type] = PdfNames.FontDescriptor;
			descriptor[PdfNames.FontName] = new PdfCosName(MenuItemDictionary.fontHeader[fontIndex]);
			descriptor[PdfNames.Flags] = new PdfCosNumber((double)MenuItemDictionary.dataList[metricsIndex]);
			descriptor[PdfNames.FontBBox] = new BookmarkContext(MenuItemDictionary.nodeCollection[metricsIndex]);
			// variableList rows hold eleven numbers in the fixed order written here, from
			// ItalicAngle at 0 through MissingWidth at 10. DisableNetwork relies on entry 4 being
			// the cap height.
			descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][0]);
			descriptor[PdfNames.Ascent] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][1]);
			descriptor[PdfNames.Descent] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][2]);
			descriptor[PdfNames.Leading] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][3]);
			descriptor[PdfNames.CapHeight] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][4]);
			descriptor[PdfNames.XHeight] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][5]);
			descriptor[PdfNames.StemV] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][6]);
			descriptor[PdfNames.StemH] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][7]);
			descriptor[PdfNames.AvgWidth] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][8]);
			descriptor[PdfNames.MaxWidth] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][9]);
			descriptor[PdfNames.MissingWidth] = new PdfCosNumber(MenuItemDictionary.variableList[metricsIndex][10]);
			descriptor[PdfNames.Style] = style;
			PdfCosDictionary systemInfo = new PdfCosDictionary();
			// Entries 0 to 2 of the reasonPosition row fill the CID system info; entry 3 went into
			// the Panose value above.
			systemInfo[PdfNames.Registry] = new PdfCosString(MenuItemDictionary.reasonPosition[metricsIndex][0]);
			systemInfo[PdfNames.Ordering] = new PdfCosString(MenuItemDictionary.reasonPosition[metricsIndex][1]);
			systemInfo[PdfNames.Supplement] = new BookmarkContext(MenuItemDictionary.reasonPosition[metricsIndex][2]);
			PdfCosDictionaryContainer descendantFont = new PdfCosDictionaryContainer();
			descendantFont[PdfNames.Type] = PdfNames.Font;
			descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
			descendantFont[PdfNames.BaseFont] = new PdfCosName(MenuItemDictionary.fontHeader[fontIndex]);
			descendantFont[PdfNames.CIDSystemInfo] = systemInfo;
			descendantFont[PdfNames.FontDescriptor] = descriptor;
			// W carries the per-code widths from outputHeader, and DW 1000 applies to any code not
			// listed there.
			descendantFont[PdfNames.W] = new BookmarkContext(MenuItemDictionary.outputHeader[metricsIndex]);
			descendantFont[PdfNames.DW] = new PdfCosNumber(1000);
			// The top-level dictionary names the table encoding and repeats the base font name;
			// its only descendant is attached below.
			PdfCosDictionaryContainer font = new PdfCosDictionaryContainer()
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type0,
				[PdfNames.Encoding] = new PdfCosName(MenuItemDictionary.messageToken[metricsIndex]),
				[PdfNames.BaseFont] = new PdfCosName(MenuItemDictionary.fontHeader[fontIndex])
			};
			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(descendantFont);
			// LoadMetrics reads element 0 of this array, so the descendant font must stay first.
			font[PdfNames.DescendantFonts] = descendantFonts;
			return font;
		}

		public override double GetCharWidth(char charCode)
		{
			return this.UpdateContext(charCode);
		}

		/// <summary>
		/// Returns how many characters start the line. A line break ends the line and is counted in
		/// the result. Otherwise the break falls after the last fitting character; when not even the
		/// first one fits, it falls after the next space or line break, or at the end of the text.
		/// </summary>
		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int length = text.Length;
			int index = 0;
			int lastIndex = 0;
			int lastSpace = 0;
			int lineBreak = -1;
			double charWidth;
			double totalWidth = 0;
			int result = 0;
			char[] separators = new char[] { ' ', '\r', '\n' };
			while (index < length)
			{
				// lastIndex is set before any break can happen, so it equals index whenever the
				// scan stopped early.
				lastIndex = index;
				if (text[index] == ' ')
				{
					lastSpace = index;
				}
				if (text[index] == '\r' || text[index] == '\n')
				{
					lineBreak = index;
					break;
				}
				// Converts to text space: with Size 10, a code unit below 256 adds 500 × 10 / 1000
				// = 5.
				charWidth = (this.GetCharWidth(text[index]) * base.Size) / 1000;
				// The test is strictly greater, so a character that ends exactly at width still
				// fits.
				if (totalWidth + charWidth > width)
				{
					break;
				}
				totalWidth = totalWidth + charWidth;
				index++;
			}
			// lineBreak stays -1 unless the scan stopped on a line break, so only that case
			// matches. For "ab\r\nc" this returns 3, leaving the \n to start the next call.
			if (lineBreak == index)
			{
				result = lineBreak + 1;
			}
			else if ((lastIndex == index && index > 0) || index == length)
			{
				result = index;
			}
			else if (lastIndex == 0)
			{
				if (lastSpace == 0)
				{
					// Searching from 0 ends the line at the first separator. For "abcd ef" this
					// returns 5, so the space goes with the word; a leading space gives 1.
					int separatorIndex = text.IndexOfAny(separators, lastSpace);
					if (separatorIndex == -1)
					{
						result = text.Length;
					}
					else
					{
						result = separatorIndex + 1;
					}
				}
				else
				{
					result = lastSpace + 1;
				}
			}
			else
			{
				result = lastIndex + 1;
			}
			return result;
		}

		internal override double CleanOptions
		{
			get
			{
				return base.Size;
			}
		}

		internal override bool CleanEditor
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Scales the table cap height to the font size: Size 12 with a stored 700 gives 8.4.
		/// </summary>
		internal override double DisableNetwork
		{
			get
			{
				int metricsIndex = (int)this.fontKind / 4;
				return (base.Size * MenuItemDictionary.variableList[metricsIndex][4]) / 1000;
			}
		}

		/// <summary>
		/// Each character is written as its high byte, then its low byte. Without positions, all
		/// codes form one run between the opening and closing texts from PaneInfo.
		/// </summary>
		internal override byte[] FindVector(PdfEncoding encoding, string text, double[] positions, bool flag)
		{
			byte[] bytes;
			if (positions == null || positions.Length == 0)
			{
				StringBuilder hexText = new StringBuilder(PaneInfo.ReplaceView(26327));
				for (int i = 0; i < text.Length; i++)
				{
					int code = text[i];
					hexText.AppendFormat(CultureInfo.InvariantCulture, PaneInfo.ReplaceView(66545), (code >> 8) & 255, code & 255);
				}
				hexText.Append(PaneInfo.ReplaceView(26330));
				bytes = encoding.DisableNetwork(hexText.ToString());
			}
			else
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(PaneInfo.ReplaceView(26327));
				// positions[0] is the starting reference and never produces an adjustment. Each
				// later position is compared with where the previous character would end.
				double previousPosition = positions[0];
				double position;
				double advance = 0;
				for (int i = 0; i < text.Length; i++)
				{
					// Characters past the end of positions get no adjustment and leave
					// previousPosition unchanged.
					if (i > 0 && i < positions.Length)
					{
						advance = (base.Size * this.GetCharWidth(text[i - 1])) / 1000;
						position = positions[i];
						// A known position closes the current run, writes the adjustment and
						// reopens a run.
						if (!double.IsNaN(position))
						{
							stringBuilder.Append(PaneInfo.ReplaceView(26330));
							// The adjustment is the negated extra gap in thousandths of the font
							// size. Size 10, previous position 0 and a 500-wide previous character
							// give advance 5, so position 7 yields -(7 - 0 - 5) × 1000 / 10 =
							// -200.
							double adjustment = -((position - previousPosition - advance) * 1000) / base.Size;
							stringBuilder.AppendFormat(CultureInfo.InvariantCulture, PaneInfo.ReplaceView(66574), adjustment);
							stringBuilder.Append(PaneInfo.ReplaceView(26327));
						}
						else
						{
							// A NaN position writes no adjustment; the expected end becomes the
							// reference for the next character.
							position = previousPosition + advance;
						}
						previousPosition = position;
					}
					int code = text[i];
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, PaneInfo.ReplaceView(66545), (code >> 8) & 255, code & 255);
				}
				stringBuilder.Append(PaneInfo.ReplaceView(26330));
				bytes = encoding.DisableNetwork(stringBuilder.ToString());
			}
			return bytes;
		}

		/// <summary>
		/// Spreads the gap between width and the value LoadAssembly gives for the text evenly over
		/// the spaces, and writes that spacing before each space code. The bytes come from
		/// PluginDictionary.UpdateContext rather than a caller-supplied encoding.
		/// </summary>
		internal override byte[] TestPath(string text, double width, bool flag)
		{
			int spaceCount = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ')
				{
					spaceCount++;
				}
			}
			string spacing = "";
			// Without spaces no spacing text is made, which also avoids dividing by zero.
			if (spaceCount > 0)
			{
				// Width 100, LoadAssembly 80, four spaces and Size 10 give 1000 × 20 / 4 / 10 =
				// 500 per space.
				double wordSpacing = (1000 * (width - this.LoadAssembly(text))) / spaceCount / base.Size;
				spacing = string.Format(CultureInfo.InvariantCulture, PaneInfo.ReplaceView(66597), wordSpacing);
			}
			StringBuilder hexText = new StringBuilder(PaneInfo.ReplaceView(26327));
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ' ')
				{
					hexText.Append(spacing);
				}
				int code = text[i];
				hexText.AppendFormat(CultureInfo.InvariantCulture, PaneInfo.ReplaceView(66545), (code >> 8) & 255, code & 255);
			}
			hexText.Append(PaneInfo.ReplaceView(26330));
			return PluginDictionary.UpdateContext.DisableNetwork(hexText.ToString());
		}

		/// <summary>
		/// Reads the descriptor back out of cosFont, so cosFont must be set first. If the
		/// DescendantFonts entry or the descriptor is missing, an as-cast yields null and the next
		/// access fails.
		/// </summary>
		private void LoadMetrics()
		{
			PdfCosDictionary descriptor = ((base.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
			// The first character of the string ExitReference returns is dropped before
			// StreamTree.ShowDisk is applied.
			string fontName = StreamTree.ShowDisk(descriptor.ExitReference(PaneInfo.ReplaceView(66375), PaneInfo.ReplaceView(131)).Substring(1));
			PdfCosArray bbox = descriptor[PdfNames.FontBBox] as PdfCosArray;
			if (bbox == null)
			{
				// A box stored as text is split on spaces and brackets, so "[0 -200 1000 900]"
				// becomes four parts; any other part count is ignored.
				BookmarkContext bboxText = descriptor[PdfNames.FontBBox] as BookmarkContext;
				if (bboxText != null)
				{
					char[] separators = new char[] { ' ', '[', ']' };
					string[] parts = bboxText.AddActivity.Split(separators, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 4)
					{
						bbox = new PdfCosArray();
						double value = 0;
						for (int i = 0; i < parts.Length; i++)
						{
							// TryParse sets value to 0 on failure, so an unreadable part adds 0
							// instead of stopping the parse.
							double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
							bbox.Add(new PdfCosNumber(value));
						}
					}
				}
			}
			if (bbox == null)
			{
				// Fallback box used when neither the array form nor the text form is present.
				bbox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
			}
			// Nine descriptor values, each 0 when absent, are passed to PdfFontMetrics in this
			// order together with the box.
			double metric1 = descriptor.EnableSolution(PaneInfo.ReplaceView(66394), 0);
			double metric2 = descriptor.EnableSolution(PaneInfo.ReplaceView(66409), 0);
			double metric3 = descriptor.EnableSolution(PaneInfo.ReplaceView(66426), 0);
			double metric4 = descriptor.EnableSolution(PaneInfo.ReplaceView(66443), 0);
			double metric5 = descriptor.EnableSolution(PaneInfo.ReplaceView(66464), 0);
			double metric6 = descriptor.EnableSolution(PaneInfo.ReplaceView(66481), 0);
			double metric7 = descriptor.EnableSolution(PaneInfo.ReplaceView(66494), 0);
			double metric8 = descriptor.EnableSolution(PaneInfo.ReplaceView(66507), 0);
			double metric9 = descriptor.EnableSolution(PaneInfo.ReplaceView(66526), 0);
			base.fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, bbox.ResolveAssistant());
		}
	}
}
