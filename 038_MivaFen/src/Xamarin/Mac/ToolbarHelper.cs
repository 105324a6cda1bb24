/*
 * Static helpers for placing text in PDF output, with no state shared between calls. They classify
 * which East Asian script a string contains, choose a rendering mode from a pen and brush, shift
 * an anchor point for an alignment, split a string into width-fitting pieces, and keep the lines
 * that fit a box height. IncreaseTreeNode hands its offsets on to UnregisterConfig. FreePane is
 * the only method that changes an argument: it clears the font's Bold and Italic while measuring.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{

    internal class ToolbarHelper
    {
        public ToolbarHelper()
        {
        }

        /// <summary>
        /// Scans characters in order and returns a class. It gives 0 if no char is above U+00FF, 1
        /// for other higher chars, and 3 for U+3400–U+9FFF. It gives 2 for Hangul and 4 for kana,
        /// and either of these ends the scan at once. So the first Hangul or kana char decides the
        /// result, while a 3 can still be replaced later: U+4E00 then U+304B gives 4, and U+4E00
        /// then U+AC00 gives 2. The text must not be null.
        /// </summary>
        internal static int FormatTemplate(string text)
        {
            int result = 0;

            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] > 0xFF)
                {
                    // This only promotes 0 to 1, so a later ordinary non-Latin-1 char never lowers
                    // a 3 that was found earlier.
                    if (result == 0) result = 1;    //covers all scripts above U+00FF
                }

                if ((text[i] >= 0x1100 && text[i] <= 0x11FF) || (text[i] >= 0x3130 && text[i] <= 0x318F) || (text[i] >= 0xAC00 && text[i] <= 0xD7A3))
                {
                    result = 2;
                    break;
                }

                if (text[i] >= 0x3400)
                {
                    if (text[i] <= 0x9FFF) result = 3;
                }

                if (text[i] >= 0x3040)
                {
                    if (text[i] <= 0x30FF)
                    {
                        result = 4;
                        break;
                    }
                }
            }

            return result;
        }

        internal static PdfTextRenderingMode AttachToolbar(PdfPen pen, PdfBrush brush)
        {
            // A pen or brush counts only when both it and its Color are non-null. Both counting
            // gives FillStrokeText, and only one gives StrokeText or FillText.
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
        /// Turns an alignment within a box of the given width into offsets, which UnregisterConfig
        /// then applies. Enum values not listed leave that offset at zero. For example, Center with
        /// width 100 and Top subtracts 50 from x and adds the font's OrderServer to y.
        /// </summary>
        internal static void IncreaseTreeNode(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double angle)
        {
            double offsetX = 0;
            double offsetY = 0;

            switch (verticalAlign)
            {
                case PdfStringVerticalAlign.Top:
                    {
                        offsetY = font.OrderServer;

                        break;
                    }
                case PdfStringVerticalAlign.Middle:
                    {
                        offsetY = font.OrderServer / 2.0;

                        break;
                    }
                case PdfStringVerticalAlign.Bottom:
                    {
                        offsetY = 0;

                        break;
                    }
            }

            switch (horizontalAlign)
            {
                case PdfStringHorizontalAlign.Left:
                    {
                        offsetX = 0;

                        break;
                    }
                case PdfStringHorizontalAlign.Center:
                    {
                        offsetX = width / 2.0;

                        break;
                    }
                case PdfStringHorizontalAlign.Right:
                    {
                        offsetX = width;

                        break;
                    }
            }

            UnregisterConfig(ref x, ref y, offsetX, offsetY, angle);
        }

        internal static void UnregisterConfig(ref double x, ref double y, double offsetX, double offsetY, double angle)
        {
            double windowViewX = x - offsetX;
            double windowViewY = y  + offsetY;

            // The arguments are read before the out parameters overwrite x and y, so the call
            // receives both the original point and the shifted point, together with the angle.
            WindowDictionary.FormatTemplate(x, y, windowViewX, windowViewY, angle, out x, out y);
        }

        /// <summary>
        /// Returns consecutive pieces of the text, each the longest prefix the font reports as
        /// fitting layout.Width, after the replacement below. Bold and Italic are restored once the
        /// loop ends.
        /// </summary>
        internal static List<string> FreePane(string text, PdfFont font, PdfStringLayoutOptions layout)
        {
            bool savedFontBold = font.Bold;
            bool savedFontItalic = font.Italic;

            font.Bold = false;
            font.Italic = false;

            List<string> result = new List<string>();
            int fittedLength = 0;

            StringBuilder replaceCharOrSoftHypen = new StringBuilder(text);

            StringBuilder resultingStringBuilder = replaceCharOrSoftHypen.Replace(MemoryContext.AttachToolbar(25676), MemoryContext.AttachToolbar(18973));

            string paragraph = resultingStringBuilder.ToString();
            while(true)
            {
                double freeWidth = layout.Width;

                // The extra 0.01 lets text whose width equals the limit, up to rounding, still
                // count as fitting.
                fittedLength = font.GetFittedTextLength(paragraph, freeWidth + 0.01f, layout);

                // A zero fit ends the loop, so any remainder that cannot place even one character
                // is dropped; if nothing fits at all, the list comes back empty.
                if (fittedLength == 0) break;

                if (fittedLength < 0) fittedLength = -fittedLength;

                string s = paragraph.Substring(0, fittedLength);
                result.Add(s);

                if (fittedLength == paragraph.Length) break;

                paragraph = paragraph.Substring(fittedLength);
            }


            font.Bold = savedFontBold;
            font.Italic = savedFontItalic;

            return result;
        }

        /// <summary>
        /// Keeps the lines that fit layout.Height under the chosen vertical alignment and reports
        /// firstLineOffset for the first kept line. A Height of zero or less keeps every line. An
        /// alignment not listed returns an empty collection and leaves firstLineOffset as NaN.
        /// </summary>
        internal static PdfTextLineCollection DeleteNetwork(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstLineOffset)
        {
            firstLineOffset = double.NaN;
            double lineSpace = appearance.Font.ResolveConnection;
            bool ignoreHeight = layout.Height <= 0;
            List<PdfTextLine> resultLines = new List<PdfTextLine>();

            switch (layout.VerticalAlign)
            {
                case PdfStringVerticalAlign.Top:
                    {
                        firstLineOffset = appearance.Font.OrderServer;

                        double fitHeight = 0;

                        for (int i = 0; i < lines.Count; i++)
                        {
                            if (ignoreHeight)
                            {
                                resultLines.Add(lines[i]);
                            }

                            else if ((fitHeight + lineSpace - layout.Height) > 0.001)
                            {
                                // Setting i to Count ends the loop, so once a line overflows by
                                // more than 0.001, no later line is tried.
                                i = lines.Count;
                            }


                            else
                            {
                                resultLines.Add(lines[i]);

                                fitHeight += lineSpace;

                                if (i > 0) lineSpace = appearance.Font.ResolveConnection + layout.LineSpacingAdjustment;
                            }
                        }
                        break;
                    }
                case PdfStringVerticalAlign.Middle:
                    {
                        double heightLines = appearance.Font.OrderServer + (lines.Count - 1) * (lineSpace + layout.LineSpacingAdjustment);
                        // Half of the leftover height becomes the starting offset, which is
                        // negative when the block is taller than the box.
                        double offsetY = (layout.Height - heightLines) / 2.0;
                        double roundLineSpace = lineSpace;

                        for (int i = 0; i < lines.Count; i++)
                        {
                            roundLineSpace = i == 0 ? appearance.Font.OrderServer : lineSpace;

                            if (ignoreHeight)
                            {
                                if (double.IsNaN(firstLineOffset))
                                {
                                    firstLineOffset = offsetY +appearance.Font.OrderServer;
                                }
                                resultLines.Add(lines[i]);
                            }

                            else
                            {
                                if ((offsetY + lineSpace) > appearance.Font.OrderServer)
                                {
                                    if (double.IsNaN(firstLineOffset))
                                    {
                                        firstLineOffset = offsetY + appearance.Font.OrderServer;
                                    }
                                    if ((offsetY + roundLineSpace) > layout.Height)
                                    {
                                        i = lines.Count;
                                    }

                                    else
                                    {
                                        resultLines.Add(lines[i]);
                                    }
                                }

                                offsetY += roundLineSpace;

                                if (i > 0) lineSpace = appearance.Font.ResolveConnection + layout.LineSpacingAdjustment;
                            }
                        }

                        break;
                    }
                case PdfStringVerticalAlign.Bottom:
                    {
                        double offsetY = layout.Height;

                        for (int i = lines.Count - 1; i >=0; i--)
                        {
                            if (ignoreHeight)
                            {
                                if (i == 0) firstLineOffset = offsetY;
                                resultLines.Insert(0, lines[i]);
                                offsetY -= lineSpace;
                            }

                            else
                            {
                                if (offsetY - appearance.Font.OrderServer > 0)
                                {
                                    resultLines.Insert(0, lines[i]);
                                    offsetY -= lineSpace;
                                    if (i == 0) firstLineOffset = offsetY + lineSpace;
                                }
                                else
                                {
                                    firstLineOffset = offsetY + lineSpace;
                                    i = -1;
                                    continue;
                                }

                                if (i > 0) lineSpace = appearance.Font.ResolveConnection + layout.LineSpacingAdjustment;
                            }
                        }
                        break;
                    }
            }

            return new PdfTextLineCollection(resultLines);
        }

        /// <summary>
        /// Counts the chars equal to value; null or empty text gives 0.
        /// </summary>
        internal static int ToggleBuilder(string text, char value)
        {
            int result = 0;

            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == value) result++;
                }
            }

            return result;
        }
    }
}
