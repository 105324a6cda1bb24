/*
 * Helpers for laying out text strings: they classify a string's script, choose a text rendering
 * mode from the pen and brush, shift a drawing position for alignment, break text into lines that
 * fit the layout width, and keep the lines that fit the layout height. The height selection also
 * reports the first baseline, measured down from the top of the layout box, for the chosen
 * vertical alignment.
 */
using System;
using System.Text;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Xamarin.iOS
{
	internal class ActionAttribute
	{
		/// <summary>
		/// Scans characters in order and returns a code. It returns 1 once any character is above
		/// 0xFF and 3 for the CJK ideograph range 0x3400-0x9FFF. Hangul gives 2 and kana gives 4,
		/// and both end the scan at once. A result of 0 means every character is 0xFF or below. For
		/// example, "a漢か" is 3 after the ideograph and ends as 4 at the kana.
		/// </summary>
		internal static int BatchBuildLine(string text)
		{
			int result = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] > 0xFF && result == 0)
				{
					result = 1;
				}

				if ((text[i] >= 0x1100 && text[i] <= 0x11FF) || (text[i] >= 0x3130 && text[i] <= 0x318F) || (text[i] >= 0xAC00 && text[i] <= 0xD7A3))
				{
					result = 2;
					break;
				}

				if (text[i] >= 0x3400 && text[i] <= 0x9FFF)
				{
					result = 3;
				}

				if (text[i] >= 0x3040 && text[i] <= 0x30FF)
				{
					result = 4;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Fill and stroke each need a non-null object with a non-null Color. If neither is usable,
		/// the result stays NoFillNoStrokeText.
		/// </summary>
		internal static PdfTextRenderingMode NavigateProcess(PdfPen pen, PdfBrush brush)
		{
			PdfTextRenderingMode result = PdfTextRenderingMode.NoFillNoStrokeText;
			if (pen != null && pen.Color != null && brush != null && brush.Color != null)
			{
				result = PdfTextRenderingMode.FillStrokeText;
			}
			else
			{
				if (pen != null && pen.Color != null)
				{
					result = PdfTextRenderingMode.StrokeText;
				}
				else if (brush != null && brush.Color != null)
				{
					result = PdfTextRenderingMode.FillText;
				}
			}

			return result;
		}

		/// <summary>
		/// ResolveServer subtracts the offsets from x and adds them to y. With textWidth 100,
		/// Center and Middle alignment and a ChangeResource of 10, the point (200, 300) shifts to
		/// (150, 305) before the rotation step. Enum values the switches do not handle leave an
		/// offset of 0.
		/// </summary>
		internal static void DisconnectForm(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
		{
			double offsetX = 0.0;
			double offsetY = 0.0;
			switch (verticalAlign)
			{
				case PdfStringVerticalAlign.Top:
					offsetY = font.ChangeResource;
					break;
				case PdfStringVerticalAlign.Middle:
					offsetY = font.ChangeResource / 2.0;
					break;
				case PdfStringVerticalAlign.Bottom:
					offsetY = 0.0;
					break;
			}

			switch (horizontalAlign)
			{
				case PdfStringHorizontalAlign.Left:
					offsetX = 0.0;
					break;
				case PdfStringHorizontalAlign.Center:
					offsetX = textWidth / 2.0;
					break;
				case PdfStringHorizontalAlign.Right:
					offsetX = textWidth;
					break;
			}

			ResolveServer(ref x, ref y, offsetX, offsetY, rotation);
		}

		/// <summary>
		/// Both the unshifted anchor and the shifted point go to FileManager.BatchBuildLine along
		/// with the rotation, and it writes the final coordinates back into x and y.
		/// </summary>
		internal static void ResolveServer(ref double x, ref double y, double offsetX, double offsetY, double rotation)
		{
			double shiftedX = x - offsetX;
			double shiftedY = y + offsetY;
			FileManager.BatchBuildLine(x, y, shiftedX, shiftedY, rotation, out x, out y);
		}

		/// <summary>
		/// Bold and italic are cleared while measuring and restored afterwards, so the font object
		/// passed in is modified for the duration of the call.
		/// </summary>
		internal static List<string> EditAspect(string text, PdfFont font, PdfStringLayoutOptions layout)
		{
			bool bold = font.Bold;
			bool italic = font.Italic;
			font.Bold = false;
			font.Italic = false;
			List<string> list = new List<string>();
			int length = 0;
			StringBuilder stringBuilder = new StringBuilder(text);
			stringBuilder.Replace(SelectionResolver.NavigateProcess(25676), SelectionResolver.NavigateProcess(18973));

			string str = stringBuilder.ToString();
			double width;
			do
			{
				width = layout.Width;
				// The 0.01 slack lets text that fills the width almost exactly still count as
				// fitting. A negative count is used as its magnitude, and zero ends the split even
				// if text remains.
				length = font.GetFittedTextLength(str, width + 0.01f, layout);
				if (length == 0)
				{
					break;
				}

				if (length < 0)
				{
					length = -length;
				}

				string line = str.Substring(0, length);
				list.Add(line);
				// The remainder is measured again on the next pass until the whole string has been
				// emitted.
				if (length != str.Length)
				{
					str = str.Substring(length);
					continue;
				}
				break;
			}
			while (true);
			font.Bold = bold;
			font.Italic = italic;
			return list;
		}

		/// <summary>
		/// lineHeight starts at the font's FreeAddin. It switches to FreeAddin plus
		/// LineSpacingAdjustment only after the second line is placed, so in Top and Bottom modes
		/// the first two lines advance by the plain height. A layout height of zero or less keeps
		/// every line.
		/// </summary>
		internal static PdfTextLineCollection DeleteAddin(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstBaseline)
		{
			firstBaseline = double.NaN;
			double lineHeight = appearance.Font.FreeAddin;
			bool unlimitedHeight = layout.Height <= 0.0;
			List<PdfTextLine> list = new List<PdfTextLine>();
			if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
			{
				firstBaseline = appearance.Font.ChangeResource;
				double usedHeight = 0.0;
				for (int i = 0; i < lines.Count; i++)
				{
					if (unlimitedHeight)
					{
						list.Add(lines[i]);
						continue;
					}

					// Example with FreeAddin 12, adjustment 2 and Height 40: the used height goes
					// 12, 24, 38. The fourth line would need 52, so setting i to the count ends
					// the loop. The 0.001 margin absorbs rounding.
					if (usedHeight + lineHeight - layout.Height > 0.001)
					{
						i = lines.Count;
						continue;
					}

					list.Add(lines[i]);
					usedHeight += lineHeight;
					if (i > 0)
					{
						lineHeight = appearance.Font.FreeAddin + layout.LineSpacingAdjustment;
					}
				}
			}

			if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
			{
				// position is the top padding that centres the block. It goes negative when the
				// text is taller than the box, and lines whose bottom stays above the top edge are
				// skipped.
				double textHeight = appearance.Font.ChangeResource + (double)(lines.Count - 1) * (lineHeight + layout.LineSpacingAdjustment);
				double position = (layout.Height - textHeight) / 2.0;
				double step = lineHeight;
				for (int j = 0; j < lines.Count; j++)
				{
					if (j == 0)
					{
						step = appearance.Font.ChangeResource;
					}
					else
					{
						step = lineHeight;
					}

					if (unlimitedHeight)
					{
						if (double.IsNaN(firstBaseline))
						{
							firstBaseline = position + appearance.Font.ChangeResource;
						}

						list.Add(lines[j]);
						continue;
					}

					// Example with ChangeResource 10, FreeAddin 12, no adjustment, three lines and
					// Height 20: position starts at -7 and the first line is skipped. The second
					// line is kept with firstBaseline 3 + 10 = 13. The third would reach 27, past
					// the height, and ends the loop.
					if (position + lineHeight > appearance.Font.ChangeResource)
					{
						if (double.IsNaN(firstBaseline))
						{
							firstBaseline = position + appearance.Font.ChangeResource;
						}

						if (position + step > layout.Height)
						{
							j = lines.Count;
							continue;
						}

						list.Add(lines[j]);
					}

					position += step;
					if (j > 0)
					{
						lineHeight = appearance.Font.FreeAddin + layout.LineSpacingAdjustment;
					}
				}
			}

			if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
			{
				// Lines are taken from last to first and inserted at the front to keep their
				// order, while the space above the current baseline exceeds ChangeResource.
				// Example with Height 30, ChangeResource 10 and FreeAddin 12 on three lines: the
				// last two are kept, and the first line stops the walk with firstBaseline 6 + 12 =
				// 18.
				double position = layout.Height;
				for (int k = lines.Count - 1; k >= 0; k--)
				{
					if (unlimitedHeight)
					{
						if (k == 0)
						{
							firstBaseline = position;
						}

						list.Insert(0, lines[k]);
						position -= lineHeight;
						continue;
					}

					if (position - appearance.Font.ChangeResource > 0.0)
					{
						list.Insert(0, lines[k]);
						position -= lineHeight;
						if (k == 0)
						{
							firstBaseline = position + lineHeight;
						}
					}
					else
					{
						firstBaseline = position + lineHeight;
						k = -1;
						continue;
					}

					if (k > 0)
					{
						lineHeight = appearance.Font.FreeAddin + layout.LineSpacingAdjustment;
					}
				}
			}

			return new PdfTextLineCollection(list);
		}

		/// <summary>
		/// Returns 0 for a null string.
		/// </summary>
		internal static int BuildPage(string text, char character)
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
