/*
 * Layout helpers for drawing strings: classifying the script of a string and choosing a text
 * rendering mode from a pen and brush. Other helpers shift a text origin by alignment and split
 * text into width-limited fragments. FitLines chooses which lines fit a box for top, middle or
 * bottom alignment and reports the first baseline. FitLines and AlignTextOrigin read the font's
 * AllocateReference and EnableMemory values for their offsets and line steps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class TextLayoutHelper
    {
        /// <summary>
        /// Returns 0 when every char is at most 255 and 1 when any char is above that. It returns 3
        /// when a char falls in 0x3400–0x9FFF. It returns 2 or 4, and stops scanning, at the first
        /// Hangul or kana char. A 3 is kept when later chars are only above 255. "漢か" gives 3 at
        /// the first char, then 4 at the second.
        /// </summary>
        internal static int DetectScript(string text)
        {
            var hasLowTable = 0;
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] > 255)
                {
                    // Only the first non-Latin-1 char sets 1, so an earlier 3 is not lowered back.
                    if (hasLowTable == 0)
                    {
                        hasLowTable = 1;
                    }
                }

                if ((text[i] >= 0x1100 && text[i] <= 0x11FF) || // Hangul Jamo
                   (text[i] >= 0x3130 && text[i] <= 0x318F) || // Hangul Compatibility Jamo
                   (text[i] >= 0xAC00 && text[i] <= 0xD7A3))   // Hangul Syllables
                {
                    hasLowTable = 2;
                    break;
                }

                if (text[i] >= 0x3400)
                {
                    if (text[i] <= 0x9fff)
                    {
                        hasLowTable = 3;
                    }
                }

                if (text[i] >= 0x3040 && text[i] <= 0x30FF)
                {
                    hasLowTable = 4;
                    break;
                }

                i++;
            }
            return hasLowTable;
        }

        /// <summary>
        /// Stroke requires a pen with a color and fill requires a brush with a color. Both give
        /// FillStrokeText; neither gives NoFillNoStrokeText.
        /// </summary>
        internal static PdfTextRenderingMode GetRenderingMode(PdfPen pen, PdfBrush brush)
        {
            PdfTextRenderingMode result = PdfTextRenderingMode.NoFillNoStrokeText;
            if ((pen != null) && (pen.Color != null) && (brush != null) && (brush.Color != null))
            {
                result = PdfTextRenderingMode.FillStrokeText;
            }
            else if ((pen != null) && (pen.Color != null))
            {
                result = PdfTextRenderingMode.StrokeText;
            }
            else if ((brush != null) && (brush.Color != null))
            {
                result = PdfTextRenderingMode.FillText;
            }

            return result;
        }

        /// <summary>
        /// Top shifts by AllocateReference, Middle by half of it, Bottom by 0. Left, Center and
        /// Right shift x by 0, half or all of textWidth. With width 100, Center and x = 200, the
        /// shifted x is 150 before OffsetAndRotate applies the rotation.
        /// </summary>
        internal static void AlignTextOrigin(double textWidth, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double rotation)
        {
            double offsetX = 0;
            double offsetY = 0;

            if (verticalAlign == PdfStringVerticalAlign.Top)
            {
                offsetY = font.AllocateReference;
            }

            if (verticalAlign == PdfStringVerticalAlign.Middle)
            {
                offsetY = font.AllocateReference / 2;
            }

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
            {
                offsetY = 0;
            }

            if (horizontalAlign == PdfStringHorizontalAlign.Left)
            {
                offsetX = 0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Center)
            {
                offsetX = textWidth / 2;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Right)
            {
                offsetX = textWidth;
            }

            OffsetAndRotate(ref x, ref y, offsetX, offsetY, rotation);
        }

        /// <summary>
        /// Moves the point left by offsetX and up the y axis by offsetY. The original point, the
        /// shifted point and the rotation are passed to DirectoryDictionary.GeneratePlugin, and its
        /// outputs replace x and y.
        /// </summary>
        internal static void OffsetAndRotate(ref double x, ref double y, double offsetX, double offsetY, double rotation)
        {
            var pX = x - offsetX;
            var pY = y + offsetY;
            DirectoryDictionary.GeneratePlugin(x, y, pX, pY, rotation, out x, out y);
        }

        /// <summary>
        /// Cuts the text from the front into pieces that each fit layout.Width. Bold and Italic are
        /// cleared on the font while measuring and restored before returning. For 25 chars where 10
        /// fit each time, the pieces are 10, 10 and 5 chars long.
        /// </summary>
        internal static List<string> SplitText(string text, PdfFont font, PdfStringLayoutOptions layout)
        {
            var boldTmp = font.Bold;
            var italicTmp = font.Italic;

            font.Bold = false;
            font.Italic = false;

            var textFragments = new List<string>();
            int fitLength = 0;
            double width;

            var builder = new StringBuilder(text);
            builder.Replace(FileCollection.DetachQueue(25676), FileCollection.DetachQueue(18973));
            var textToMeasure = builder.ToString();

            while (true)
            {
                width = layout.Width;
                // The extra 0.01 lets a run whose width equals the limit still count as fitting.
                fitLength = font.GetFittedTextLength(textToMeasure, width + 0.01f, layout);
                // When nothing fits, the loop ends and the remaining text is dropped from the
                // result.
                if (fitLength == 0)
                {
                    break;
                }
                // A negative length is used as its absolute value.
                if (fitLength < 0)
                {
                    fitLength = -fitLength;
                }

                var fragment = textToMeasure.Substring(0, fitLength);
                textFragments.Add(fragment);

                if (fitLength == textToMeasure.Length)
                {
                    break;
                }

                textToMeasure = textToMeasure.Substring(fitLength);
            }

            font.Bold = boldTmp;
            font.Italic = italicTmp;

            return textFragments;
        }

        /// <summary>
        /// Chooses the lines that fit the layout height for the vertical alignment and sets
        /// firstBaseline, which stays NaN for any other alignment. A height of zero or less keeps
        /// every line. The step h starts at EnableMemory and gains LineSpacingAdjustment only after
        /// the line at index 1, so the first two lines step by EnableMemory alone.
        /// </summary>
        internal static PdfTextLineCollection FitLines(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstBaseline)
        {
            firstBaseline = double.NaN;
            var h = appearance.Font.EnableMemory;
            var finiteHeight = layout.Height > 0;
            var newLines = new List<PdfTextLine>();
            if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                firstBaseline = appearance.Font.AllocateReference;

                double totalHeight = 0;
                for (int i = 0; i < lines.Count; i++)
                {
                    if (finiteHeight == false)
                    {
                        newLines.Add(lines[i]);
                        continue;
                    }

                    if ((totalHeight + h - layout.Height) > 0.001)
                    {
                        // Setting i to Count ends the loop after the first line that does not fit.
                        i = lines.Count;
                        continue;
                    }

                    newLines.Add(lines[i]);
                    totalHeight += h;
                    if (i > 0)
                    {
                        h = appearance.Font.EnableMemory + layout.LineSpacingAdjustment;
                    }
                    continue;
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // The block is centred: totalHeight starts at half the spare height, and goes
                // negative when the text is taller than the box. With AllocateReference 8,
                // EnableMemory 10, no adjustment, height 50 and 3 lines, textHeight is 28 and the
                // start is 11.
                var textHeight = appearance.Font.AllocateReference + (lines.Count - 1) * (h + layout.LineSpacingAdjustment);
                var totalHeight = (layout.Height - textHeight) / 2;
                var eLeading = h;
                for (int i = 0; i < lines.Count; i++)
                {
                    if (i == 0)
                    {
                        eLeading = appearance.Font.AllocateReference;
                    }
                    else
                    {
                        eLeading = h;
                    }

                    if (finiteHeight == false)
                    {
                        if (double.IsNaN(firstBaseline))
                        {
                            firstBaseline = totalHeight + appearance.Font.AllocateReference;
                        }

                        newLines.Add(lines[i]);
                        continue;
                    }

                    // Lines placed too high are skipped but still advance totalHeight, so a tall
                    // block loses lines at the top. The first line reaching this point sets
                    // firstBaseline; in the example above that is 11 + 8 = 19.
                    if ((totalHeight + h) > appearance.Font.AllocateReference)
                    {
                        if (double.IsNaN(firstBaseline))
                        {
                            firstBaseline = totalHeight + appearance.Font.AllocateReference;
                        }

                        // Lines whose step would pass the box bottom end the loop, dropping the
                        // lines below.
                        if ((totalHeight + eLeading) > layout.Height)
                        {
                            i = lines.Count;
                            continue;
                        }

                        newLines.Add(lines[i]);
                    }

                    totalHeight += eLeading;
                    if (i > 0)
                    {
                        h = appearance.Font.EnableMemory + layout.LineSpacingAdjustment;
                    }
                    continue;

                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Works upward from the box bottom, inserting each kept line at the front so the
                // original order is kept.
                double totalHeight = layout.Height;
                for (int i = lines.Count - 1; i >= 0; i--)
                {
                    if (finiteHeight == false)
                    {
                        if (i == 0)
                        {
                            firstBaseline = totalHeight;
                        }

                        newLines.Insert(0, lines[i]);
                        totalHeight -= h;
                        continue;
                    }

                    if ((totalHeight - appearance.Font.AllocateReference) > 0)
                    {
                        newLines.Insert(0, lines[i]);
                        totalHeight -= h;

                        if (i == 0)
                        {
                            firstBaseline = totalHeight + h;
                        }
                    }
                    else
                    {
                        // The baseline of the highest kept line is restored by adding back the
                        // last step.
                        firstBaseline = totalHeight + h;
                        // finish drawing
                        i = -1;
                        continue;
                    }

                    if (i > 0)
                    {
                        h = appearance.Font.EnableMemory + layout.LineSpacingAdjustment;
                    }
                    continue;
                }
            }

            return new PdfTextLineCollection(newLines);
        }

        /// <summary>
        /// Returns 0 for null or empty text.
        /// </summary>
        internal static int CountChar(string text, char value)
        {
            int result = 0;
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == value)
                    {
                        result += 1;
                    }
                }
            }
            return result;
        }
    }
}
