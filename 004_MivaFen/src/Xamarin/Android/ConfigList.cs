/*
 * Classifies text by character ranges, picks a text rendering mode from a pen and brush, shifts a
 * drawing point for alignment, breaks text into lines that fit a width, trims line collections to
 * a layout box, and counts characters. The methods share no state and can be called in any order.
 * The line breaker and the trimmer are separate steps: the first splits a string by fitted width,
 * and the second decides which lines fit vertically and where the first baseline lands.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts;
using MivaFen.Xamarin.Android;
using System.Text;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
	/// Provides utility methods.
	/// </summary>
	internal class ConfigList
	{
		/// <summary>
		/// Returns 0 when every character is at most 255. A character above 255 sets 1, which only
		/// the first such character does. A character in 13312–40959 sets 3, which later characters
		/// can keep. A character in 4352–4607, 12592–12687 or 44032–55203 returns 2 at once, and
		/// one in 12352–12543 returns 4 at once. Example: 'A' then (char)19968 gives 1 and then 3,
		/// so the result is 3.
		/// </summary>
		internal static int PublishDevice(string text)
		{
			int scriptType = 0;
			int index = 0;
			while ((index < text.Length)) {
				if ((text[index] > 255)) {
					if ((scriptType == 0)) {
						scriptType = 1;
					}
				}
				if ((((((text[index] >= 4352) 
								&& (text[index] <= 4607)) 
							|| ((text[index] >= 12592) 
								&& (text[index] <= 12687))) 
						|| ((text[index] >= 44032) 
							&& (text[index] <= 55203))))) {
					scriptType = 2;
					break;
				}
				if ((text[index] >= 13312)) {
					if ((text[index] <= 40959)) {
						scriptType = 3;
					}
				}
				if (((text[index] >= 12352) 
							&& (text[index] <= 12543))) {
					scriptType = 4;
					break;
				}
				index++;
			}
			return scriptType;
		}
		
		/// <summary>
		/// Checks in priority order, so pen and brush colors together win over a pen color alone,
		/// which wins over a brush color alone. Null objects or null colors fall through to
		/// NoFillNoStrokeText.
		/// </summary>
		internal static PdfTextRenderingMode ListMethod(PdfPen pen, PdfBrush brush)
		{
			PdfTextRenderingMode mode = PdfTextRenderingMode.NoFillNoStrokeText;
			if ((pen != null)) {
				if ((((pen.Color != null) 
								&& (brush != null)) 
							&& (brush.Color != null))) {
					mode = PdfTextRenderingMode.FillStrokeText;
					return mode;
				}
			}
			if ((pen != null)) {
				if ((pen.Color != null)) {
					mode = PdfTextRenderingMode.StrokeText;
					return mode;
				}
			}
			if ((brush != null)) {
				if ((brush.Color != null)) {
					mode = PdfTextRenderingMode.FillText;
				}
			}
			return mode;
		}
		
		/// <summary>
		/// Top moves the point by the full font.AddAspect, Middle by half of it and Bottom by
		/// nothing. Left, Center and Right take 0, width/2 or width. Any other enum value leaves
		/// that offset at 0.
		/// </summary>
		internal static void UpdateWindow(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double angle)
		{
			double offsetX = 0;
			double offsetY = 0;
			if ((verticalAlign == PdfStringVerticalAlign.Top)) {
				offsetY = font.AddAspect;
			}
			if ((verticalAlign == PdfStringVerticalAlign.Middle)) {
				offsetY = (font.AddAspect / 2);
			}
			if ((verticalAlign == PdfStringVerticalAlign.Bottom)) {
				offsetY = 0;
			}
			if ((horizontalAlign == PdfStringHorizontalAlign.Left)) {
				offsetX = 0;
			}
			if ((horizontalAlign == PdfStringHorizontalAlign.Center)) {
				offsetX = (width / 2);
			}
			if ((horizontalAlign == PdfStringHorizontalAlign.Right)) {
				offsetX = width;
			}
			// The x and y passed by reference are overwritten with the rotated result.
			FreeBitmap(ref x, ref y, offsetX, offsetY, angle);
		}
		
		/// <summary>
		/// Builds the origin at (x - offsetX, y + offsetY). Emulator.PublishDevice receives the old
		/// point, that origin and the angle, and writes the new coordinates back into x and y.
		/// Example: x = 50 and a centered width of 100 give originX = 0.
		/// </summary>
		internal static void FreeBitmap(ref double x, ref double y, double offsetX, double offsetY, double angle)
		{
			double originX = (x - offsetX);
			double originY = (y + offsetY);
			Emulator.PublishDevice(x, y, originX, originY, angle, out x, out y);
		}

		internal static List<string> CheckDatabase(string text, PdfFont font, PdfStringLayoutOptions options)
		{
			bool bold = font.Bold;
			bool italic = font.Italic;
			// Bold and Italic are switched off only while fitting is measured and are restored
			// before returning.
			font.Bold = false;
			font.Italic = false;
			List<string> lines = new List<string>();
			int length = 0;
			StringBuilder builder = new StringBuilder(text);
			builder.Replace(TemplateToken.ListMethod(24707), TemplateToken.ListMethod(17989));
			string remaining = builder.ToString();
			while (true) {
				double width = options.Width;
				// The small tolerance added to the width lets text whose measured width equals the
				// width still fit. A zero length ends the loop, and a negative length is used as
				// its absolute value.
				length = font.GetFittedTextLength(remaining, (width + 0.009999999776482582), options);
				if ((length == 0)) {
					break;
				}
				if ((length < 0)) {
					length = -length;
				}
				string line = remaining.Substring(0, length);
				lines.Add(line);
				// Stops once the fitted length covers the rest of the string. Otherwise the loop
				// goes on with the unfitted tail.
				if ((length == remaining.Length)) {
					break;
				}
				remaining = remaining.Substring(length);
			}
			font.Bold = bold;
			font.Italic = italic;
			return lines;
		}

		internal static PdfTextLineCollection DisconnectAssistant(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstLineOffset)
		{
			// Stays NaN when lines is empty under Middle or Bottom, or when the alignment matches
			// none of the three cases.
			firstLineOffset = double.NaN;
			double lineHeight = appearance.Font.ShowMenu;
			// A height of zero or less means unbounded, so every line is kept.
			bool unboundedHeight = (layout.Height <= 0);
			List<PdfTextLine> visibleLines = new List<PdfTextLine>();
			if ((layout.VerticalAlign == PdfStringVerticalAlign.Top)) {
				firstLineOffset = appearance.Font.AddAspect;
				double usedHeight = 0;
				int index = 0;
				while ((index < lines.Count)) {
					if (unboundedHeight) {
						visibleLines.Add(lines[index]);
					}
					else {
						if ((((usedHeight + lineHeight) 
									- layout.Height) > 0.001)) {
							index = lines.Count;
						}
						else {
							visibleLines.Add(lines[index]);
							usedHeight += lineHeight;
							if ((index > 0)) {
								lineHeight = (appearance.Font.ShowMenu + layout.LineSpacingAdjustment);
							}
						}
					}
					index++;
				}
			}
			if ((layout.VerticalAlign == PdfStringVerticalAlign.Middle)) {
				// The text block height is the first line's AddAspect plus one line step for each
				// further line. Half of the space left over becomes the starting position, which
				// centers the block.
				double textHeight = (appearance.Font.AddAspect 
							+ ((lines.Count - 1) 
							* (lineHeight + layout.LineSpacingAdjustment)));
				double position = ((layout.Height - textHeight) / 2);
				double currentHeight = lineHeight;
				int index = 0;
				while ((index < lines.Count)) {
					if ((index == 0)) {
						currentHeight = appearance.Font.AddAspect;
					}
					else {
						currentHeight = lineHeight;
					}
					if (unboundedHeight) {
						if ((double.IsNaN(firstLineOffset) 
									== true)) {
							firstLineOffset = (position + appearance.Font.AddAspect);
						}
						visibleLines.Add(lines[index]);
					}
					else {
						// Lines whose bottom would sit above the first baseline are skipped, but
						// position still advances. The first line that is kept sets
						// firstLineOffset, and the first line that would pass Height ends the
						// loop.
						if (((position + lineHeight) 
									> appearance.Font.AddAspect)) {
							if ((double.IsNaN(firstLineOffset) 
										== true)) {
								firstLineOffset = (position + appearance.Font.AddAspect);
							}
							if (((position + currentHeight) 
										> layout.Height)) {
								index = lines.Count;
								continue;
							}
							visibleLines.Add(lines[index]);
						}
						position += currentHeight;
						if ((index > 0)) {
							lineHeight = (appearance.Font.ShowMenu + layout.LineSpacingAdjustment);
						}
					}
					index++;
				}
			}
			if ((layout.VerticalAlign == PdfStringVerticalAlign.Bottom)) {
				// Walks from the last line upward and inserts each kept line at the front, so
				// visibleLines keeps the original order.
				double position = layout.Height;
				for (int index = (lines.Count - 1); (index >= 0); index--) {
					if (unboundedHeight) {
						if ((index == 0)) {
							firstLineOffset = position;
						}
						visibleLines.Insert(0, lines[index]);
						position -= lineHeight;
					}
					else {
						// A line is kept only while its top, position minus AddAspect, stays below
						// the top of the box. When a line fails, firstLineOffset is set to the
						// baseline of the last line that was kept, and index = -1 ends the loop.
						if (((position - appearance.Font.AddAspect) 
									> 0)) {
							visibleLines.Insert(0, lines[index]);
							position -= lineHeight;
							if ((index == 0)) {
								firstLineOffset = (position + lineHeight);
							}
						}
						else {
							firstLineOffset = (position + lineHeight);
							// line is out of the bounds - exit
							index = -1;
							continue;
						}
						if ((index > 0)) {
							lineHeight = (appearance.Font.ShowMenu + layout.LineSpacingAdjustment);
						}
					}
				}
			}
			return new PdfTextLineCollection(visibleLines);
		}
		
		/// <summary>
		/// A null text gives 0.
		/// </summary>
		internal static int CheckComponent(string text, char character)
		{
			int count = 0;
			if ((text != null)) {
				for (int index = 0; (index < text.Length); index++) {
					if ((text[index] == character)) {
						count++;
					}
				}
			}
			return count;
		}
	}
}
