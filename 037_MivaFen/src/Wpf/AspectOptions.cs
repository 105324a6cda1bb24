/*
 * Provides static text-layout helpers for drawing strings into a PDF. EditEmulator classifies the
 * script of a string. TestPartition picks a text rendering mode from a pen and a brush.
 * NavigateForm and ConnectOptions shift a point by an alignment offset before passing it on with a
 * rotation. SortBookmark breaks a string into width-fitted pieces, and ListBitmap keeps the lines
 * that fit a layout height while reporting a starting vertical position.
 */
using System;
using System.Text;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class AspectOptions
	{
		/// <summary>
		/// Returns 0 when every char is at most U+00FF and 1 when some char is above it. Hangul
		/// Jamo, compatibility Jamo or syllables return 2 at once, and hiragana or katakana return
		/// 4 at once. A CJK ideograph in U+3400–U+9FFF sets 3 but scanning goes on, so "漢字かな"
		/// returns 4. The num == 0 guard keeps a later non-Latin char from lowering 3 back to 1.
		/// </summary>
		internal static int EditEmulator(string text)
		{
			int num = 0;
			int i = 0;
			while (i < text.Length)
			{
				if (text[i] > '\u00ff')
				{
					if (num == 0)
					{
						num = 1;
					}
				}
				if ((text[i] >= '\u1100' && text[i] <= '\u11ff') || (text[i] >= '\u3130' && text[i] <= '\u318f') || (text[i] >= '\uac00' && text[i] <= '\ud7a3'))
				{
					num = 2;
					return num;
				}
				if (text[i] >= '\u3400' && text[i] <= '\u9fff')
				{
					num = 3;
				}
				if (text[i] >= '\u3040' && text[i] <= '\u30ff')
				{
					num = 4;
					return num;
				}
				i++;
			}
			return num;
		}
		
		internal static PdfTextRenderingMode TestPartition(PdfPen pen, PdfBrush brush)
		{
			// A side counts only if both the object and its Color are non-null. With neither side
			// present the result stays NoFillNoStrokeText.
			PdfTextRenderingMode result = PdfTextRenderingMode.NoFillNoStrokeText;
			if (pen != null && pen.Color != null && brush != null && brush.Color != null)
			{
				result = PdfTextRenderingMode.FillStrokeText;
			}
			else if (pen != null && pen.Color != null)
			{
				result = PdfTextRenderingMode.StrokeText;
			}
			else if (brush != null && brush.Color != null)
			{
				result = PdfTextRenderingMode.FillText;
			}
			return result;
		}

		/// <summary>
		/// Top takes the full font NavigateActivity as the vertical offset and Middle takes half of
		/// it. Center takes width/2 and Right takes the full width, so width 100 with Center gives
		/// an x offset of 50. An alignment matching none of these leaves its offset at 0. The last
		/// parameter is forwarded as the rotation.
		/// </summary>
		internal static void NavigateForm(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double width2, ref double height2, double height)
		{
			double num = 0.0;
			double num2 = 0.0;
			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				num2 = font.NavigateActivity;
			}
			if (verticalAlign == PdfStringVerticalAlign.Middle)
			{
				num2 = font.NavigateActivity / 2.0;
			}
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				num2 = 0.0;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Left)
			{
				num = 0.0;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Center)
			{
				num = width / 2.0;
			}
			if (horizontalAlign == PdfStringHorizontalAlign.Right)
			{
				num = width;
			}
			AspectOptions.ConnectOptions(ref width2, ref height2, num, num2, height);
		}

		/// <summary>
		/// Moves x left by offsetX and y up by offsetY, then hands both the original and the
		/// shifted point to EditorSettings.EditEmulator, whose outputs overwrite x and y.
		/// </summary>
		internal static void ConnectOptions(ref double x, ref double y, double offsetX, double offsetY, double rotation)
		{
			double value = x - offsetX;
			double value2 = y + offsetY;
			EditorSettings.EditEmulator(x, y, value, value2, rotation, out x, out y);
		}

		internal static List<string> SortBookmark(string text, PdfFont font, PdfStringLayoutOptions layout)
		{
			// Bold and italic are switched off while measuring and restored before returning, so
			// the caller's font ends up unchanged.
			bool bold = font.Bold;
			bool italic = font.Italic;
			font.Bold = false;
			font.Italic = false;
			List<string> list = new List<string>();
			int num = 0;
			StringBuilder stringBuilder = new StringBuilder(text);
			// One fixed substring is replaced by another before measuring. The pieces returned
			// come from this replaced text, not from the input.
			StringBuilder value = stringBuilder.Replace(CommanselneNoer.TestPartition(25062), CommanselneNoer.TestPartition(18305));
			string text2 = stringBuilder.ToString();
			while (true)
			{
				double width = layout.Width;
				// The extra 0.01 lets a piece whose width equals the layout width still fit. A
				// negative result is used by its absolute value. Zero ends the loop, so any text
				// that cannot be fitted is not returned.
				num = font.GetFittedTextLength(text2, width + 0.00999999977648258, layout);
				if (num == 0)
				{
					break;
				}
				if (num < 0)
				{
					num = -num;
				}
				string text3 = text2.Substring(0, num);
				list.Add(text3);
				if (num == text2.Length)
				{
					break;
				}
				text2 = text2.Substring(num);
			}
			font.Bold = bold;
			font.Italic = italic;
			return list;
		}

		/// <summary>
		/// When layout.Height is 0 or less, every line is kept. The out value is set from the first
		/// kept line and stays NaN when nothing assigns it; that happens for Middle or Bottom with
		/// no lines, or with any other alignment. With Top it is always NavigateActivity.
		/// </summary>
		internal static PdfTextLineCollection ListBitmap(PdfTextLineCollection textLines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double num)
		{
			num = double.NaN;
			double num2 = appearance.Font.PrintDeployment;
			bool flag = layout.Height <= 0.0;
			List<PdfTextLine> list = new List<PdfTextLine>();
			if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
			{
				num = appearance.Font.NavigateActivity;
				double num3 = 0.0;
				for (int i = 0; i < textLines.Count; i++)
				{
					if (flag)
					{
						list.Add(textLines[i]);
					}
					else if (num3 + num2 - layout.Height > 0.001)
					{
						i = textLines.Count;
					}
					else
					{
						list.Add(textLines[i]);
						num3 += num2;
						if (i > 0)
						{
							num2 = appearance.Font.PrintDeployment + layout.LineSpacingAdjustment;
						}
					}
				}
			}
			if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
			{
				// Total block height is computed first so the block can be centred. For example,
				// Height 100, NavigateActivity 10, PrintDeployment 12, adjustment 0 and 3 lines
				// give 34, a top offset of 33 and an out value of 43.
				double num4 = appearance.Font.NavigateActivity + (double)(textLines.Count - 1) * (num2 + layout.LineSpacingAdjustment);
				double num5 = (layout.Height - num4) / 2.0;
				double num6 = num2;
				for (int j = 0; j < textLines.Count; j++)
				{
					num6 = ((j == 0) ? appearance.Font.NavigateActivity : num2);
					if (flag)
					{
						if (double.IsNaN(num))
						{
							num = num5 + appearance.Font.NavigateActivity;
						}
						list.Add(textLines[j]);
					}
					else
					{
						// Lines whose position still falls above the top are skipped, but num5
						// keeps advancing, so later lines keep their place.
						if (num5 + num2 > appearance.Font.NavigateActivity)
						{
							if (double.IsNaN(num))
							{
								num = num5 + appearance.Font.NavigateActivity;
							}
							if (num5 + num6 <= layout.Height)
							{
								list.Add(textLines[j]);
							}
							else
							{
								j = textLines.Count;
							}
						}
						num5 += num6;
						if (j > 0)
						{
							num2 = appearance.Font.PrintDeployment + layout.LineSpacingAdjustment;
						}
					}
				}
			}
			if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
			{
				// Walks from the last line upward, starting at the full height. Inserting at index
				// 0 keeps the original order.
				double height = layout.Height;
				for (int k = textLines.Count - 1; k >= 0; k--)
				{
					if (flag)
					{
						// In the unlimited case the out value is the height left before the first
						// line's step. For example, Height 50, step 12 and 3 lines give 26.
						if (k == 0)
						{
							num = height;
						}
						list.Insert(0, textLines[k]);
						height -= num2;
					}
					else
					{
						// Stops once a line's ascent would reach 0 or below, and reports the
						// position of the line kept just below it.
						if (height - appearance.Font.NavigateActivity <= 0.0)
						{
							num = height + num2;
							k = -1;
						}
						else
						{
							list.Insert(0, textLines[k]);
							height -= num2;
							if (k == 0)
							{
								num = height + num2;
							}
						}
						if (k > 0)
						{
							num2 = appearance.Font.PrintDeployment + layout.LineSpacingAdjustment;
						}
					}
				}
			}
			return new PdfTextLineCollection(list);
		}
		
		/// <summary>
		/// Counts occurrences of value; a null string yields 0.
		/// </summary>
		internal static int SearchAspect(string character, char value)
		{
			int num = 0;
			if (character != null)
			{
				for (int i = 0; i < character.Length; i++)
				{
					if (character[i] == value)
					{
						num++;
					}
				}
			}
			return num;
		}
	}
}
