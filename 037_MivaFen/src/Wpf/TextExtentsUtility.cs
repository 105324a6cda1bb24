/*
 * Provides text layout helpers: classifying a string's script by Unicode range, choosing a
 * rendering mode from pen and brush, shifting a start point for alignment, breaking text into
 * width-limited lines and trimming lines to a layout height. Measure produces the lines, and
 * AdjustLines decides which of them fit vertically, reporting a y value for the first kept line
 * through minY. GetBaselineShifts uses the same Font.ToggleAspect value that AdjustLines treats as
 * the first line's height, and hands the shifts to ShiftPosition, which gets its result from
 * PathManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Provides methods to calculate text extents.
    /// </summary>
    internal class TextExtentsUtility
    {
        /// <summary>
        /// Determines charset by Unicode range.
        /// </summary>
        /// <param name="unicodeText">Unicode text.</param>
        /// <returns>0 - regular latin, 1 - other non-latin, 2 - Korean, 3 - Chinese, 4 - Japanese.</returns>
        internal static int GetCharSet(string unicodeText)
        {
            // Every char is scanned. The result rises from 0 to 1 at the first char above 255, a
            // Hangul char returns 2 at once, an ideograph sets 3 while scanning continues, and
            // kana returns 4 at once. Example: U+6F22 then 'a' gives 3; U+6F22 then U+304B gives
            // 4. Empty text gives 0.
            int result = 0;

            for (int i = 0; i < unicodeText.Length; i++)
            {
                if (unicodeText[i] > 255)
                {
                    if (result == 0)
                    {
                        result = 1;
                    }
                }

                if ((unicodeText[i] >= 0x1100 && unicodeText[i] <= 0x11FF) /*Hangul Jamo*/ ||
                   (unicodeText[i] >= 0x3130 && unicodeText[i] <= 0x318F) /*Hangul Compatibility Jamo*/ || 
                   (unicodeText[i] >= 0xAC00 && unicodeText[i] <= 0xD7A3) /*Hangul Syllables*/
                  )
                {
                    result = 2;
                    break;
                }

                // There is no break here, so a later Hangul or kana char still overrides this
                // value, while a later Latin char leaves it at 3.
                if (unicodeText[i] >= 0x3400 /*CJK Ext A*/ && unicodeText[i] <= 0x9FFF /*CJK Unified Ideographs*/)
                {
                    result = 3;
                }

                if (unicodeText[i] >= 0x3040 && unicodeText[i] <= 0x30FF)
                {
                    result = 4;
                    break;
                }
            }

            return result;
        }

        internal static PdfTextRenderingMode GetTextRenderingMode(PdfPen pen, PdfBrush fillBrush)
        {
            // Pen and brush colors together select fill and stroke; a pen color alone selects
            // stroke; a brush color alone selects fill. A missing object or a null Color counts as
            // absent, and with neither the mode stays no fill and no stroke.
            PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
            if (pen != null && pen.Color != null && fillBrush != null && fillBrush.Color != null)
            {
                textRenderingMode = PdfTextRenderingMode.FillStrokeText;
            }
            else if (pen != null && pen.Color != null)
            {
                textRenderingMode = PdfTextRenderingMode.StrokeText;
            }
            else if (fillBrush != null && fillBrush.Color != null)
            {
                textRenderingMode = PdfTextRenderingMode.FillText;
            }               
            
            return textRenderingMode;
        }

        /// <summary>
        /// Moves the text position according to the horizontal and vertical alignment.
        /// </summary>
        /// <param name="width">Text width.</param>
        /// <param name="font">Font object.</param>
        /// <param name="halign">Horizontal align.</param>
        /// <param name="valign">Vertical align.</param>
        /// <param name="x">Horizontal text position.</param>
        /// <param name="y">Vertical text position.</param>
        /// <param name="angle">Rotation angle.</param>
        internal static void GetBaselineShifts(double width, PdfFont font, PdfStringHorizontalAlign halign, PdfStringVerticalAlign valign, ref double x, ref double y, double angle)
        {
            // Both shifts default to 0, so an unlisted alignment value leaves that axis unshifted
            // before rotation.
            double hShift = 0;

            double vShift = 0;

            if (valign == PdfStringVerticalAlign.Top)
            {
                vShift = font.ToggleAspect;
            }

            if (valign == PdfStringVerticalAlign.Middle)
            {
                vShift = font.ToggleAspect / 2;
            }

            if (valign == PdfStringVerticalAlign.Bottom)
            {
                vShift = 0;
            }

            if (halign == PdfStringHorizontalAlign.Left)
            {
                hShift = 0;
            }

            // Example: width 100 with Center and Top, and ToggleAspect 10, gives hShift 50 and
            // vShift 10, so ShiftPosition starts from (x-50, y+10).
            if (halign == PdfStringHorizontalAlign.Center)
            {
                hShift = width / 2;
            }

            if (halign == PdfStringHorizontalAlign.Right)
            {
                hShift = width;
            }

            ShiftPosition(ref x, ref y, hShift, vShift, angle);
        }

        /// <summary>
        /// Shifts the position and rotates it around the original position.
        /// </summary>
        /// <param name="x">Horizontal position.</param>
        /// <param name="y">Vertical position.</param>
        /// <param name="hShift">Horizontal shift.</param>
        /// <param name="vShift">Vertical shift.</param>
        /// <param name="angle">Rotation angle.</param>
        internal static void ShiftPosition(ref double x, ref double y, double hShift, double vShift, double angle)
        {
            // The shifted point moves left by hShift and adds vShift to y. It goes to
            // PathManager.ConnectTemplate together with the original point and the angle, and the
            // out values replace x and y.
            double shiftedX = x - hShift;
            double shiftedY = y + vShift;

            PathManager.ConnectTemplate(x, y, shiftedX, shiftedY, angle, out x, out y);
        }

        /// <summary>
        /// Splits text into lines that fit the layout width.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="font">Font.</param>
        /// <param name="layout">Layout options.</param>
        /// <returns>Text lines.</returns>
        internal static List<string> Measure(string text, PdfFont font, PdfStringLayoutOptions layout)
        {
            // Bold and Italic are cleared while fitting and restored at the end, so lines are
            // measured with those flags off.
            bool bold = font.Bold;
            bool italic = font.Italic;

            font.Bold = false;
            font.Italic = false;
            
            List<string> lines = new List<string>();

            int length = 0;

            System.Text.StringBuilder sb = new System.Text.StringBuilder(text);

            // One fixed substring is replaced throughout before splitting.
            sb.Replace(MemoryInfo.BatchBuildMethod(25062), MemoryInfo.BatchBuildMethod(18305));

            text = sb.ToString();

            while (true)
            {
                double allowedWidth = layout.Width;               

                // A result of 0 ends the loop and drops any remaining text; a negative result is
                // used by its absolute value.
                length = font.GetFittedTextLength(text, allowedWidth + 0.01f, layout);
                
                if (length == 0)
                {
                    break;
                }

                if (length < 0)
                {
                    length = -length;
                }
                
                // Example: 25 chars fitted as 10, 10 and 5 give three lines. The loop ends when
                // the fitted length equals what is left.
                string line = text.Substring(0, length);

                lines.Add(line);

                if (length == text.Length)
                {
                    break;
                }

                text = text.Substring(length);                
            }          
            
            font.Bold = bold;
            font.Italic = italic;
    
            return lines;
        }

        /// <summary>
        /// Chooses which measured lines fit within layout.Height for the vertical alignment.
        /// Font.HideDialog serves as the line height and Font.ToggleAspect as the first line's
        /// height. A Height of zero or less means no limit. An alignment other than Top, Middle or
        /// Bottom returns an empty collection with minY left NaN.
        /// </summary>
        internal static PdfTextLineCollection AdjustLines(PdfTextLineCollection lines, PdfStringAppearanceOptions properties, PdfStringLayoutOptions layout, out double minY)
        {
            minY = double.NaN;

            double physicalLineHeight = properties.Font.HideDialog;

            bool noLimit = layout.Height <= 0;

            List<PdfTextLine> correctedLines = new List<PdfTextLine>();

            if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                minY = properties.Font.ToggleAspect;

                double heightLeft = 0;

                for (int i = 0; i < lines.Count; i++)
                {
                    if (noLimit)
                    {
                        correctedLines.Add(lines[i]);
                    }
                    else
                    {
                        // Lines are added while the running height plus the next line stays within
                        // layout.Height, with 0.001 tolerance. Setting i to Count ends the loop.
                        // Example: Height 30 and HideDialog 12 fit two lines (24), while a third
                        // would need 36.
                        if ((heightLeft + physicalLineHeight - layout.Height) > 0.001)
                        {
                            i = lines.Count;
                        }
                        else
                        {
                            correctedLines.Add(lines[i]);
                            heightLeft += physicalLineHeight;                            

                            // Once a line after the first has been kept, later checks use
                            // HideDialog plus LineSpacingAdjustment.
                            if (i > 0)
                            {
                                physicalLineHeight = properties.Font.HideDialog + layout.LineSpacingAdjustment;
                            }                            
                        }
                    }  
                }
            }
            
            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // Total height with the first line counted as ToggleAspect; diff is half the spare
                // space, the offset of the first line. Example: Height 100, ToggleAspect 10,
                // HideDialog 12, no adjustment and 3 lines give reqHeight 34, diff 33 and minY 43.
                double reqHeight = properties.Font.ToggleAspect + (lines.Count - 1) * (physicalLineHeight + layout.LineSpacingAdjustment);

                double diff = (layout.Height - reqHeight) / 2;

                double hLine = physicalLineHeight;

                for (int i = 0; i < lines.Count; i++)
                {
                    hLine = i == 0 ? properties.Font.ToggleAspect : physicalLineHeight;

                    if (noLimit)
                    {
                        if (double.IsNaN(minY))
                        {
                            minY = diff + properties.Font.ToggleAspect;
                        }

                        correctedLines.Add(lines[i]);
                    }
                    else
                    {
                        // When the text is taller than the box, diff is negative, and a line is
                        // skipped while diff + physicalLineHeight does not exceed ToggleAspect.
                        // diff still advances by each line's height.
                        if (diff + physicalLineHeight > properties.Font.ToggleAspect)
                        {
                            if (double.IsNaN(minY))
                            {
                                minY = diff + properties.Font.ToggleAspect;
                            }

                            // Continuing the example, the lines end at 43, 55 and 67, all within
                            // 100, so all three are kept.
                            if (diff + hLine > layout.Height)
                            {
                                i = lines.Count;

                                continue;
                            }

                            correctedLines.Add(lines[i]);
                        }

                        diff += hLine;

                        if (i > 0)
                        {
                            physicalLineHeight = properties.Font.HideDialog + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Works upward from the last line, inserting at index 0 so kept lines stay in
                // their original order. reqHeight is the space remaining above.
                double reqHeight = layout.Height;

                for (int i = lines.Count - 1; i >= 0; i--)
                {
                    if (noLimit)
                    {
                        if (i == 0)
                        {
                            minY = reqHeight;
                        }

                        correctedLines.Insert(0, lines[i]);

                        reqHeight -= physicalLineHeight;
                    }
                    else
                    {
                        // Example: Height 30, ToggleAspect 10, HideDialog 12 and 3 lines. The last
                        // two lines are kept (30 and then 18 remaining); at 6 the first line
                        // fails, and minY becomes 18.
                        if ((reqHeight - properties.Font.ToggleAspect) > 0)
                        {
                            correctedLines.Insert(0, lines[i]);

                            reqHeight -= physicalLineHeight;

                            if (i == 0)
                            {
                                minY = reqHeight + physicalLineHeight;
                            }
                        }
                        else
                        {
                            minY = reqHeight + physicalLineHeight;

                            i = -1;

                            continue;
                        }

                        if (i > 0)
                        {
                            physicalLineHeight = properties.Font.HideDialog + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }          

            return new PdfTextLineCollection(correctedLines);
        }

        /// <summary>
        /// Null text counts as zero occurrences.
        /// </summary>
        internal static int CountChars(string text, char ch)
        {
            int result = 0;

            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == ch)
                    {
                        result++;
                    }
                }
            }

            return result;
        }
    }
}
