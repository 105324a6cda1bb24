/*
 * Text-layout helpers for drawing strings: classifying the script in a string, choosing a
 * rendering mode from a pen and brush, and shifting an anchor point for alignment, with rotation
 * handled by ProjectSite.CleanFunction. They also split text into pieces that each fit the layout
 * width and trim a set of lines to the layout height by vertical alignment while reporting the
 * first baseline. The methods share no state; CheckPath changes the font's Bold and Italic flags
 * only for the length of the call.
 */
using System;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.Collections.Generic;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class ToolbarType
    {
        /// <summary>
        /// Returns a script code for text. It is 0 when every character is at most 0xFF (also for
        /// an empty string) and 1 when some character is above that. It is 3 for a character in
        /// 0x3400-0x9FFF, and 2 or 4 as soon as a character falls in the Hangul ranges or in
        /// 0x3040-0x30FF, both of which end the scan. For U+6F22 followed by U+304B the result goes
        /// 1, 3, then 4.
        /// </summary>
        internal static int CleanFunction(string text)
        {
            int result = 0;

            int charIndex = 0;
            while (charIndex < text.Length)
            {
                if (text[charIndex] > 0xFF)
                {
                    // Only upgrades from 0, so a 3 from an earlier character is kept when a later
                    // character is merely above 0xFF.
                    if (result == 0)
                    {
                        result = 1;
                    }
                }
                if ((text[charIndex] >= 0x1100 && text[charIndex] <= 0x11FF) || (text[charIndex] >= 0x3130 && text[charIndex] <= 0x318F) || (text[charIndex] >= 0xAC00 && text[charIndex] <= 0xD7A3))
                {
                    // korean:

                    result = 2;
                    break;
                }
                if (text[charIndex] >= 0x3400 && text[charIndex] <= 0x9FFF)
                {
                    result = 3;
                }

                if (text[charIndex] >= 0x3040 && text[charIndex] <= 0x30FF)
                {
                    result = 4;
                    break;
                }

                charIndex++;
            }

            return result;
        }

        /// <summary>
        /// Chooses by which of pen and brush is present with a color: both give FillThenStrokeText,
        /// pen only StrokeText, brush only FillText, and neither NoFillNoStrokeText.
        /// </summary>
        internal static PdfTextRenderingMode GenerateActivity(PdfPen pen, PdfBrush brush)
        {
            PdfTextRenderingMode mode = PdfTextRenderingMode.NoFillNoStrokeText;

            if (pen != null && pen.Color != null && brush != null && brush.Color != null)
            {
                mode = PdfTextRenderingMode.FillThenStrokeText;
            }
            else if (pen != null && pen.Color != null)
            {
                mode = PdfTextRenderingMode.StrokeText;
            }
            else if (brush != null && brush.Color != null)
            {
                mode = PdfTextRenderingMode.FillText;
            }

            return mode;
        }

        /// <summary>
        /// Turns the alignment into offsets from the anchor: Top uses the font's PrintToolbar,
        /// Middle half of it, Bottom zero; Left zero, Center half the text width, Right the full
        /// width. For width 100, Center, Top and PrintToolbar 10, an anchor at (200, 300) gives the
        /// shifted point (150, 310) before rotation.
        /// </summary>
        internal static void HideConnection(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotationAngle)
        {
            double layoutWidthOffset = 0;
            double layoutHeightOffset = 0;

            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                layoutHeightOffset = font.PrintToolbar;
            }

            if (verticalAlign == PdfStringVerticalAlign.Middle)
            {
                layoutHeightOffset = font.PrintToolbar / 2;
            }

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                layoutHeightOffset = 0;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Left)
            {
                layoutWidthOffset = 0;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Center)
            {
                layoutWidthOffset = textWidth / 2;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Right)
            {
                layoutWidthOffset = textWidth;
            }

            CloseView(ref x, ref y, layoutWidthOffset, layoutHeightOffset, rotationAngle);
        }

        /// <summary>
        /// The shifted point is x minus the width offset and y plus the height offset.
        /// ProjectSite.CleanFunction receives both the original anchor and the shifted point with
        /// the angle, and its outputs overwrite x and y.
        /// </summary>
        internal static void CloseView(ref double x, ref double y, double widthOffset, double heightOffset, double rotationAngle)
        {
            double xOffset = x - widthOffset;
            double yOffset = y + heightOffset;

            ProjectSite.CleanFunction(x, y, xOffset, yOffset, rotationAngle, out x, out y);
        }

        /// <summary>
        /// Cuts the text into consecutive pieces that each fit layout.Width and returns them in
        /// order; the list is empty when the first measurement fits nothing. Bold and Italic are
        /// cleared on the font object itself during measurement and put back before returning.
        /// </summary>
        internal static List<string> CheckPath(string inputText, PdfFont font, PdfStringLayoutOptions layout)
        {
            // do not allow Bold and Italic for fitted texts:

            bool isFontBold = font.Bold;
            bool isFontItalic = font.Italic;
            font.Bold = false;
            font.Italic = false;

            List<string> substrings = new List<string>();
            int charsFit = 0;

            StringBuilder builder = new StringBuilder(inputText);

            // One substring is replaced by another throughout before measuring, so the pieces are
            // cut from the replaced text.
            builder.Replace(ImageEditor.HideConnection(26514), ImageEditor.HideConnection(18305));

            string text = builder.ToString();

            while (true)
            {
                double width = layout.Width;

                // the width is slightly increased to avoid precision issues:

                charsFit = font.GetFittedTextLength(text, width + 0.01f, layout);

                if (charsFit == 0)
                    break;

                // A negative count is used by its magnitude, so a piece of that many characters is
                // still taken.
                if (charsFit < 0)
                {
                    charsFit = -charsFit;
                }

                string substring = text.Substring(0, charsFit);
                substrings.Add(substring);

                // Stops once the remaining text fits entirely; otherwise the rest is measured
                // again on the next pass.
                if (charsFit == text.Length)
                    break;

                text = text.Substring(charsFit);
            }

            font.Bold = isFontBold;
            font.Italic = isFontItalic;

            return substrings;
        }

        /// <summary>
        /// Keeps the lines that fit layout.Height for the chosen vertical alignment and outputs the
        /// first kept line's baseline offset. A height of zero or less disables trimming.
        /// baselineOffset stays NaN when the alignment matches none of the three cases, and for
        /// Middle or Bottom when no line sets it. The line pitch starts as DisposeAddin and gains
        /// LineSpacingAdjustment after a line with index above zero has been processed.
        /// </summary>
        internal static PdfTextLineCollection GeneratePane(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double baselineOffset)
        {
            baselineOffset = Double.NaN;

            double descriptorHeight = appearance.Font.DisposeAddin;

            bool ignoreLayoutHeight = layout.Height <= 0;

            List<PdfTextLine> filteredLines = new List<PdfTextLine>();

            // top aligned:

            if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                baselineOffset = appearance.Font.PrintToolbar;

                double lineOffset = 0;

                for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
                {
                    if (ignoreLayoutHeight)
                    {
                        filteredLines.Add(lines[lineIndex]);
                    }
                    else if (lineOffset + descriptorHeight - layout.Height > 0.001)
                    {
                        // there is no room for the new line:

                        lineIndex = lines.Count;
                    }
                    else
                    {
                        filteredLines.Add(lines[lineIndex]);

                        lineOffset += descriptorHeight;

                        if (lineIndex > 0)
                        {
                            descriptorHeight = appearance.Font.DisposeAddin + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // Total height is PrintToolbar for the first line plus one spaced pitch for each
                // further line. Half of what remains of layout.Height becomes the start offset,
                // which is negative when the text is taller.
                double textHeight = appearance.Font.PrintToolbar + (lines.Count - 1) * (descriptorHeight + layout.LineSpacingAdjustment);

                double newOffset = (layout.Height - textHeight) / 2;

                double refHeight = descriptorHeight;

                for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
                {
                    refHeight = lineIndex == 0 ? appearance.Font.PrintToolbar : descriptorHeight;

                    if (ignoreLayoutHeight)
                    {
                        if (double.IsNaN(baselineOffset))
                        {
                            baselineOffset = newOffset + appearance.Font.PrintToolbar;
                        }

                        filteredLines.Add(lines[lineIndex]);
                    }
                    else
                    {
                        if (newOffset + descriptorHeight > appearance.Font.PrintToolbar)
                        {
                            if (double.IsNaN(baselineOffset))
                            {
                                baselineOffset = newOffset + appearance.Font.PrintToolbar;
                            }

                            if (newOffset + refHeight > layout.Height)
                            {
                                // we do not fit
                                lineIndex = lines.Count;
                                continue;
                            }
                            else
                            {
                                filteredLines.Add(lines[lineIndex]);
                            }
                        }

                        newOffset += refHeight;

                        if (lineIndex > 0)
                        {
                            descriptorHeight = appearance.Font.DisposeAddin + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // bottom aligned:

                double lineOffset = layout.Height;

                for (int lineIndex = lines.Count - 1; lineIndex >= 0; lineIndex--)
                {
                    if (ignoreLayoutHeight)
                    {
                        if (lineIndex == 0)
                        {
                            baselineOffset = lineOffset;
                        }

                        filteredLines.Insert(0, lines[lineIndex]);

                        lineOffset -= descriptorHeight;
                    }
                    else
                    {
                        if (lineOffset - appearance.Font.PrintToolbar > 0)
                        {
                            filteredLines.Insert(0, lines[lineIndex]);

                            lineOffset -= descriptorHeight;

                            if (lineIndex == 0)
                            {
                                baselineOffset = lineOffset + descriptorHeight;
                            }
                        }
                        else
                        {
                            baselineOffset = lineOffset + descriptorHeight;

                            lineIndex = -1;
                            continue;
                        }

                        if (lineIndex > 0)
                        {
                            descriptorHeight = appearance.Font.DisposeAddin + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }

            return new PdfTextLineCollection(filteredLines);
        }
        /// <summary>
        /// Counts occurrences of character in text; null or empty text gives 0.
        /// </summary>
        internal static int RemoveFunction(string text, char character)
        {
            int charCount = 0;

            if (text != null)
            {
                for (int charIndex = 0; charIndex < text.Length; charIndex++)
                {
                    if (text[charIndex] == character)
                    {
                        charCount++;
                    }
                }
            }

            return charCount;
        }
    }
}
