/*
 * Text layout helpers: script detection, choosing a text rendering mode from a pen and brush,
 * shifting an anchor point for alignment, wrapping text into width-fitted lines, and clipping
 * those lines to a box height by vertical alignment. For alignment, ClearPlugin computes the
 * offsets and OpenPackage hands the shifted point, with the rotation, to SelectionQueue.SortPane.
 * Wrapping and clipping both take their measurements from the PdfFont.
 */
using System.Collections.Generic;
using System.Text;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
    internal class PluginLayout
    {
        /// <summary>
        /// Returns 0 when every char is at most 255, 1 for other wide text, 3 for CJK ideographs, 2
        /// for Hangul and 4 for the 0x3040-0x30FF range. Hangul and that range stop the scan. A
        /// later ideograph can overwrite 1 with 3, but a later wide non-CJK char never turns 3 back
        /// into 1. A null text throws.
        /// </summary>
        internal static int SortPane(string text)
        {
            int detectedType = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] > 255)
                {
                    if (detectedType == 0)
                    {
                        detectedType = 1;
                    }
                }

                if ((text[i] >= 0x1100 && text[i] <= 0x11FF) //Hangul Jamo
                    || (text[i] >= 0x3130 && text[i] <= 0x318F) //Hangul Compatibility Jamo
                    || (text[i] >= 0xAC00 && text[i] <= 0xD7A3)) //Hangul Syllables
                {
                    detectedType = 2;
                    break;
                }

                if ((text[i] >= 0x3400 && text[i] <= 0x9FFF)) //CJK ideographs
                {
                    detectedType = 3;
                }

                if (text[i] >= 0x3040)
                {
                    if (text[i] <= 0x30FF) //Japanese
                    {
                        detectedType = 4;
                        break;
                    }
                }
            }

            return detectedType;
        }

        internal static PdfTextRenderingMode EditComponent(PdfPen pen, PdfBrush brush)
        {
            // A pen or brush with a null Color counts as absent.
            PdfTextRenderingMode trMode = PdfTextRenderingMode.NoFillNoStrokeText;
            if (pen != null && pen.Color != null)
            {
                if (brush != null && brush.Color != null)
                {
                    trMode = PdfTextRenderingMode.FillThenStrokeText;
                }
                else
                {
                    trMode = PdfTextRenderingMode.StrokeText;
                }
            }
            else
            {
                if (brush != null && brush.Color != null)
                {
                    trMode = PdfTextRenderingMode.FillText;
                }
            }

            return trMode;
        }

        internal static void ClearPlugin(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
        {
            double deltaX = 0;
            double deltaY = 0;

            // The vertical offset is the font's DisconnectDomain (all of it for Top, half for
            // Middle), and the horizontal offset is the text width (half for Center, all for
            // Right). Any other alignment leaves its offset at 0.
            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                deltaY = font.DisconnectDomain;
            }

            if (verticalAlign == PdfStringVerticalAlign.Middle)
            {
                deltaY = font.DisconnectDomain / 2;
            }

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                deltaY = 0;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Left)
            {
                deltaX = 0;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Center)
            {
                deltaX = textWidth / 2;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Right)
            {
                deltaX = textWidth;
            }

            PluginLayout.OpenPackage(ref x, ref y, deltaX, deltaY, rotation);
        }

        internal static void OpenPackage(ref double x, ref double y, double deltaX, double deltaY, double rotation)
        {
            // x moves left by deltaX and y grows by deltaY; for example, Center with width 100 at
            // x 200 gives newX 150. Both points go to SelectionQueue.SortPane with the rotation,
            // which writes the result back into x and y.
            double newX = x - deltaX;
            double newY = y + deltaY;

            SelectionQueue.SortPane(x, y, newX, newY, rotation, out x, out y);
        }

        internal static List<string> FormatActivity(string text, PdfFont font, PdfStringLayoutOptions layout)
        {
            bool originalBold = font.Bold;
            bool originalItalic = font.Italic;
            // Bold and Italic are switched off while measuring and restored before returning.
            font.Bold = false;
            font.Italic = false;

            List<string> lines = new List<string>();

            int lineLength = 0;

            StringBuilder sb = new StringBuilder(text);
            // One EmulatorEventArgs string is replaced by another before wrapping.
            sb.Replace(EmulatorEventArgs.EditComponent(25534), EmulatorEventArgs.EditComponent(18831));
            double width = layout.Width;
            var line = sb.ToString();
            while (true)
            {
                width = layout.Width;
                // The 0.01 slack lets text measuring a hair over the width still fit. A zero count
                // ends wrapping and drops the rest of the text, and a negative count is used by
                // its magnitude.
                lineLength = font.GetFittedTextLength(line, width + 0.01f, layout);
                if (lineLength == 0)
                {
                    break;
                }

                if (lineLength < 0)
                {
                    lineLength = -lineLength;
                }

                // Each fitted prefix becomes a line and the loop continues on the remainder; 30
                // chars with counts 12 then 18 give two lines.
                string string1 = line.Substring(0, lineLength);

                lines.Add(string1);

                if (lineLength == line.Length)
                {
                    break;
                }
                else
                {
                    line = line.Substring(lineLength);
                }

            }

            font.Bold = originalBold;
            font.Italic = originalItalic;

            return lines;
        }

        internal static PdfTextLineCollection SearchTemplate(PdfTextLineCollection inputLines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstLineOffset)
        {
            // firstLineOffset starts as NaN: Top always sets it, while Middle and Bottom set it
            // only once they reach a line. Any other alignment returns an empty collection. A
            // Height of 0 or less removes the height limit.
            firstLineOffset = double.NaN;
            double lineSpacing = appearance.Font.OpenXmlFile;
            bool noHeightLimit = layout.Height <= 0;
            List<PdfTextLine> lines = new List<PdfTextLine>(); ;

            if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                firstLineOffset = appearance.Font.DisconnectDomain;

                double offsetY = 0;
                for (int i = 0; i < inputLines.Count; i++)
                {
                    if (noHeightLimit)
                    {
                        lines.Add(inputLines[i]);
                    }
                    else
                    {
                        // Stops at the first line that would pass the height by more than 0.001;
                        // Height 30 with spacing 12 keeps two lines, since the third needs 36. The
                        // adjustment is added to lineSpacing only after the second line is placed.
                        if (offsetY + lineSpacing - layout.Height > 0.001)
                        {
                            i = inputLines.Count;
                            continue;
                        }
                        lines.Add(inputLines[i]);
                        offsetY += lineSpacing;
                    }

                    if (i > 0)
                    {
                        lineSpacing = appearance.Font.OpenXmlFile + layout.LineSpacingAdjustment;
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {

                // Centres the block. The total height is the first line's DisconnectDomain plus
                // the remaining spacings, and the start offset is half the leftover, which is
                // negative when the text is taller than the box.
                double totalTextHeight = appearance.Font.DisconnectDomain + (inputLines.Count - 1) * (lineSpacing + layout.LineSpacingAdjustment);
                double offsetY = (layout.Height - totalTextHeight) / 2;

                double deltaHeight = lineSpacing;
                for (int i = 0; i < inputLines.Count; i++)
                {
                    deltaHeight = (i == 0 ? appearance.Font.DisconnectDomain : lineSpacing);
                    if (noHeightLimit)
                    {
                        if (double.IsNaN(firstLineOffset))
                        {
                            firstLineOffset = offsetY + appearance.Font.DisconnectDomain;
                        }
                        lines.Add(inputLines[i]);
                    }
                    else
                    {
                        // Lines that would start above the box are skipped while offsetY still
                        // advances, and the loop ends at the first line reaching past Height.
                        // Height 40, DisconnectDomain 10, spacing 12 and two lines start at 9,
                        // keep both lines and give firstLineOffset 19.
                        if (offsetY + lineSpacing > appearance.Font.DisconnectDomain)
                        {
                            if (double.IsNaN(firstLineOffset))
                            {
                                firstLineOffset = offsetY + appearance.Font.DisconnectDomain;
                            }

                            if (offsetY + deltaHeight > layout.Height)
                            {
                                i = inputLines.Count;
                                continue;
                            }
                            lines.Add(inputLines[i]);
                        }

                        offsetY += deltaHeight;
                    }
                    if (i > 0)
                    {
                        lineSpacing = appearance.Font.OpenXmlFile + layout.LineSpacingAdjustment;
                    }
                }

            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Fills from the last line upward, inserting at the front, and a line fits while
                // offsetY minus DisconnectDomain stays positive. Height 30, DisconnectDomain 10,
                // spacing 12 and three lines keep the last two and set firstLineOffset to 18.
                double offsetY = layout.Height;
                for (int i = inputLines.Count - 1; i >= 0; i--)
                {
                    // Without a height limit the spacing stays at OpenXmlFile for every line.
                    if (noHeightLimit)
                    {
                        if (i == 0)
                        {
                            firstLineOffset = offsetY;
                        }

                        lines.Insert(0, inputLines[i]);
                        offsetY -= lineSpacing;
                    }
                    else
                    {
                        double newOffsetY = offsetY - appearance.Font.DisconnectDomain;
                        if (newOffsetY > 0)
                        {
                            lines.Insert(0, inputLines[i]);
                            offsetY -= lineSpacing;
                            if (i == 0)
                            {
                                firstLineOffset = offsetY + lineSpacing;
                            }
                        }
                        else
                        {
                            firstLineOffset = offsetY + lineSpacing;
                            i = -1;
                            continue;
                        }

                        if (i > 0)
                        {
                            lineSpacing = appearance.Font.OpenXmlFile + layout.LineSpacingAdjustment;
                        }
                    }
                }

            }

            return new PdfTextLineCollection(lines);
        }

        internal static int ClearBitmap(string text, char character)
        {
            // Counts occurrences of character; null text gives 0.
            int res = 0;

            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == character)
                    {
                        res++;
                    }
                }

            }

            return res;
        }
    }
}
