/*
 * Text-layout helpers: classifying a string's character codes into a script number, choosing a
 * text rendering mode from a pen and brush, shifting an anchor point for alignment before passing
 * it to DomainScope.PrintForm, breaking text into lines that fit a width, and clipping lines to a
 * box height by vertical alignment. The methods are static and share no state. SplitTextLines
 * yields the line strings; ClipLines works on already built lines and also returns the baseline of
 * the first visible line. CountChar counts occurrences of one character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class SelectionDictionary
	{
		/// <summary>
		/// Returns 0 if every code is at most 255, and 1 once any code is above 255. A code in
		/// 13312–40959 sets 3, and that value holds unless a later code ends the scan. Codes
		/// 12352–12543 return 4 at once, and codes 4352–4607, 12592–12687 or 44032–55203 return 2
		/// at once. Example: codes 65 then 20013 give 1, then 3.
		/// </summary>
		internal static int GetScriptType(string text)
		{
			int scriptType = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] > 255 && scriptType == 0)
				{
					scriptType = 1;
				}
				if ((text[i] >= 4352 && text[i] <= 4607 || text[i] >= 12592 && text[i] <= 12687 || text[i] >= 44032 && text[i] <= 55203 ? false : true))
				{
					if (text[i] >= 13312 && text[i] <= 40959)
					{
						scriptType = 3;
					}
					if (text[i] < 12352 || text[i] > 12543)
					{
						continue;
					}
					scriptType = 4;
					break;
				}
				else
				{
					scriptType = 2;
					break;
				}
			}
			return scriptType;
		}

		/// <summary>
		/// Pen color plus brush color gives fill-and-stroke, pen color alone gives stroke, and
		/// brush color alone gives fill. With no usable color at all the text is neither filled nor
		/// stroked.
		/// </summary>
		internal static PdfTextRenderingMode GetRenderingMode(PdfPen pen, PdfBrush brush)
		{
			PdfTextRenderingMode pdfTextRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
			if ((pen == null || pen.Color == null || brush == null ? false : brush.Color != null))
			{
				pdfTextRenderingMode = PdfTextRenderingMode.FillStrokeText;
			}
			else if (pen != null && pen.Color != null)
			{
				pdfTextRenderingMode = PdfTextRenderingMode.StrokeText;
			}
			else if (brush != null && brush.Color != null)
			{
				pdfTextRenderingMode = PdfTextRenderingMode.FillText;
			}
			return pdfTextRenderingMode;
		}

		/// <summary>
		/// Top shifts down by the full ConnectFile and Middle by half of it. Center shifts left by
		/// half the width and Right by the whole width. Example: Center with width 80 moves x 100
		/// to 60 before rotation. Any other alignment leaves that offset at 0.
		/// </summary>
		internal static void AlignTextPosition(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
		{
			double offsetX = 0;
			double offsetY = 0;
			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				offsetY = font.ConnectFile;
			}
			if (verticalAlign == PdfStringVerticalAlign.Middle)
			{
				offsetY = font.ConnectFile / 2;
			}
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				offsetY = 0;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Left)
			{
				offsetX = 0;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Center)
			{
				offsetX = textWidth / 2;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Right)
			{
				offsetX = textWidth;
			}
			SelectionDictionary.OffsetAndRotatePoint(ref x, ref y, offsetX, offsetY, rotation);
		}

		internal static void OffsetAndRotatePoint(ref double x, ref double y, double offsetX, double offsetY, double rotation)
		{
			double offsetPointX = x - offsetX;
			double offsetPointY = y + offsetY;
			// PrintForm receives both the original point and the offset point together with the
			// rotation, and writes its results back into x and y.
			DomainScope.PrintForm(x, y, offsetPointX, offsetPointY, rotation, out x, out y);
		}

		internal static List<string> SplitTextLines(string text, PdfFont font, PdfStringLayoutOptions layout)
		{
			bool isBold = font.Bold;
			bool isItalic = font.Italic;
			// Bold and italic are cleared during measuring and restored after the loop, so lines
			// are fitted with the plain style.
			font.Bold = false;
			font.Italic = false;
			List<string> lines = new List<string>();
			int fittedTextLength = 0;
			// Soft hyphens are turned into visible hyphens before fitting.
			string remainingText = (new StringBuilder(text)).Replace("\u00AD", "-").ToString();
			while (true)
			{
				double width = layout.Width;
				// The 0.01 tolerance lets text that matches the width exactly still fit. A result
				// of 0 stops splitting, so text whose first character does not fit yields an empty
				// list.
				fittedTextLength = font.GetFittedTextLength(remainingText, width + 0.009999999776482582, layout);
				if (fittedTextLength == 0)
				{
					break;
				}
				// A negative length is treated as its absolute value.
				if (fittedTextLength < 0)
				{
					fittedTextLength = -fittedTextLength;
				}
				string line = remainingText.Substring(0, fittedTextLength);
				lines.Add(line);
				if (fittedTextLength == remainingText.Length)
				{
					break;
				}
				remainingText = remainingText.Substring(fittedTextLength);
			}
			font.Bold = isBold;
			font.Italic = isItalic;
			return lines;
		}

		/// <summary>
		/// Returns the lines that fit into layout.Height, a limit ignored when the height is 0 or
		/// less. firstBaseline stays NaN when no branch sets it.
		/// </summary>
		internal static PdfTextLineCollection ClipLines(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstBaseline)
		{
			firstBaseline = double.NaN;
			double lineHeight = appearance.Font.HideWindow;
			bool noHeightLimit = layout.Height <= 0;
			List<PdfTextLine> visibleLines = new List<PdfTextLine>();
			// The first two lines are checked and counted at plain HideWindow height; from the
			// third line on, LineSpacingAdjustment is added. A 0.001 tolerance allows an exact
			// fit. On the first overflow the loop stops.
			if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
			{
				firstBaseline = appearance.Font.ConnectFile;
				double usedHeight = 0;
				int index = 0;
				while (index < lines.Count)
				{
					if (noHeightLimit)
					{
						visibleLines.Add(lines[index]);
					}
					else if (usedHeight + lineHeight - layout.Height > 0.001)
					{
						index = lines.Count;
					}
					else
					{
						visibleLines.Add(lines[index]);
						usedHeight = usedHeight + lineHeight;
						if (index > 0)
						{
							lineHeight = appearance.Font.HideWindow + layout.LineSpacingAdjustment;
						}
					}
					index++;
				}
			}
			if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
			{
				// position starts centred and may be negative. Example: Height 100, ConnectFile
				// 10, HideWindow 12, no adjustment and 3 lines give a text height of 34, a start
				// of 33 and a first baseline of 43.
				double textHeight = appearance.Font.ConnectFile + (lines.Count - 1) * (lineHeight + layout.LineSpacingAdjustment);
				double position = (layout.Height - textHeight) / 2;
				double currentLineHeight = lineHeight;
				for (int i = 0; i < lines.Count; i++)
				{
					currentLineHeight = (i == 0 ? appearance.Font.ConnectFile : lineHeight);
					if (noHeightLimit)
					{
						if (double.IsNaN(firstBaseline))
						{
							firstBaseline = position + appearance.Font.ConnectFile;
						}
						visibleLines.Add(lines[i]);
					}
					else if (position + lineHeight > appearance.Font.ConnectFile)
					{
						if (double.IsNaN(firstBaseline))
						{
							firstBaseline = position + appearance.Font.ConnectFile;
						}
						// Stops at the first line whose bottom would pass layout.Height.
						if (position + currentLineHeight <= layout.Height)
						{
							visibleLines.Add(lines[i]);
						}
						else
						{
							i = lines.Count;
							continue;
						}
					}
					position = position + currentLineHeight;
					if (i > 0)
					{
						lineHeight = appearance.Font.HideWindow + layout.LineSpacingAdjustment;
					}
				}
			}
			// Lines are taken from the last one upward and inserted at the front, so their order
			// is kept. The scan stops once bottom minus ConnectFile is no longer positive, and the
			// baseline sits just below the last line that was placed. Without a height limit, the
			// spacing adjustment is never applied.
			if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
			{
				double bottom = layout.Height;
				for (int j = lines.Count - 1; j >= 0; j--)
				{
					if (noHeightLimit)
					{
						if (j == 0)
						{
							firstBaseline = bottom;
						}
						visibleLines.Insert(0, lines[j]);
						bottom = bottom - lineHeight;
					}
					else
					{
						if (bottom - appearance.Font.ConnectFile > 0)
						{
							visibleLines.Insert(0, lines[j]);
							bottom = bottom - lineHeight;
							if (j == 0)
							{
								firstBaseline = bottom + lineHeight;
							}
						}
						else
						{
							firstBaseline = bottom + lineHeight;
							j = -1;
							continue;
						}
						if (j > 0)
						{
							lineHeight = appearance.Font.HideWindow + layout.LineSpacingAdjustment;
						}
					}
				}
			}
			return new PdfTextLineCollection(visibleLines);
		}

		/// <summary>
		/// A null string gives 0.
		/// </summary>
		internal static int CountChar(string text, char character)
		{
			int count = 0;
			if (text != null)
			{
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == character)
					{
						count++;
					}
				}
			}
			return count;
		}
	}
}
