/*
 * Prepares strings for drawing. It classifies characters into an encoding code, picks a rendering
 * mode from the pen and brush, and shifts a start point for alignment along a rotation.
 * SplitTextIntoLines wraps text by what the font reports as fitting the layout width.
 * FitLinesToHeight then keeps the lines that fit the layout height for the vertical alignment and
 * reports the first line's vertical position through firstLineY.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using System.Text;

namespace MivaFen.NetCore
{
	internal class TextLayoutHelper
	{
		#region library internal methods

		internal static int GetTextEncoding(string text)
		{
			// Returns 0 when no character is above 255, and 1 when any is. Hangul returns 2 and
			// kana returns 4 at once. CJK ideographs set 3 but scanning continues, so a later
			// Hangul or kana character overrides it; an ideograph followed by a hiragana gives 4.
			int textEncoding = 0;
			for (int z = 0; z < text.Length; z++)
			{
				// Check for non-Latin 1 Unicode.
				if (text[z] > 255 && textEncoding == 0)
					textEncoding = 1;

				// Check for Korean characters.
				if (
						// Hangul Jamo
						(text[z] >= 0x1100 && text[z] <= 0x11FF) ||

						// Hangul Compatibility Jamo
						(text[z] >= 0x3130 && text[z] <= 0x318F) ||

						// Hangul Syllables
						(text[z] >= 0xAC00 && text[z] <= 0xD7A3))
				{
					textEncoding = 2;
					break;
				}

				// Check for CJK ideographs.
				if (text[z] >= 0x3400 && text[z] <= 0x9FFF)
				{
					textEncoding = 3;
					continue;
				}

				// Check for hiragana and katakana.
				if (text[z] >= 0x3040 && text[z] <= 0x309F ||
											text[z] >= 0x30a0 && text[z] <= 0x30FF)
				{
					textEncoding = 4;
					break;
				}
			}
			return textEncoding;
		}

		internal static int GetTextRenderingMode(PdfPen pen, PdfBrush brush)
		{
			int operation = 3; //Invisible
			if (pen != null && pen.Color != null && brush != null && brush.Color != null)
				operation = 2; //FillStroke
			else if (pen != null && pen.Color != null)
				operation = 1; //Stroke
			else if (brush != null && brush.Color != null)
				operation = 0; //Fill
			return operation;
		}

		internal static void AlignTextPosition(string text, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
		{
			AlignTextPosition(font.CalculateTextWidth(text), font, horizontalAlign, verticalAlign, ref x, ref y, rotation);
		}

		/// <summary>
		/// Top alignment shifts down by the full ascent-like metric CapHeight and middle by half
		/// of it. Horizontal offsets are the width or half the width. The offset is applied along
		/// the rotation.
		/// </summary>
		internal static void AlignTextPosition(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
		{
			double dx = 0;
			double dy = 0;
			if (verticalAlign == PdfStringVerticalAlign.Top)
				dy = font.CapHeight;
			if (verticalAlign == PdfStringVerticalAlign.Middle)
				dy = font.CapHeight / 2.0;
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
				dy = 0;

			if (horizontalAlign == PdfStringHorizontalAlign.Left)
				dx = 0;
			if (horizontalAlign == PdfStringHorizontalAlign.Center)
				dx = textWidth / 2.0;
			if (horizontalAlign == PdfStringHorizontalAlign.Right)
				dx = textWidth;

			OffsetPosition(ref x, ref y, dx, dy, rotation);
		}

		internal static void OffsetPosition(ref double x, ref double y, double offsetX, double offsetY, double rotation)
		{
			// The offset is subtracted from x and added to y. The shifted point is then passed to
			// RotatePoint together with the original x,y and the rotation, and its outputs replace
			// x and y.
			double u1 = x - offsetX;
			double v1 = y + offsetY;
			ContentOperatorWriter.RotatePoint(x, y, u1, v1, rotation, out x, out y);
		}

		internal static List<string> SplitTextIntoLines(string text, PdfFont font, PdfStringLayoutOptions layout)
		{
			List<string> textArray = new List<string>();

			int breakPos = 0;

			StringBuilder strb = new StringBuilder(text);
			strb.Replace('\t', ' ');
			string remainingText = strb.ToString();

			while (true)
			{
				double maxWidth = layout.Width;

				// The extra 0.01 lets text that fits exactly survive floating-point rounding. A
				// result of 0 ends the loop, so nothing more is produced once no characters fit. A
				// negative result is used by its magnitude.
				breakPos = font.GetFittedTextLength(remainingText, maxWidth + 0.01f, layout);
				if (breakPos == 0)
				{
					break;
				}

				if (breakPos < 0)
				{
					breakPos = -breakPos;
				}

				string line = remainingText.Substring(0, breakPos);

				textArray.Add(line);

				if (breakPos == remainingText.Length)
				{
					break;
				}
				else
				{
					remainingText = remainingText.Substring(breakPos);
				}
			}
			return textArray;
		}
		internal static List<string> FitLinesToHeight(List<string> lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstLineY)
		{
			// firstLineY stays NaN if the chosen branch never sets it, for example Middle or
			// Bottom with no lines.
			firstLineY = double.NaN;
			// Despite its name, this is the vertical step: the first line uses LineHeight and
			// later lines also add LineSpacingAdjustment.
			double lineWidth = appearance.Font.LineHeight;
			bool isZeroHeight = (layout.Height <= 0);
			List<string> textArray = new List<string>();

			if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
			{
				firstLineY = appearance.Font.CapHeight;
				double totalHeight = 0;
				for (int z = 0; z < lines.Count; z++)
				{
					if (isZeroHeight)
					{
						textArray.Add(lines[z]);
						continue;
					}
					// Lines are kept until one would pass the height by more than 0.001. With
					// LineHeight 12, adjustment 2 and height 30, the totals run 12 then 26, and
					// the third line (40) is cut.
					if (totalHeight + lineWidth - layout.Height > 0.001)
					{
						z = lines.Count;
					}
					else
					{
						textArray.Add(lines[z]);
						totalHeight += lineWidth;
						if (z == 0)
							lineWidth = appearance.Font.LineHeight + layout.LineSpacingAdjustment;
					}
				}
			}

			if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
			{
				// The block is centered using CapHeight for the first line. With height 30,
				// CapHeight 8, LineHeight 12, adjustment 2 and three lines, the total is 36 and
				// currHeight starts at -3. Lines above the top are skipped but still advance
				// currHeight. Here lines one and two are kept, firstLineY is 5, and line three
				// (reaching 33) is cut.
				double totalHeight = appearance.Font.CapHeight + (lines.Count - 1) * (lineWidth + layout.LineSpacingAdjustment);
				double currHeight = (layout.Height - totalHeight) / 2.0;
				double firstLineMetrics = lineWidth;

				for (int z = 0; z < lines.Count; z++)
				{
					firstLineMetrics = (z == 0) ? appearance.Font.CapHeight : lineWidth;
					if (isZeroHeight)
					{
						if (double.IsNaN(firstLineY))
							firstLineY = currHeight + appearance.Font.CapHeight;
						textArray.Add(lines[z]);
					}
					else
					{
						if (currHeight + lineWidth > appearance.Font.CapHeight)
						{
							if (double.IsNaN(firstLineY))
								firstLineY = currHeight + appearance.Font.CapHeight;
							if (currHeight + firstLineMetrics > layout.Height)
							{
								z = lines.Count;
								continue;
							}
							textArray.Add(lines[z]);
						}
						currHeight += firstLineMetrics;
						if (z == 0)
							lineWidth = appearance.Font.LineHeight + layout.LineSpacingAdjustment;
					}
				}
			}

			if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
			{
				// Lines are filled upward from the last one while the remaining height exceeds
				// CapHeight. With height 30, CapHeight 8 and step 14, lines three and two fit;
				// line one stops the loop, and firstLineY is 16.
				double currHeight = layout.Height;
				lineWidth = appearance.Font.LineHeight + layout.LineSpacingAdjustment;

				for (int z = lines.Count - 1; z >= 0; z--)
				{
					if (isZeroHeight)
					{
						if (z == 0)
							firstLineY = currHeight;
						textArray.Insert(0, lines[z]);
						currHeight -= lineWidth;
					}
					else
					{
						if (currHeight - appearance.Font.CapHeight > 0)
						{
							textArray.Insert(0, lines[z]);
							currHeight -= lineWidth;
							if (z == 0)
								firstLineY = currHeight + lineWidth;
						}
						else
						{
							firstLineY = currHeight + lineWidth;
							z = -1;
							continue;
						}
					}
				}
			}
			return textArray;
		}
		internal static int CountChar(string text, char value)
		{
			int n = 0;
			// Null text counts as zero occurrences.
			if (text != null)
			{
				for (int z = 0; z < text.Length; z++)
				{
					if (text[z] == value)
					{
						n++;
					}
				}
			}
			return n;
		}
		#endregion
	}
}
