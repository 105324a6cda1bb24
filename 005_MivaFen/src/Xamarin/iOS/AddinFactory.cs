/*
 * Text helpers for drawing strings: classifying a string's script, choosing a text rendering mode
 * from a pen and a brush, moving a drawing origin for alignment and rotation, breaking text into
 * lines that fit a layout width, and keeping the lines that fit a layout height. UncheckTemplate
 * turns the alignment into offsets and hands them to AttachServer, which leaves the rotated move
 * to SymbolManager. EnableToolbar builds line strings from the font's fitted lengths, and
 * DisposeDialog filters already built lines by vertical alignment and reports a baseline offset.
 * BatchBuildAction counts how often one character occurs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class AddinFactory
    {
        /// <summary>
        /// Scans the characters and returns a script code: 0 when every char is at most 0xFF, 1
        /// when some char is above 0xFF, 2 for a char in the Hangul Jamo, Hangul Compatibility Jamo
        /// or Hangul Syllables ranges, 3 for a char in 0x3400–0x9FFF, and 4 for a char in the
        /// Hiragana and Katakana range 0x3040–0x30FF.
        /// </summary>
        internal static int PrintTeltanex(string text)
        {
            int count = 0;
            for (int i = 0; i < text.Length; i++)
            {
                // Sets 1 only while no other code has been set, so a later char above 0xFF cannot
                // lower an earlier 3 back to 1.
                if (text[i] > 0xFF && count == 0)
                {
                    count = 1;
                }
                // Operator precedence makes each && pair one range. A Hangul match ends the scan
                // at once, so any later char has no effect on the result.
                if (text[i] >= 0x1100 && text[i] <= 0x11FF 
                                              || text[i] >= 0x3130 && text[i] <= 0x318F 
                                              || text[i] >= 0xac00 && text[i] <= 0xd7A3)
                {
                    count = 2;
                    break;
                }
                if (text[i] >= 0x3400)
                {
                    if (text[i] <= 0x9FFF)
                    {
                        count = 3;
                    }
                }
                if (text[i] >= 0x3040)
                {
                    if (text[i] <= 0x30FF)
                    {
                        count = 4;
                        break;
                    }
                }
            }
            return count;
        }
       
        /// <summary>
        /// Chooses the mode from whichever of pen and brush is present with a non-null Color: both
        /// give fill-and-stroke, the pen alone gives stroke, the brush alone gives fill, and
        /// neither leaves the no-fill, no-stroke default.
        /// </summary>
        internal static PdfTextRenderingMode SplitClient(PdfPen pen, PdfBrush brush)
        {
            PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;

            if (pen != null && pen.Color != null && brush != null && brush.Color != null)
            {
                textRenderingMode = PdfTextRenderingMode.FillAndStrokeText;
            }
            else if (pen != null && pen.Color != null)
            {
                textRenderingMode = PdfTextRenderingMode.StrokeText;
            }
            else if (brush != null && brush.Color != null)
            {
                textRenderingMode = PdfTextRenderingMode.FillText;
            }

            return textRenderingMode;
        }
        
        /// <summary>
        /// Turns alignment into offsets from the anchor. The vertical offset is the font's
        /// DetachQueue for Top, half of it for Middle and 0 for Bottom, and the horizontal offset
        /// is 0, width/2 or width. For example, width 100 with Center subtracts 50 from x before
        /// rotation. Any enum value outside these cases keeps an offset of 0.
        /// </summary>
        internal static void UncheckTemplate(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, 
                                             PdfStringVerticalAlign verticalAlign, ref double x, ref double y, 
                                             double rotation)
        {
            double horizontalOffset = 0;
            double verticalOffset = 0;

            switch (verticalAlign)
            {
                case PdfStringVerticalAlign.Top:
                {
                    verticalOffset = font.DetachQueue;
                    break;
                }
                case PdfStringVerticalAlign.Middle:
                {
                    verticalOffset = font.DetachQueue / 2.0;
                    break;
                }
                case PdfStringVerticalAlign.Bottom:
                {
                    verticalOffset = 0;
                    break;
                }
            }

            switch (horizontalAlign)
            {
                case PdfStringHorizontalAlign.Left:
                {
                    horizontalOffset = 0;
                    break;
                }
                case PdfStringHorizontalAlign.Center:
                {
                    horizontalOffset = width / 2.0;
                    break;
                }
                case PdfStringHorizontalAlign.Right:
                {
                    horizontalOffset = width;
                    break;
                }
            }

            AttachServer(ref x, ref y, horizontalOffset, verticalOffset, rotation);
        }
        
        /// <summary>
        /// Subtracts offsetX from x and adds offsetY to y. SymbolManager.PrintTeltanex then works
        /// out the final point from the original point, the shifted point and the rotation, and
        /// writes it back into both ref parameters through its out arguments.
        /// </summary>
        internal static void AttachServer(ref double x, ref double y, double offsetX, double offsetY,
                                          double rotation)
        {
            double offsetXTemp = x - offsetX;
            double offsetYTemp = y + offsetY;
            
            SymbolManager.PrintTeltanex(x, y, offsetXTemp, offsetYTemp, rotation, out x, out y);
        }

        /// <summary>
        /// Splits the text into lines that fit layout.Width, using the font's fitted-length
        /// measure. Bold and Italic are cleared while measuring and restored before returning, so
        /// the caller's font keeps its flags.
        /// </summary>
        internal static List<string> EnableToolbar(string text, PdfFont font,
                                                             PdfStringLayoutOptions layout)
        {
            bool fontBold = font.Bold;
            bool fontItalic = font.Italic;
            
            font.Bold = false;
            font.Italic = false;
            
            List<string> lines = new List<string>();
            int lineLength = 0;
            
            StringBuilder sb = new StringBuilder(text);
            // The substitution runs once over the whole text, so it affects both the measured
            // widths and the returned line strings.
            sb.Replace(PaneToken.SplitClient(25676), PaneToken.SplitClient(18973));
            double lineWidth = layout.Width;
            string remainingText = sb.ToString();
            while (true)
            {
                // The extra 0.01 lets a run exactly as wide as the layout still fit despite
                // rounding. A result of 0 ends the loop, so nothing more is added once no
                // character fits. A negative result is used by its absolute value.
                lineLength = font.GetFittedTextLength(remainingText, lineWidth + 0.01f, layout);
                if (lineLength == 0) break;
                if (lineLength < 0)
                {
                    lineLength = -lineLength;
                }

                string textLine = remainingText.Substring(0, lineLength);
                lines.Add(textLine);
                // Stops when the fitted length covers all of the remaining text; otherwise the
                // rest is measured again from the cut. For example, fitted lengths 10 and then 5
                // on a 15-char text give two lines.
                if (lineLength == remainingText.Length) break;
                remainingText = remainingText.Substring(lineLength);
            }

            font.Bold = fontBold;
            font.Italic = fontItalic;
            return lines;
        }
        
        /// <summary>
        /// Keeps the lines that fit layout.Height under the chosen vertical alignment and sets
        /// baselineOffset; a height of 0 or less keeps every line. baselineOffset stays NaN when no
        /// branch sets it, for example for an alignment outside the three handled cases, or Middle
        /// with no lines.
        /// </summary>
        internal static PdfTextLineCollection DisposeDialog(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance,
                                                            PdfStringLayoutOptions layout, out double baselineOffset)
        {
            baselineOffset = Double.NaN;
            
            double splitLine = appearance.Font.SplitLine;
            bool callForAll = layout.Height <= 0;
            List<PdfTextLine> resultLines = new List<PdfTextLine>();
            if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                baselineOffset = appearance.Font.DetachQueue;

                double yOffset = 0;
                for (int i = 0; i < lines.Count; i++)
                {
                    if (callForAll == true)
                    {
                        resultLines.Add(lines[i]);
                    }
                    else
                    {
                        // A line is kept while the running height plus one line height stays
                        // within layout.Height, with a 0.001 tolerance. For example, SplitLine 12,
                        // height 30 and no adjustment keep the lines at offsets 0 and 12, and then
                        // 24+12>30 stops. Setting i to Count ends the loop.
                        if (yOffset + splitLine - layout.Height > 0.001)
                        {
                            i = lines.Count;
                            continue;
                        }

                        resultLines.Add(lines[i]);
                        yOffset += splitLine;
                    }

                    // This runs only after index 1 has been handled, so the first two lines step
                    // by the bare SplitLine and the adjusted spacing applies from the third line
                    // on.
                    if (i > 0)
                        splitLine = appearance.Font.SplitLine + layout.LineSpacingAdjustment;
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // The block height is the first line's DetachQueue plus one spacing for each
                // further line, and lineOffset centres the block. For example, height 100,
                // DetachQueue 10, SplitLine 12, no adjustment and 3 lines give a block of 34 and
                // lineOffset 33.
                double height = appearance.Font.DetachQueue + (lines.Count - 1) *
                    (splitLine + layout.LineSpacingAdjustment);
                double lineOffset = (layout.Height - height) / 2.0;
                double lineGap = splitLine;
                for (int i = 0; i < lines.Count; i++)
                {
                    lineGap = i == 0 ? appearance.Font.DetachQueue : splitLine;
                    if (callForAll)
                    {
                        if (double.IsNaN(baselineOffset))
                        {
                            baselineOffset = lineOffset + appearance.Font.DetachQueue;
                        }

                        resultLines.Add(lines[i]);
                    }
                    else
                    {
                        // When the block is taller than the box, lineOffset starts negative. Lines
                        // for which lineOffset + splitLine does not exceed DetachQueue are skipped
                        // but still advance the offset, and the first kept line sets
                        // baselineOffset.
                        if (lineOffset + splitLine > appearance.Font.DetachQueue)
                        {
                            if (double.IsNaN(baselineOffset))
                            {
                                baselineOffset = lineOffset + appearance.Font.DetachQueue;
                            }

                            // Stops at the first line whose advance would pass layout.Height.
                            if (lineOffset + lineGap > layout.Height)
                            {
                                i = lines.Count;
                                continue;
                            }
                            resultLines.Add(lines[i]);
                        }
                        lineOffset += lineGap;
                    
                        if (i > 0)
                            splitLine = appearance.Font.SplitLine + layout.LineSpacingAdjustment;
                    }
                }
            }
            
            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Walks from the last line upward and inserts each kept line at the front, so the
                // result keeps the original order.
                double yOffset = layout.Height;
                for (int i = lines.Count - 1; i >= 0 ; i--)
                {
                    if (callForAll)
                    {
                        if (i == 0)
                        {
                            // With no height limit, the first line's baseline is layout.Height
                            // less one splitLine for each later line.
                            baselineOffset = yOffset;
                        }
                        
                        resultLines.Insert(0, lines[i]);
                        yOffset -= splitLine;
                    }
                    else
                    {
                        // A line is kept while DetachQueue still fits above yOffset. At the first
                        // line that does not fit, baselineOffset is taken from the current yOffset
                        // plus splitLine, and setting i to -1 ends the loop.
                        if (yOffset - appearance.Font.DetachQueue > 0)
                        {
                            resultLines.Insert(0, lines[i]);
                            yOffset -= splitLine;
                            if (i == 0)
                            {
                                baselineOffset = yOffset + splitLine;
                            }
                        }
                        else
                        {
                            baselineOffset = yOffset + splitLine;
                            i = -1;
                            continue;
                        }

                        if (i > 0)
                            splitLine = appearance.Font.SplitLine + layout.LineSpacingAdjustment;
                    }
                }
            }
            
            return new PdfTextLineCollection(resultLines);
        }
        
        /// <summary>
        /// Counts occurrences of character in text; a null text gives 0.
        /// </summary>
        internal static int BatchBuildAction(string text, char character)
        {
            int result = 0;
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == character)
                        result++;
                }
            }
            
            return result;
        }
    }
}
