/*
 * Helpers for laying out text strings. They classify a string's characters by Unicode range,
 * choose a text rendering mode from a pen and brush, shift a drawing origin for alignment, break
 * text into lines that fit a width, and trim lines to a box height for top, middle or bottom
 * alignment. SplitString produces the line strings. FitLines works on a PdfTextLineCollection and
 * reports a starting y through its out parameter. NormalizeOrigin passes its alignment offsets
 * through CreateDrawingPoint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using PdfStandardRectangle = MivaFen.Graphics.PdfStandardRectangle;
using PdfVisualRectangle = MivaFen.Graphics.PdfVisualRectangle;
using PdfPoint = MivaFen.Graphics.PdfPoint;

namespace MivaFen.Xamarin.Android
{
    class RegistryService
    {
        /// <summary>
        /// Returns 0 when every char is at most 0xFF and 1 once any char exceeds it. It returns 2
        /// for Hangul (jamo, compatibility jamo or syllables), 3 for ideographs 0x3400 to 0x9FFF,
        /// and 4 for kana 0x3040 to 0x30FF. Hangul and kana end the scan at once, while 3 keeps
        /// scanning, so a later Hangul or kana char overrides it. For "A漢あ" the type goes 0, then 1
        /// and 3, then 4.
        /// </summary>
        internal static int GetCharacterSetType(string value)
        {
            int type = 0;
            for (int i = 0; i < value.Length; ++i)
            {
                if (value[i] > 0xff && type == 0)
                { type = 1; }

                if ((value[i] >= 0x1100 && value[i] <= 0x11ff)
                     || (value[i] >= 0x3130 && value[i] <= 0x318f)
                     || (value[i] >= 0xac00 && value[i] <= 0xd7a3))
                {
                    type = 2;
                    break;
                }
                else if (value[i] >= 0x3400)
                {
                    // Characters at or above 0x3400 that are not Hangul and lie above 0x9FFF keep
                    // the type already set, which is 1 if nothing else matched.
                    if (value[i] <= 0x9fff)
                    { type = 3; }                    
                }
                else if (value[i] >= 0x3040 && value[i] <= 0x30ff)
                {
                    // Kana wins even over an earlier ideograph, since 4 replaces 3 and stops the
                    // loop.
                    type = 4;
                    break;
                }
            }
            return type;
        }

        /// <summary>
        /// A pen or brush counts only when it is non-null and has a non-null Color. Both together
        /// give fill-and-stroke, and neither gives NoFillNoStrokeText.
        /// </summary>
        internal static PdfTextRenderingMode GetTextRenderingMode(PdfPen pen, PdfBrush brush)
        {
            PdfTextRenderingMode result = PdfTextRenderingMode.NoFillNoStrokeText;
            if (pen != null && pen.Color != null && brush != null && brush.Color != null) { result = PdfTextRenderingMode.FillStrokeText; }
            else if (pen != null && pen.Color != null) { result = PdfTextRenderingMode.StrokeText; }
            else if (brush != null && brush.Color != null) { result = PdfTextRenderingMode.FillText; }
            return result;
        }

        /// <summary>
        /// dy comes from font.AttachAspect: full for Top, half for Middle, zero for Bottom. dx
        /// comes from width: zero for Left, half for Center, full for Right. For example, width 100
        /// centred at x 50 gives dx 50, so the point passed on has x 0.
        /// </summary>
        internal static void NormalizeOrigin(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double lineHeight)
        {
            double dx = 0.0;
            double dy = 0.0;

            if (verticalAlign == PdfStringVerticalAlign.Top) { dy = font.AttachAspect; }
            if (verticalAlign == PdfStringVerticalAlign.Middle) { dy = font.AttachAspect / 2.0; }
            if (verticalAlign == PdfStringVerticalAlign.Bottom) { dy = 0.0; }

            if (horizontalAlign == PdfStringHorizontalAlign.Left) { dx = 0.0; }
            if (horizontalAlign == PdfStringHorizontalAlign.Center) { dx = width / 2.0; }
            if (horizontalAlign == PdfStringHorizontalAlign.Right) { dx = width; }

            CreateDrawingPoint(ref x, ref y, dx, dy, lineHeight);
        }

        /// <summary>
        /// The vertical offset is added and the horizontal one subtracted.
        /// ActivityContext.FreeDialog then receives the old and new coordinates with lineHeight and
        /// writes its results back into retX and retY.
        /// </summary>
        internal static void CreateDrawingPoint(ref double retX, ref double retY, double x, double y, double lineHeight)
        {
            double newY = retY + y;
            double newX = retX - x;
            ActivityContext.FreeDialog(retX, retY, newX, newY, lineHeight, out retX, out retY);
        }

        /// <summary>
        /// Bold and Italic are cleared while fitting and restored before returning, so the font
        /// ends with the caller's settings. Each pass keeps the prefix that GetFittedTextLength
        /// allows for layoutOptions.Width plus 0.01, then continues on the remainder. For example,
        /// "abcdef" fitting 4 and then 2 yields "abcd" and "ef".
        /// </summary>
        internal static List<string> SplitString(string value, PdfFont font, PdfStringLayoutOptions layoutOptions)
        {
            bool fontClassesIsBold = font.Bold;
            bool fontClassesIsItalic = font.Italic;

            font.Bold = false;
            font.Italic = false;

            List<string> result = new List<string>();

            int fittedTextLength = 0;
            double maxTextWidth;
            StringBuilder sb = new StringBuilder(value);
            // One character sequence is replaced by another in the builder's copy before
            // measuring; value itself is unchanged.
            sb.Replace(FunctionResolver.OpenNode(25023), FunctionResolver.OpenNode(18305));
            string stringToFit = sb.ToString();
            while (true)
            {
                maxTextWidth = layoutOptions.Width;
                fittedTextLength = font.GetFittedTextLength(stringToFit, maxTextWidth + 0.01f, layoutOptions);

                // A fit of zero stops splitting, and any text not yet placed is left out of the
                // result.
                if (fittedTextLength == 0)
                { break; }
                // A negative fit is used by its magnitude.
                if (fittedTextLength < 0)
                { fittedTextLength = -fittedTextLength; }

                string line = stringToFit.Substring(0, fittedTextLength);
                result.Add(line);

                if (fittedTextLength == stringToFit.Length)
                { break; }

                stringToFit = stringToFit.Substring(fittedTextLength);
            }

            font.Bold = fontClassesIsBold;
            font.Italic = fontClassesIsItalic;

            return result;
        }

        /// <summary>
        /// Keeps the lines that fit layoutOptions.Height for the chosen vertical alignment and sets
        /// y to the starting position. A Height of zero or less keeps every line. y stays NaN if no
        /// branch sets it, for example with an empty collection under Middle or Bottom alignment.
        /// </summary>
        internal static PdfTextLineCollection FitLines(PdfTextLineCollection lines, PdfStringAppearanceOptions appearanceOptions, PdfStringLayoutOptions layoutOptions, out double y)
        {
            y = double.NaN;
            double lineHeight = appearanceOptions.Font.SplitTeltanex;
            bool fitAllText = layoutOptions.Height <= 0;

            List<PdfTextLine> resultLines = new List<PdfTextLine>();

            // With Top alignment, y is the font's AttachAspect. Lines are added while the
            // accumulated height plus the next lineHeight exceeds Height by no more than 0.001.
            // lineHeight switches to SplitTeltanex plus LineSpacingAdjustment after the second
            // line is added, so the adjustment first applies to the third line's check.
            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                y = appearanceOptions.Font.AttachAspect;
                double ll = 0.0;
                for (int i = 0; i < lines.Count; ++i)
                {
                    if (fitAllText)
                    { resultLines.Add(lines[i]); }
                    else
                    { 
                        // Setting i to lines.Count ends the loop at the first line that would
                        // overflow.
                        if (ll + lineHeight - layoutOptions.Height > 0.001)
                        { i = lines.Count; }
                        else
                        {
                            resultLines.Add(lines[i]);
                            ll += lineHeight;
                            if (i > 0)
                            { lineHeight = appearanceOptions.Font.SplitTeltanex + layoutOptions.LineSpacingAdjustment; }
                        }
                    }
                }
            }

            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // textHeight is AttachAspect for the first line plus lineHeight plus the spacing
                // adjustment for each further line, and the block is centred in Height. With
                // Height 100, AttachAspect 10, lineHeight 12, no adjustment and 3 lines,
                // textHeight is 34, startY 33 and y 43.
                double textHeight = appearanceOptions.Font.AttachAspect + (lines.Count - 1) * (lineHeight + layoutOptions.LineSpacingAdjustment);

                double startY = (layoutOptions.Height - textHeight) / 2.0;

                double yd = lineHeight;

                for (int i = 0; i < lines.Count; ++i)
                {
                    // yd is the advance for this line: AttachAspect for the first line and
                    // lineHeight afterwards.
                    yd = i == 0 ? appearanceOptions.Font.AttachAspect : lineHeight;

                    if (fitAllText)
                    {
                        if (double.IsNaN(y))
                            { y = startY + appearanceOptions.Font.AttachAspect; }

                        resultLines.Add(lines[i]);
                    }
                    else
                    {
                        // A line is considered only once startY plus lineHeight passes
                        // AttachAspect, and y is set from startY at the first such line. startY
                        // still advances for lines skipped here. The first line for which startY +
                        // yd exceeds Height ends the loop.
                        if (startY + lineHeight > appearanceOptions.Font.AttachAspect)
                        { 
                            if (double.IsNaN(y))
                            {
                                y = startY + appearanceOptions.Font.AttachAspect;
                            }

                            if (startY + yd > layoutOptions.Height)
                            { i = lines.Count; continue; }
                            else
                            { resultLines.Add(lines[i]); }
                        }

                        startY += yd;

                        if (i > 0)
                        { lineHeight = appearanceOptions.Font.SplitTeltanex + layoutOptions.LineSpacingAdjustment; }
                    }
                }
            }

            // With Bottom alignment, lines are walked from the last one back, each inserted at the
            // front while startY steps down from Height by lineHeight. When every line is kept, y
            // is startY on reaching the first line. For example, Height 100, lineHeight 12 and 3
            // lines give 100, 88, 76, so y is 76.
            if (layoutOptions.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                double startY = layoutOptions.Height;

                for (int i = lines.Count - 1; i >= 0; --i)
                {
                    if (fitAllText)
                    {
                        if (i == 0)
                            y = startY;

                        resultLines.Insert(0, lines[i]);
                        startY -= lineHeight;

                    }
                    else
                    { 
                        // A line is kept while startY stays above AttachAspect. The first line
                        // that fails stops the loop with y set to startY plus the current
                        // lineHeight, and it and all lines with lower indexes are dropped.
                        if (startY - appearanceOptions.Font.AttachAspect > 0.0)
                        {
                            resultLines.Insert(0, lines[i]);
                            startY -= lineHeight;

                            if (i == 0)
                                y = startY + lineHeight;
                        }
                        else
                        {
                            y = startY + lineHeight;
                            i = -1;
                            continue;
                        }

                        if (i > 0)
                        { lineHeight = appearanceOptions.Font.SplitTeltanex + layoutOptions.LineSpacingAdjustment; }
                    }
                }
            }

            return new PdfTextLineCollection(resultLines);
        }

        /// <summary>
        /// Counts occurrences of ch; a null string gives 0.
        /// </summary>
        internal static int GetCharCount(string value, char ch)
        {
            int result = 0;
            if (value != null)
            {
                for (int i = 0; i < value.Length; ++i)
                {
                    if (value[i] == ch)
                    { result++; }
                }
            }
            return result;
        }
    }
}
