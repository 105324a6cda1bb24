/*
 * Layout helpers for drawing text strings. They classify the script of a string, choose a text
 * rendering mode from a pen and a brush, and shift a drawing point for alignment. They also split
 * text greedily into lines that fit a layout width, clip already built lines to a layout height
 * while reporting the first baseline, and count a character. The width-based UnregisterView
 * computes the alignment offsets and hands them to ExitDeployment, which shifts the point and
 * passes it with the rotation to ConfigList.DeleteLine. Every method is static and keeps no state
 * between calls.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Uwp
{
    internal class SelectionLoader
    {

        /// <summary>
        /// Returns 0 when no char is above U+00FF, empty text included. It returns 2 or 4 for
        /// whichever of Hangul (Jamo, compatibility Jamo, syllables) or Hiragana/Katakana is met
        /// first. Otherwise it returns 3 if a CJK ideograph in U+3400–U+9FFF occurs, and 1 if not.
        /// For example "abc漢か" becomes 3 at 漢 and returns 4 at か. A null text throws on
        /// text.Length.
        /// </summary>
        internal static int DeleteLine(string text)
        {
            int script = 0;
            int index = 0;
            while (index < text.Length)
            {
                // The script == 0 test means only the first char above U+00FF can set 1, so it
                // never lowers a 3 already found.
                if (text[index] > 'ÿ' && script == 0)
                {
                    script = 1;
                }
                if ((text[index] >= 'ᄀ' && text[index] <= 'ᇿ') || (text[index] >= '㄰' && text[index] <= '㆏') || (text[index] >= '가' && text[index] <= '힣'))
                {
                    script = 2;
                    break;
                }
                // Ideographs don't end the loop, so a later Hangul or kana char still overrides 3.
                if (text[index] >= '㐀' && text[index] <= '鿿')
                {
                    script = 3;
                }
                if (text[index] >= '぀' && text[index] <= 'ヿ')
                {
                    script = 4;
                    break;
                }
                index++;
            }
            return script;
        }

        /// <summary>
        /// Picks FillStrokeText when both pen and brush have a color, StrokeText for a colored pen
        /// alone, FillText for a colored brush alone, and NoFillNoStrokeText otherwise. A null pen,
        /// or a pen whose Color is null, counts as absent, and the same holds for the brush.
        /// </summary>
        internal static PdfTextRenderingMode CloneCondition(PdfPen pen, PdfBrush brush)
        {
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
        /// Forwards to the width-based overload, using text.UncheckOptions() as the text width.
        /// </summary>
        internal static void UnregisterView(MenuInfo text, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
        {
            UnregisterView(text.UncheckOptions(), font, horizontalAlign, verticalAlign, ref x, ref y, rotation);
        }

        /// <summary>
        /// Moves x, y from the alignment anchor to the text origin. The vertical offset is
        /// font.RegisterMenu for Top, half of it for Middle and 0 for Bottom. The horizontal offset
        /// is 0, half the width or the full width for Left, Center and Right. An align value
        /// outside these leaves that offset at 0.
        /// </summary>
        internal static void UnregisterView(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
        {
            double offsetX = 0.0;
            double offsetY = 0.0;
            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                offsetY = font.RegisterMenu;
            }
            if (verticalAlign == PdfStringVerticalAlign.Middle)
            {
                offsetY = font.RegisterMenu / 2.0;
            }
            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                offsetY = 0.0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Left)
            {
                offsetX = 0.0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Center)
            {
                offsetX = textWidth / 2.0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Right)
            {
                offsetX = textWidth;
            }
            ExitDeployment(ref x, ref y, offsetX, offsetY, rotation);
        }

        /// <summary>
        /// Subtracts offsetX from x and adds offsetY to y, then hands the original and shifted
        /// points with rotation to ConfigList.DeleteLine, which writes x and y back. Example: x=50,
        /// y=20, width 100 centered, RegisterMenu 12 with Middle gives offsets 50 and 6, so the
        /// shifted point is 0, 26.
        /// </summary>
        internal static void ExitDeployment(ref double x, ref double y, double offsetX, double offsetY, double rotation)
        {
            double shiftedX = x - offsetX;
            double shiftedY = y + offsetY;
            ConfigList.DeleteLine(x, y, shiftedX, shiftedY, rotation, out x, out y);
        }

        /// <summary>
        /// Cuts text into consecutive pieces, each the prefix of the remainder that
        /// font.GetFittedTextLength returns for layout.Width plus 0.01. The pieces keep their
        /// spaces and stay in order.
        /// </summary>
        internal static List<string> ExitBitmap(string text, PdfFont font, PdfStringLayoutOptions layout) {
            List<string> list = new List<string>();
            int length = 0;
            double width;
            StringBuilder stringBuilder = new StringBuilder(text);
            // Each tab is measured and returned as a single space.
            stringBuilder.Replace("\t", " ");
            string remaining = stringBuilder.ToString();
            while (true)
            {
                width = layout.Width;
                length = font.GetFittedTextLength(remaining, width + 0.01f, layout);
                // A count of 0 ends the loop, and any text still remaining is not returned.
                if (length == 0)
                {
                    break;
                }
                // A negative count is used by its magnitude.
                if (length < 0)
                {
                    length = -length;
                }
                string line = remaining.Substring(0, length);
                list.Add(line);
                // Stops once the fitted length takes the rest of the text, so text that fits in
                // one line gives a one-element list.
                if (length == remaining.Length)
                {
                    break;
                }
                remaining = remaining.Substring(length);
            }
            return list;
        }

        /// <summary>
        /// Keeps those of lines that fit layout.Height under layout.VerticalAlign, in their
        /// original order, and returns them in a new collection. firstBaseline is set to the first
        /// kept line's baseline measured from the top of the box; it stays NaN where no branch sets
        /// it, for example Middle or Bottom with no lines. A layout.Height of 0 or less means no
        /// limit.
        /// </summary>
        internal static PdfTextLineCollection CloneDirectory(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstBaseline)
        {
            firstBaseline = double.NaN;
            double lineHeight = appearance.Font.UnregisterTextFile;
            bool unlimitedHeight = layout.Height <= 0.0;
            List<PdfTextLine> list = new List<PdfTextLine>();
            switch (layout.VerticalAlign)
            {
                case PdfStringVerticalAlign.Top:
                    {
                        firstBaseline = appearance.Font.RegisterMenu;
                        double usedHeight = 0.0;
                        for (int k = 0; k < lines.Count; k++)
                        {
                            if (unlimitedHeight)
                            {
                                list.Add(lines[k]);
                                continue;
                            }
                            if (usedHeight + lineHeight - layout.Height > 0.001)
                            {
                                break;
                            }
                            list.Add(lines[k]);
                            usedHeight += lineHeight;
                            if (k > 0)
                            {
                                lineHeight = appearance.Font.UnregisterTextFile + layout.LineSpacingAdjustment;
                            }
                        }

                        break;
                    }
                case PdfStringVerticalAlign.Middle:
                    {
                        // Middle: the total is RegisterMenu for the first line plus the spaced
                        // height of every further line. y starts at half the spare space, which is
                        // negative when the text is taller than the box.
                        double textHeight = appearance.Font.RegisterMenu + (double)(lines.Count - 1) * (lineHeight + layout.LineSpacingAdjustment);
                        double y = (layout.Height - textHeight) / 2.0;
                        double step = lineHeight;
                        for (int l = 0; l < lines.Count; l++)
                        {
                            step = ((l == 0) ? appearance.Font.RegisterMenu : lineHeight);
                            if (unlimitedHeight)
                            {
                                if (double.IsNaN(firstBaseline))
                                {
                                    firstBaseline = y + appearance.Font.RegisterMenu;
                                }
                                list.Add(lines[l]);
                                continue;
                            }
                            if (y + lineHeight > appearance.Font.RegisterMenu)
                            {
                                if (double.IsNaN(firstBaseline))
                                {
                                    firstBaseline = y + appearance.Font.RegisterMenu;
                                }
                                if (y + step > layout.Height)
                                {
                                    break;
                                }
                                list.Add(lines[l]);
                            }
                            y += step;
                            if (l > 0)
                            {
                                lineHeight = appearance.Font.UnregisterTextFile + layout.LineSpacingAdjustment;
                            }
                        }

                        break;
                    }
                case PdfStringVerticalAlign.Bottom:
                    {
                        // Bottom: walks from the last line up, starting at y = layout.Height, and
                        // inserts at the front so kept lines stay in order.
                        double y = layout.Height;
                        for (int m = lines.Count - 1; m >= 0; m--)
                        {
                            // With no height limit every line is kept, and lineHeight stays the
                            // bare height because the update below is skipped.
                            if (unlimitedHeight)
                            {
                                if (m == 0)
                                {
                                    firstBaseline = y;
                                }
                                list.Insert(0, lines[m]);
                                y -= lineHeight;
                                continue;
                            }
                            if (y - appearance.Font.RegisterMenu > 0.0)
                            {
                                list.Insert(0, lines[m]);
                                y -= lineHeight;
                                if (m == 0)
                                {
                                    firstBaseline = y + lineHeight;
                                }
                            }
                            else
                            {
                                firstBaseline = y + lineHeight;
                                m = -1;
                            }
                            if (m > 0)
                            {
                                lineHeight = appearance.Font.UnregisterTextFile + layout.LineSpacingAdjustment;
                            }
                        }

                        break;
                    }
            }

            return new PdfTextLineCollection(list);
        }

        /// <summary>
        /// Counts occurrences of character in text, returning 0 for null or empty text.
        /// </summary>
        internal static int CheckServer(string text, char character)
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
