/*
 * Static text-layout helpers for drawing strings on PDF pages. InsertMethod classifies a string's
 * script into codes 0–4, and ConnectActivity picks a text rendering mode from whichever of pen and
 * brush has a colour. SelectSolution wraps a string into lines with the font's fitted-length
 * measurement, and DisconnectMemory chooses which of those lines fit the layout height for the
 * vertical alignment, reporting where the first line starts. RegisterClient and OrderDockingPane
 * turn alignment into offsets and hand the shifted position to PluginFactory.InsertMethod.
 * GenerateToolbar counts the occurrences of one character.
 */
using System;
using System.Text;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class NetworkOptions
    {
        #region Methods
        /// <summary>
        /// Returns 0 when every character is at or below 255, and 1 when some are higher but none
        /// fall in a known range. It returns 2 at once for Hangul (Jamo, Compatibility Jamo or
        /// Syllables), 3 for CJK ideographs in 0x3400–0x9FFF, and 4 at once for Hiragana or
        /// Katakana. "A漢" gives 3, while "漢か" returns 4 at the second character; an empty string
        /// gives 0.
        /// </summary>
        internal static int InsertMethod(string stringToDraw)
        {
            int result = 0;             // Latin text.
            for (int index = 0; index < stringToDraw.Length; index++)
            {
                if (stringToDraw[index] > byte.MaxValue)
                    if (result == 0)
                        result = 1;  // Non-latin and non-asian text. Do not know what charset is.

                if (((stringToDraw[index] >= 0x1100) && (stringToDraw[index] <= 0x11FF)) ||
                    ((stringToDraw[index] >= 0x3130) && (stringToDraw[index] <= 0x318F)) ||
                    ((stringToDraw[index] >= 0xAC00) && (stringToDraw[index] <= 0xD7A3)))
                    return 2; // KNown

                // A CJK match only sets the result and the scan goes on, so a later Hangul or kana
                // character still overrides it; code 1 cannot replace 3 because it is set only
                // while the result is 0.
                if (stringToDraw[index] >= 0x3400)
                    if (stringToDraw[index] <= 0x9FFF)
                        result = 3;  // Known

                if (stringToDraw[index] >= 0x3040)
                    if (stringToDraw[index] <= 0x30FF)
                    {
                        return 4; // Known                                
                    }
            }

            return result;
        }

        internal static PdfTextRenderingMode ConnectActivity(PdfPen pen, PdfBrush brush)
        {
            var textRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
            // A pen or brush with a null Color counts as absent; with neither present, the text is
            // neither filled nor stroked.
            if (pen != null && pen.Color != null && brush != null && brush.Color != null)
                textRenderingMode = PdfTextRenderingMode.FillStrokeText;
            else if (pen != null && pen.Color != null)
                textRenderingMode = PdfTextRenderingMode.StrokeText;
            else if (brush != null && brush.Color != null)
                textRenderingMode = PdfTextRenderingMode.FillText;
            return textRenderingMode;
        }

        internal static void RegisterClient(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double originalX, ref double originalY, double currentY)
        {
            double xTranslation = 0;
            double yTranslation = 0;
            // Alignment values other than those listed leave the offsets at zero. Example: width
            // 100, Center and Middle with ConnectMemory 12 give offsets 50 and 6.
            if (verticalAlign == PdfStringVerticalAlign.Top)
                yTranslation = font.ConnectMemory;
            if (verticalAlign == PdfStringVerticalAlign.Middle)
                yTranslation = font.ConnectMemory / 2;
            if (verticalAlign == PdfStringVerticalAlign.Bottom)
                yTranslation = 0;
            if (horizontalAlign == PdfStringHorizontalAlign.Left)
                xTranslation = 0;
            if (horizontalAlign == PdfStringHorizontalAlign.Center)
                xTranslation = width / 2;
            if (horizontalAlign == PdfStringHorizontalAlign.Right)
                xTranslation = width;

            // Convert display coordinates to PDF coordinates.
            OrderDockingPane(ref originalX, ref originalY, xTranslation, yTranslation, currentY);
        }

        internal static void OrderDockingPane(ref double x, ref double y, double xTranslation, double yTranslation, double currentY)
        {
            // The shifted position (x minus xTranslation, y plus yTranslation) and the original x
            // and y go to PluginFactory.InsertMethod, which writes the final coordinates back
            // through x and y.
            var distanceTopToBaseLine = x - xTranslation;
            var distanceLeftToBaseLine = y + yTranslation;
            PluginFactory.InsertMethod(x, y, distanceTopToBaseLine, distanceLeftToBaseLine, currentY, out x, out y);
        }

        internal static List<string> SelectSolution(string stringToDraw, PdfFont font, PdfStringLayoutOptions layoutOptions)
        {
            var fontBold = font.Bold;
            var fontItalic = font.Italic;
            // Bold and Italic are turned off while measuring and restored before returning, so
            // lines are fitted without those flags.
            font.Bold = false;
            font.Italic = false;

            var resultStrings = new List<string>();

            int textFitsCount = 0;
            var newStringToDraw = new StringBuilder(stringToDraw);

            // A fixed string is replaced by another before measuring, so the returned lines
            // contain the replacement.
            newStringToDraw.Replace(Win.ActivatorEditor.ConnectActivity(26514), Win.ActivatorEditor.ConnectActivity(18305));
            stringToDraw = newStringToDraw.ToString();

            while (true) // Repeat until all text will use several lines.
            {
                var lineWidth = layoutOptions.Width;
                // A 0.01 tolerance is added to the width. A count of 0 ends wrapping and drops the
                // rest of the text, and a negative count is used as its absolute value.
                textFitsCount = font.GetFittedTextLength(stringToDraw, lineWidth + 0.01f, layoutOptions);

                if (textFitsCount == 0)
                    break; // Could not fit any chars.

                if (textFitsCount < 0)
                    textFitsCount = -textFitsCount;

                var lineToDraw = stringToDraw.Substring(0, textFitsCount);
                resultStrings.Add(lineToDraw);

                // Example: 25 characters that fit 10 per line give lines of 10, 10 and 5, and the
                // loop ends when the remaining text fits whole.
                if (textFitsCount == stringToDraw.Length)
                    break; // All text would fit.

                stringToDraw = stringToDraw.Substring(textFitsCount);
            }

            font.Bold = fontBold;
            font.Italic = fontItalic;

            return resultStrings;
        }

        /// <summary>
        /// Returns the lines that fit in layoutOptions.Height for the vertical alignment and sets
        /// startY to the first line's position. A Height of zero or less keeps every line. With an
        /// alignment other than the three handled, the result is empty and startY stays NaN.
        /// </summary>
        internal static PdfTextLineCollection DisconnectMemory(PdfTextLineCollection textLines, PdfStringAppearanceOptions appearanceOptions, PdfStringLayoutOptions layoutOptions, out double startY)
        {
            startY = Double.NaN;

            var textLineOffsetY = appearanceOptions.Font.ChangePlugin;

            bool autoFitHeight = layoutOptions.Height <= 0;

            List<PdfTextLine> fittedLines = new List<PdfTextLine>();

            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                startY = appearanceOptions.Font.ConnectMemory;

                double aggregatedLineOffsetY = 0;
                for (int index = 0; index < textLines.Count; index++)
                {
                    if (autoFitHeight)
                    {
                        fittedLines.Add(textLines[index]);
                    }
                    else
                    {
                        // The first two steps use the plain line height, and LineSpacingAdjustment
                        // applies from the third line onward. Example: line height 10, adjustment
                        // 2, Height 35: totals 10, 20 and 32 fit, 44 does not, so three lines are
                        // kept.
                        var nextAggregatedLineOffsetY = aggregatedLineOffsetY + textLineOffsetY;

                        if (nextAggregatedLineOffsetY - layoutOptions.Height > 0.001) // PDF vs .NET precision issues.
                        {
                            // Setting the index past the end stops the loop; no later line is
                            // tried.
                            index = textLines.Count; // Text does not fit.
                        }
                        else
                        {
                            fittedLines.Add(textLines[index]);
                            aggregatedLineOffsetY += textLineOffsetY;
                            if (index > 0)
                            {
                                textLineOffsetY = appearanceOptions.Font.ChangePlugin + layoutOptions.LineSpacingAdjustment;
                            }
                        }
                    }
                }
            }

            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // Total height counts the first line at ConnectMemory and each further line at the
                // offset plus the adjustment, and the block is centred by half the leftover
                // height.
                double totalTextHeight = appearanceOptions.Font.ConnectMemory + (textLines.Count - 1) * (textLineOffsetY + layoutOptions.LineSpacingAdjustment);
                double startOffset = (layoutOptions.Height - totalTextHeight) / 2;
                
                var nextTextLineOffset = textLineOffsetY;
                
                for (int index = 0; index < textLines.Count; index++)
                {
                    nextTextLineOffset = (index == 0) ? appearanceOptions.Font.ConnectMemory : textLineOffsetY;

                    if (autoFitHeight)
                    {
                        if (double.IsNaN(startY))
                            startY = startOffset + appearanceOptions.Font.ConnectMemory;
                        fittedLines.Add(textLines[index]);
                    }
                    else
                    {

                        // A line is kept only once its position lies below ConnectMemory, and it
                        // must not run past Height. startOffset advances for every line, including
                        // skipped ones. Example: Height 30, ConnectMemory 10, line height 12, two
                        // lines: startOffset 4, startY 14, both kept.
                        if (startOffset + textLineOffsetY > appearanceOptions.Font.ConnectMemory)
                        {
                            if (double.IsNaN(startY))
                                startY = startOffset + appearanceOptions.Font.ConnectMemory;

                            if (startOffset + nextTextLineOffset > layoutOptions.Height)
                            {
                                index = textLines.Count; // Text does not fit.
                                continue;
                            }

                            fittedLines.Add(textLines[index]);
                        }
                        
                        startOffset += nextTextLineOffset;
                        if (index > 0)
                        {
                            textLineOffsetY = appearanceOptions.Font.ChangePlugin + layoutOptions.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                double currentY = layoutOptions.Height;

                // Lines are taken from the last one upward and inserted at the front, which keeps
                // their original order in the result.
                for (int index = textLines.Count - 1; index >= 0; index--)
                {
                    if (autoFitHeight)
                    {
                        if (index == 0)
                            startY = currentY;
                        fittedLines.Insert(0, textLines[index]);
                        currentY -= textLineOffsetY;
                    }
                    else
                    {
                        // A line is kept while a full ConnectMemory still fits above currentY.
                        // Example: Height 30, ConnectMemory 10, line height 12, three lines: the
                        // last two are kept and startY is 18.
                        if (currentY - appearanceOptions.Font.ConnectMemory > 0)
                        {
                            fittedLines.Insert(0, textLines[index]);
                            currentY -= textLineOffsetY;
                            if (index == 0)
                                startY = currentY + textLineOffsetY;
                        }
                        else
                        {
                            startY = currentY + textLineOffsetY;
                            index = -1; // Force to break;
                            continue;
                        }

                        if (index > 0)
                        {
                            textLineOffsetY = appearanceOptions.Font.ChangePlugin + layoutOptions.LineSpacingAdjustment;
                        }
                    }
                }
            }

            return new PdfTextLineCollection(fittedLines);
        }

        /// <summary>
        /// Counts how often ch appears in text; null text gives 0.
        /// </summary>
        internal static int GenerateToolbar(string text, char ch)
        {
            var result = 0;
            if (text != null)
            {
                for (var index = 0; index < text.Length; index++)
                {
                    if (text[index] == ch)
                        result++;
                }
            }
            return result;
        }
        #endregion
    }
}
