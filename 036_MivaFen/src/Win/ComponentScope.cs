/*
 * Static helpers for drawing text. They classify a string's script, choose a rendering mode from a
 * pen and brush, shift a drawing point for alignment, break text into lines that fit a width, and
 * pick the lines that fit a box vertically. FormatReference yields the string lines.
 * UnregisterPartition filters a PdfTextLineCollection and reports the first kept line's position
 * through offsetY. ReplaceReference moves one point through CopyEmulator. No state is kept, but
 * FormatReference changes the caller's font while it runs.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

using MivaFen.Graphics.Text;

using System.Text;

namespace MivaFen.Win
{
	internal class ComponentScope
	{
		/// <summary>
		/// Returns the type of characters set present in the specified message.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <returns></returns>
		internal static int AllocateTextFile(string message)
		{
			// Codes are 0 (nothing above 255), 1 (some character above 255), 2 (Hangul Jamo,
			// compatibility Jamo or syllable), 3 (CJK ideograph, 0x3400–0x9FFF) and 4 (Hiragana or
			// Katakana, 0x3040–0x30FF). Codes 2 and 4 stop the scan. Code 3 can still be replaced
			// by a later match, while 1 is set only from 0. An empty string returns 0. Example:
			// "漢か" gives 3 at the first character and 4 at the second.
			int charSetType = 0;

			for (int i = 0; i < message.Length; i++)
			{
				if (message[i] > 255 && charSetType == 0)
					charSetType = 1;

				if ((message[i] >= 0x1100 && message[i] <= 0x11ff) ||
					(message[i] >= 0x3130 && message[i] <= 0x318f) ||
					(message[i] >= 0xac00 && message[i] <= 0xd7a3))
				{
					charSetType = 2;
					break;
				}

				if (message[i] >= 0x3400 && message[i] <= 0x9fff)
					charSetType = 3;
				if (message[i] >= 0x3040)
				{
					if (message[i] <= 0x30ff)
					{
						charSetType = 4;
						break;
					}
				}
			}

			return charSetType;
		}

		/// <summary>
		/// Determines the text rendering mode for the specified pen and brush.
		/// </summary>
		/// <param name="pen">The pen.</param>
		/// <param name="brush">The brush.</param>
		/// <returns></returns>
		internal static PdfTextRenderingMode RebuildEmulator(PdfPen pen, PdfBrush brush)
		{
			var textRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
			// A pen or brush counts only with a non-null Color. With both, text is filled and
			// stroked; with one, only that is done; with neither, the text is invisible.
			if (pen != null && pen.Color != null && brush != null && brush.Color != null)
			{
				textRenderingMode = PdfTextRenderingMode.FillStrokeText;
			}
			else if (pen != null && pen.Color != null)
			{
				textRenderingMode = PdfTextRenderingMode.StrokeText;
			}
			else if (brush != null && brush.Color != null)
			{
				textRenderingMode = PdfTextRenderingMode.FillText;
			}
			return textRenderingMode;
		}

		/// <summary>
		/// Moves the text position according to the alignment.
		/// </summary>
		/// <param name="width">The text width.</param>
		/// <param name="font">The font.</param>
		/// <param name="horizontalAlign">The horizontal alignment.</param>
		/// <param name="verticalAlign">The vertical alignment.</param>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		/// <param name="rotationAngle">The rotation angle.</param>
		internal static void ReplaceReference(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotationAngle)
		{
			// Top moves by font.IncreaseSymbol, Middle by half of it, Bottom not at all. Left does
			// not move X, Center moves it by width / 2 and Right by width. Example: Center, width
			// 80, x 100 gives offsetX 40, so CopyEmulator shifts X to 60.
			double offsetForCalculateX = 0;
			double offsetForCalculateY = 0;
			if (verticalAlign == PdfStringVerticalAlign.Top)
				offsetForCalculateY = font.IncreaseSymbol;
			if (verticalAlign == PdfStringVerticalAlign.Middle)
				offsetForCalculateY = font.IncreaseSymbol / 2;
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
				offsetForCalculateY = 0;
			if (horizontalAlign == PdfStringHorizontalAlign.Left)
				offsetForCalculateX = 0;
			if (horizontalAlign == PdfStringHorizontalAlign.Center)
				offsetForCalculateX = width / 2;
			if (horizontalAlign == PdfStringHorizontalAlign.Right)
				offsetForCalculateX = width;

			ComponentScope.CopyEmulator(ref x, ref y, offsetForCalculateX, offsetForCalculateY, rotationAngle);
		}

		internal static void CopyEmulator(ref double x, ref double y, double offsetX, double offsetY, double rotationAngle)
		{
			// X moves back by offsetX and Y forward by offsetY. The original point, the shifted
			// point and the angle go to MemoryInfo.AllocateTextFile, whose outputs overwrite x and
			// y.
			var newSizeX = x - offsetX;
			var newSizeY = y + offsetY;
			MemoryInfo.AllocateTextFile(x, y, newSizeX, newSizeY, rotationAngle, out x, out y);
		}

		/// <summary>
		/// Splits the text into lines that fit the layout width.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="font">The font.</param>
		/// <param name="layoutOptions">The layout options.</param>
		/// <returns></returns>
		internal static List<string> FormatReference(string text, PdfFont font, PdfStringLayoutOptions layoutOptions)
		{
			// Bold and Italic are cleared on the caller's font while measuring and restored at the
			// end, so anyone sharing the font sees the change meanwhile.
			bool isBold = font.Bold;
			bool isItalic = font.Italic;
			font.Bold = false;
			font.Italic = false;

			List<string> lined = new List<string>();
			int fittedLength;
			StringBuilder sb = new StringBuilder(text);
			// Every occurrence of one string from TreeNodeStream.RebuildEmulator is replaced by
			// another before splitting.
			StringBuilder builder2 = sb.Replace(TreeNodeStream.RebuildEmulator(26514), TreeNodeStream.RebuildEmulator(18305));
			string restText = sb.ToString();

			do
			{
				var tWidth = layoutOptions.Width;
				// The extra 0.01 tolerates rounding when text fits exactly. A negative length is
				// used by its absolute value. A length of 0 ends the loop and drops the remaining
				// text. Example: 8 characters with 5 fitting add "abcde"; on the next pass the
				// last 3 fit and the loop ends.
				fittedLength = font.GetFittedTextLength(restText, tWidth + 0.01f, layoutOptions);
				if (fittedLength == 0)
					break;
				if (fittedLength < 0)
					fittedLength = -fittedLength;

				string lineText = restText.Substring(0, fittedLength);
				lined.Add(lineText);
				if (fittedLength == restText.Length)
					break;
				restText = restText.Substring(fittedLength);
			}
			while (restText.Length != 0);

			font.Bold = isBold;
			font.Italic = isItalic;

			return lined;
		}

		/// <summary>
		/// Builds the text lines to draw.
		/// </summary>
		/// <param name="lines">The lines.</param>
		/// <param name="appearanceOptions">The options.</param>
		/// <param name="layoutOptions">The layout options.</param>
		/// <param name="offsetY">The offset Y.</param>
		/// <returns></returns>
		internal static PdfTextLineCollection UnregisterPartition(PdfTextLineCollection lines, PdfStringAppearanceOptions appearanceOptions, PdfStringLayoutOptions layoutOptions, out double offsetY)
		{
			// offsetY stays NaN for an empty collection under Middle or Bottom, and for an
			// alignment outside the three handled. A height of zero or less keeps every line.
			offsetY = double.NaN;
			double lineHeight = appearanceOptions.Font.SaveToolbox;
			bool unlimitedHeight = layoutOptions.Height <= 0;

			var outLines = new List<PdfTextLine>();

			if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Top)
			{
				offsetY = appearanceOptions.Font.IncreaseSymbol;
				double currentHeight = 0;
				for (int i = 0; i < lines.Count; i++)
				{
					if (unlimitedHeight)
					{
						outLines.Add(lines[i]);
						continue;
					}

					// Lines from this one on are dropped once the used height plus this line
					// exceeds Height by more than 0.001. The spacing adjustment joins lineHeight
					// only after index 1 is placed, so the first two checks use the plain height.
					var testHeight = currentHeight + lineHeight - layoutOptions.Height;
					if (testHeight > 0.001)
						break;

					outLines.Add(lines[i]);
					currentHeight = currentHeight + lineHeight;
					if (i > 0)
						lineHeight = appearanceOptions.Font.SaveToolbox + layoutOptions.LineSpacingAdjustment;
				}
			}

			if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Middle)
			{
				// The block is IncreaseSymbol for the first line plus lineHeight and the
				// adjustment for each further one; heightOffset is the margin above it. Example:
				// Height 100, IncreaseSymbol 10, SaveToolbox 12, adjustment 0, 3 lines give 34 and
				// 33. offsetY becomes 43, and all three lines fit, ending at 67.
				double height = appearanceOptions.Font.IncreaseSymbol + (lines.Count - 1) * (lineHeight + layoutOptions.LineSpacingAdjustment);
				double heightOffset = (layoutOptions.Height - height) / 2;
				double hFirst = lineHeight;
				for (int i = 0; i < lines.Count; i++)
				{
					if (i == 0)
						hFirst = appearanceOptions.Font.IncreaseSymbol;
					else
						hFirst = lineHeight;

					if (unlimitedHeight)
					{
						if (double.IsNaN(offsetY))
							offsetY = heightOffset + appearanceOptions.Font.IncreaseSymbol;
						outLines.Add(lines[i]);
						continue;
					}
					
					// A block taller than the box makes heightOffset negative, so leading lines
					// fail this test and are skipped. offsetY comes from the first line that
					// passes. The first line reaching past Height ends the loop.
					var testHeight = heightOffset + lineHeight;

					if (testHeight > appearanceOptions.Font.IncreaseSymbol)
					{
						if (double.IsNaN(offsetY))
							offsetY = heightOffset + appearanceOptions.Font.IncreaseSymbol;

						if (heightOffset + hFirst > layoutOptions.Height)
							break;

						outLines.Add(lines[i]);
					}
					heightOffset = heightOffset + hFirst;
					if (i > 0)
						lineHeight = appearanceOptions.Font.SaveToolbox + layoutOptions.LineSpacingAdjustment;
				}
			}

			if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Bottom)
			{
				double heightOffsetRef = layoutOptions.Height;
				for (int i = lines.Count - 1; i >= 0; i--)
				{
					if (unlimitedHeight)
					{
						if (i == 0)
							offsetY = heightOffsetRef;
						outLines.Insert(0, lines[i]);
						heightOffsetRef = heightOffsetRef - lineHeight;
						continue;
					}
					// Lines are taken from the last upward and inserted at the front, keeping
					// their order. A line is kept while the room above it exceeds IncreaseSymbol.
					// Otherwise offsetY marks the topmost kept line and i = -1 ends the loop.
					// Example: Height 30, IncreaseSymbol 10, SaveToolbox 12, 3 lines: the last two
					// are kept, leaving 6, and offsetY is 18.
					double testHeight = heightOffsetRef - appearanceOptions.Font.IncreaseSymbol;
					if (testHeight > 0)
					{
						outLines.Insert(0, lines[i]);
						heightOffsetRef = heightOffsetRef - lineHeight;
						if (i == 0)
							offsetY = heightOffsetRef + lineHeight;
					}
					else
					{
						offsetY = heightOffsetRef + lineHeight;
						i = -1;
						continue;
					}
					if (i > 0)
						lineHeight = appearanceOptions.Font.SaveToolbox + layoutOptions.LineSpacingAdjustment;
				}
			}

			return new PdfTextLineCollection(outLines);
		}
		internal static int RebuildXmlFile(string text, char character)
		{
			// Null text returns 0; otherwise every position equal to character is counted.
			int count = 0;
			if (text != null)
			{
				for (int index = 0; index < text.Length; ++index)
				{
					if (text[index] == character)
						++count;
				}
			}
			return count;
		}
	}
}
