/*
 * Text layout helpers for drawing strings. They classify the script of a string, pick a
 * fill/stroke rendering mode from a pen and brush, shift a drawing position for alignment, break
 * text into lines that fit a width, and choose which lines fit a height. AlignPosition computes
 * offsets from the font's DisableDevice value and the text width, then hands them to
 * OffsetPosition. WrapText measures through the font with the layout options. GetVisibleLines
 * works from the font's NavigateLine and DisableDevice values plus the options' height and
 * LineSpacingAdjustment.
 */
using System;
using System.Text;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Services;

namespace MivaFen.Mono
{
    class TextHelper
    {
        internal static int GetTextScript(string text)
        {
            // An empty string, or one whose chars are all at most 255, returns 0. Hangul and kana
            // end the scan at once, while the CJK range sets 3 and keeps scanning. So U+6F22
            // followed by U+304B goes 1, then 3, then 4 and stops. Once a non-zero value is set,
            // later wide chars do not reset it to 1.
            int startIndex = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] > 255 && startIndex == 0)
                    startIndex = 1; // UTF-16

                if ((text[i] >= 0x1100 && text[i] <= 0x11FF) ||
                    (text[i] >= 0x3130 && text[i] <= 0x318f) ||
                    (text[i] >= 0xAC00 && text[i] <= 0xD7A3))
                {
                    // These ranges include the Hangul Jamo (U+1100–U+11FF), 
                    // Hangul Compatibility Jamo (U+3130–U+318F), 
                    // and Hangul Syllables (U+AC00–U+D7A3).
                    startIndex = 2; //korean
                    break;
                }

                if (text[i] >= 0x3400 && text[i] <= 0x9FFF)
                {
                    // Unicode range containing the most common CJK Unified Ideographs used in modern Chinese.
                    startIndex = 3;//Chinese
                }

                if (text[i] >= 0x3040 && text[i] <= 0x30FF)
                {
                    //  Hiragana : 3040–309F
                    //  Katakana : 30A0–30FF
                    startIndex = 4;
                    break;
                }
            }
            return startIndex;
        }

        internal static PdfTextRenderingMode GetRenderingMode(PdfPen pen, PdfBrush brush)
        {
            // Only a non-null Color counts, on the pen for stroking and on the brush for filling.
            // Both give FillThenStrokeText, and neither gives NoFillNoStrokeText.
            PdfTextRenderingMode renderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
            if ((pen != null && pen.Color != null) &&
                (brush != null && brush.Color != null))
            {
                renderingMode = PdfTextRenderingMode.FillThenStrokeText;
            }
            else if (pen != null && pen.Color != null)
            {
                renderingMode = PdfTextRenderingMode.StrokeText;
            }
            else if (brush != null && brush.Color != null)
            {
                renderingMode = PdfTextRenderingMode.FillText;
            }
            return renderingMode;
        }

        internal static void AlignPosition(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double angle)
        {
            // Top shifts by the full DisableDevice value, Middle by half and Bottom by none. Left,
            // Center and Right take 0, half or all of textWidth off x. Center with textWidth 80 at
            // x = 100 gives a shifted x of 60 before the call with angle. Unmatched enum values
            // leave the offset at 0.
            double left = 0, top = 0;
            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                top = font.DisableDevice;
            }
            if (verticalAlign == PdfStringVerticalAlign.Middle)
            {
                top = font.DisableDevice / 2.0;
            }
            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                top = 0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Left)
            {
                left = 0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Center)
            {
                left = textWidth / 2.0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Right)
            {
                left = textWidth;
            }

            OffsetPosition(ref x, ref y, left, top, angle);
        }

        internal static void OffsetPosition(ref double x, ref double y, double offsetX, double offsetY, double angle)
        {
            // x moves left by offsetX and y grows by offsetY. The original point, the shifted
            // point and angle go to VectorLoader.BatchBuildTeltanex, whose out values replace x
            // and y.
            double localX = x - offsetX;
            double localY = y + offsetY;
            VectorLoader.BatchBuildTeltanex(x, y, localX, localY, angle, out x, out y);
        }

        internal static List<string> WrapText(string text, PdfFont font, PdfStringLayoutOptions layoutOptions)
        {
            // Bold and Italic are switched off while measuring and set back at the end, so widths
            // come from the plain font and the caller's settings are kept.
            bool bold = font.Bold;
            bool italic = font.Italic;
            font.Bold = false;
            font.Italic = false;
            List<string> wrappedTextLines = new List<string>();
            int charFitted = 0;
            StringBuilder textBuilder = new StringBuilder(text);
            // Every occurrence of one string is replaced with another before any measuring.
            textBuilder.Replace(ClientSettings.CloneDirectory(25534), ClientSettings.CloneDirectory(18831));
            string remainingText = textBuilder.ToString();
            double maximumWidth;
            while (true)
            {
                maximumWidth = layoutOptions.Width;
                // The 0.01 slack lets text that fills the width exactly still fit. The result is
                // the char count of the next line, and a negative count is taken as its absolute
                // value.
                charFitted = font.GetFittedTextLength(remainingText, maximumWidth + 0.01f, layoutOptions);
                // Zero means nothing more fits, so the loop stops and any remaining text is left
                // out of the result.
                if (charFitted == 0)
                {
                    break;
                }
                if (charFitted < 0)
                {
                    charFitted = -charFitted; // neg
                }
                string txt = remainingText.Substring(0, charFitted);
                wrappedTextLines.Add(txt);
                // For example, "abcdef" fitting 4 then 2 chars yields "abcd" and "ef". The loop
                // ends once a line takes all remaining text.
                if (charFitted == remainingText.Length)
                {
                    break;
                }
                remainingText = remainingText.Substring(charFitted);
            }
            font.Bold = bold;
            font.Italic = italic;
            return wrappedTextLines;
        }

        internal static PdfTextLineCollection GetVisibleLines(PdfTextLineCollection lines, PdfStringAppearanceOptions appearanceOptions, PdfStringLayoutOptions layoutOptions, out double firstLineOffset)
        {
            // firstLineOffset stays NaN when VerticalAlign matches none of the three branches, and
            // the returned collection is then empty.
            firstLineOffset = Double.NaN;
            double lineHeight = appearanceOptions.Font.NavigateLine;
            // A Height of 0 or less means no limit, and every line is kept.
            bool infinityHeight = layoutOptions.Height <= 0;
            List<PdfTextLine> lineList = new List<PdfTextLine>();
            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                firstLineOffset = appearanceOptions.Font.DisableDevice;
                double totalHeight = 0;
                for (int n = 0; n < lines.Count; n++)
                {
                    if (infinityHeight == true)
                    {
                        lineList.Add((lines)[n]);
                    }
                    else
                    {
                        // A line is kept while the running height plus its own height stays within
                        // Height, with 0.001 slack. The first miss sets n to Count and ends the
                        // loop.
                        if (totalHeight + lineHeight - layoutOptions.Height <= 0.001)
                        {
                            lineList.Add((lines)[n]);
                            totalHeight += lineHeight;
                            // lineHeight gains LineSpacingAdjustment only after the second line is
                            // added, so the adjustment first counts in the check for the third
                            // line.
                            if (n > 0)
                            {
                                lineHeight = appearanceOptions.Font.NavigateLine + layoutOptions.LineSpacingAdjustment;
                            }
                        }
                        else
                        {
                            n = lines.Count;
                        }
                    }
                }
            }
            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // dHeight2 is the block height: DisableDevice for the first line plus spacing for
                // the rest. dTotalH starts at half the spare space, centring the block. Height
                // 100, DisableDevice 10, NavigateLine 12, no adjustment and 3 lines give 34, a
                // start of 33 and firstLineOffset 43.
                double dHeight2 = (appearanceOptions.Font.DisableDevice + ((lines.Count - 1) * (lineHeight + layoutOptions.LineSpacingAdjustment)));
                double dTotalH = ((layoutOptions.Height - dHeight2) / 2.0);
                double dLineH = lineHeight;
                for (int n = 0; n < lines.Count; n++)
                {
                    if (n == 0)
                        dLineH = appearanceOptions.Font.DisableDevice;
                    else
                        dLineH = lineHeight;

                    if (infinityHeight == true)
                    {
                        if (Double.IsNaN(firstLineOffset))
                        {
                            firstLineOffset = (dTotalH + appearanceOptions.Font.DisableDevice);
                        }

                        lineList.Add((lines)[n]);
                    }
                    else
                    {
                        // Lines whose running position does not yet clear DisableDevice are
                        // skipped but still advance dTotalH. The first line to pass this test
                        // fixes firstLineOffset.
                        if (dTotalH + lineHeight > appearanceOptions.Font.DisableDevice)
                        {
                            if (Double.IsNaN(firstLineOffset))
                            {
                                firstLineOffset = (dTotalH + appearanceOptions.Font.DisableDevice);
                            }
                            // A line whose bottom would pass Height ends the loop. In the example
                            // above, positions 43, 55 and 67 all fit.
                            if ((dTotalH + dLineH) > layoutOptions.Height)
                            {
                                n = lines.Count;
                                continue;
                            }
                            lineList.Add((lines)[n]);
                        }
                        dTotalH += dLineH;
                        if (n > 0)
                        {
                            lineHeight = appearanceOptions.Font.NavigateLine + layoutOptions.LineSpacingAdjustment;
                        }
                    }
                }
            }
            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Lines are placed from the bottom up, starting at Height, and inserted at the
                // front so the result keeps the original order.
                double localY = (layoutOptions.Height);
                for (int n = lines.Count - 1; n >= 0; n--)
                {
                    if (infinityHeight == true)
                    {
                        if (n == 0)
                        {
                            firstLineOffset = (localY);
                        }

                        lineList.Insert(0, (lines)[n]);
                        localY -= lineHeight;
                    }
                    else
                    {
                        // A line fits while its top stays above 0. Height 100, DisableDevice 10
                        // and a step of 12 keep 3 lines at 100, 88 and 76, with firstLineOffset
                        // 76.
                        if ((localY) - appearanceOptions.Font.DisableDevice > 0)
                        {
                            lineList.Insert(0, (lines)[n]);
                            localY -= lineHeight;
                            if (n == 0)
                            {
                                firstLineOffset = (localY + lineHeight);
                            }
                        }
                        else
                        {
                            firstLineOffset = (localY + lineHeight);
                            n = -1;
                            continue;
                        }
                        if (n > 0)
                        {
                            lineHeight = appearanceOptions.Font.NavigateLine + layoutOptions.LineSpacingAdjustment;
                        }
                    }
                }
            }
            return new PdfTextLineCollection(lineList);
        }

        internal static int CountChar(string text, char character)
        {
            int count = 0;
            // A null text counts as zero matches.
            if (text != null)
            {
                for (int j = 0; j < text.Length; j++)
                {
                    if (text[j] == character)
                        count++;
                }
            }
            return count;
        }
    }
}
