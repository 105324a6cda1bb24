/*
 * Static helpers for laying out and drawing text: they classify a string by script, pick a PDF
 * text rendering mode from a pen and brush, and shift a drawing point by alignment. They also
 * break text into pieces that fit a width, and trim a line collection to a layout height while
 * working out where its first line sits. PrintTextFile works out offsets and passes them to
 * OpenDrive, which hands the moved point to ConditionTable. Every method is static and works only
 * on its arguments, apart from the font flags PrintBookmark changes for the length of a call.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.Collections.Generic;
    using System.Text;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    class OptionsOptions
    {
        public OptionsOptions()
        {
        }

        /// <summary>
        /// Returns a script code for the text. It is 0 when every char is at most 0xFF, which
        /// includes an empty string, and 1 when some char is above 0xFF but no range below is hit.
        /// It is 2 for Hangul, 3 for CJK ideographs and 4 for Hiragana or Katakana. Hangul and kana
        /// end the scan at once, so the first of them wins, while a CJK code can still be replaced
        /// later. Example: "漢か" sets 3 at 0x6F22, then 4 at 0x304B and stops. A null text throws on
        /// text.Length.
        /// </summary>
        internal static int ReplaceSelection(string text)
        {
            int startingPoint = 0;
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] > 0x00FF)
                {
                    // Only raises the code from 0, so a later ordinary char above 0xFF never
                    // lowers an earlier 3.
                    if (startingPoint == 0)
                        startingPoint = 1;
                }

                if ((text[i] >= 0x1100 && text[i] <= 0x11FF) || //Hangul Jamo (0x1100 - 0x11FF)
                    (text[i] >= 0x3130 && text[i] <= 0x318F) || //Hangul Compatibility Jamo (0x3130 - 0x318F)
                    (text[i] >= 0xAC00 && text[i] <= 0xD7A3))   //Hangul Syllables (0xAC00 - 0xD7A3)
                {
                    startingPoint = 2;
                    break;
                }

                // CJK does not break, so a following Hangul or kana char still replaces the 3.
                if (text[i] >= 0x3400)
                {
                    //CJK Ideograps (0x3400 - 0x9FFF)
                    if (text[i] <= 0x9FFF)
                        startingPoint = 3;
                }

                if (text[i] >= 0x3040)
                {
                    //Hiragana (0x3040 - 0x309F) Katakana  (0x30A0 - 0x30FF)
                    if (text[i] <= 0x30FF)
                    {
                        startingPoint = 4;
                        break;
                    }
                }
                i++;
            }
            return startingPoint;
        }

        /// <summary>
        /// Chooses how text is painted from which of pen and brush are usable; a null object or a
        /// null Color counts as missing. Both usable gives fill then stroke, the pen alone gives
        /// stroke and the brush alone gives fill. Neither gives NoFillNoStrokeText, so the text is
        /// drawn invisibly.
        /// </summary>
        internal static PdfTextRenderingMode RegisterOutline(PdfPen pen, PdfBrush brush)
        {
            PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
            if (pen != null && pen.Color != null && brush != null && brush.Color != null)
            {
                textRenderingMode = PdfTextRenderingMode.FillThenStrokeText;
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
        /// Turns the alignment into offsets and lets OpenDrive update x and y in place. Vertical
        /// uses font.PublishVector, full for Top, half for Middle and none for Bottom. Horizontal
        /// uses width: none for Left, half for Center, full for Right. Example: width 100, Center,
        /// Top, PublishVector 12, x 50, y 200 give offsets 50 and 12, so OpenDrive moves the point
        /// to 0 and 212. Any other alignment value leaves its offset at 0.
        /// </summary>
        internal static void PrintTextFile(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double angle)
        {
            double xOffset = 0; // horizontal text position offset.
            double yOffset = 0; // vertical position offset.

            if (verticalAlign == PdfStringVerticalAlign.Top)
                yOffset = font.PublishVector;

            if (verticalAlign == PdfStringVerticalAlign.Middle)
                yOffset = font.PublishVector / 2;

            if (verticalAlign == PdfStringVerticalAlign.Bottom)
                yOffset = 0;

            if (horizontalAlign == PdfStringHorizontalAlign.Left)
                xOffset = 0;

            if (horizontalAlign == PdfStringHorizontalAlign.Center)
                xOffset = width / 2;

            if (horizontalAlign == PdfStringHorizontalAlign.Right)
                xOffset = width;

            OpenDrive(ref x, ref y, xOffset, yOffset, angle);
        }

        /// <summary>
        /// Subtracts xOffset from x and adds yOffset to y. It then passes the original point, the
        /// moved point and angle to ConditionTable.ReplaceSelection, which writes the final
        /// coordinates back into x and y.
        /// </summary>
        internal static void OpenDrive(ref double x, ref double y, double xOffset, double yOffset, double angle)
        {
            double newx = x - xOffset;
            double newy = y + yOffset;

            ConditionTable.ReplaceSelection(x, y, newx, newy, angle, out x, out y);
        }

        /// <summary>
        /// Splits text into pieces that each fit layout.Width by asking the font how many leading
        /// chars fit and cutting there until the rest fits whole. Bold and Italic are switched off
        /// while measuring and restored before returning, so the caller's font object is changed
        /// during the call. Example: for "abcdef" with fitted lengths 4 then 2 the result is "abcd"
        /// and "ef".
        /// </summary>
        internal static List<string> PrintBookmark(string text, PdfFont font, PdfStringLayoutOptions layout)
        {
            bool isBold = font.Bold;
            bool isItalic = font.Italic;

            font.Bold = false;
            font.Italic = false;

            List<string> lines = new List<string>();
            int fittedTextLength = 0;

            StringBuilder textLineBuffer = new StringBuilder(text);

            // Newlines become vertical tabs before measuring, so the returned pieces hold "\v"
            // wherever the text had "\n".
            textLineBuffer.Replace("\n", "\v");

            string textLine = textLineBuffer.ToString();

            double allowedWidth;
            do
            {
                allowedWidth = layout.Width;
                //add a fudge factor just in case we got to the right
                fittedTextLength = font.GetFittedTextLength(textLine, allowedWidth + 0.01, layout);
                // A zero length stops the loop with the pieces found so far; cutting zero chars
                // would leave textLine unchanged and the loop would never end.
                if (fittedTextLength == 0)
                    break;

                // A negative length is used as its absolute value.
                if (fittedTextLength < 0)
                    fittedTextLength = -fittedTextLength;

                string subTextLine = textLine.Substring(0, fittedTextLength);
                lines.Add(subTextLine);

                // Stops once the fitted length covers the whole remainder; otherwise the loop
                // continues with what is left.
                if (fittedTextLength == textLine.Length)
                    break;

                textLine = textLine.Substring(fittedTextLength);
            }
            while (true);

            font.Bold = isBold;
            font.Italic = isItalic;

            return lines;
        }

        /// <summary>
        /// Keeps only the lines that fit layout.Height for the chosen vertical alignment and
        /// reports in firstLineOffset where the first kept line sits. All three branches measure
        /// from the same origin: Top places its first line at PublishVector and Bottom places its
        /// last line at layout.Height. When layout.Height is 0 or less every line is kept. An
        /// alignment outside the three leaves the result empty and firstLineOffset NaN.
        /// </summary>
        internal static PdfTextLineCollection RebuildRegistry(PdfTextLineCollection textLines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstLineOffset)
        {
            // apply line spacing, justification, vertical offset
            firstLineOffset = double.NaN;
            // Starts as ListTeltanex; each branch adds LineSpacingAdjustment to it only after
            // handling an index above 0.
            double lineAdvance = appearance.Font.ListTeltanex;
            bool transformAllowed = layout.Height <= 0;
            List<PdfTextLine> lines = new List<PdfTextLine>();

            if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                firstLineOffset = appearance.Font.PublishVector;
                double height = 0;
                for (int i = 0; i < textLines.Count; i++)
                {
                    if (transformAllowed)
                    {
                        lines.Add(textLines[i]);
                        continue;
                    }

                    if ((height + lineAdvance - layout.Height) > 0.001)
                    {
                        i = textLines.Count;
                        continue;
                    }

                    lines.Add(textLines[i]);
                    height += lineAdvance;
                    if (i > 0)
                    {
                        lineAdvance = appearance.Font.ListTeltanex + layout.LineSpacingAdjustment;
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // totalHeight counts PublishVector for the first line and an adjusted advance for
                // each later one, and offset is half the space left over. The offset is negative
                // when the text is taller than the box.
                double totalHeight = appearance.Font.PublishVector + (textLines.Count - 1) * (lineAdvance + layout.LineSpacingAdjustment);
                double offset = (layout.Height - totalHeight) / 2;
                double height = lineAdvance;
                for (int i = 0; i < textLines.Count; i++)
                {
                    if (i == 0)
                        height = appearance.Font.PublishVector;
                    else
                        height = lineAdvance;

                    if (transformAllowed)
                    {
                        if (double.IsNaN(firstLineOffset))
                            firstLineOffset = offset + appearance.Font.PublishVector;
                        lines.Add(textLines[i]);
                        continue;
                    }

                    // A line is kept only once offset + lineAdvance exceeds PublishVector; earlier
                    // lines, possible when offset is negative, are skipped but still move offset
                    // on. The first kept line fixes firstLineOffset. Example: height 30,
                    // PublishVector 8, advance 10, no adjustment and two lines give a total of 18
                    // and an offset of 6, so both lines are kept and firstLineOffset is 14.
                    if ((offset + lineAdvance) > appearance.Font.PublishVector)
                    {
                        if (double.IsNaN(firstLineOffset))
                            firstLineOffset = offset + appearance.Font.PublishVector;

                        // Stops when this line would end past layout.Height.
                        if ((offset + height) > layout.Height)
                        {
                            i = textLines.Count;
                            continue;
                        }
                        lines.Add(textLines[i]);
                    }

                    offset += height;
                    if (i > 0)
                    {
                        lineAdvance = appearance.Font.ListTeltanex + layout.LineSpacingAdjustment;
                    }
                }
            }

            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Walks from the last line upward and inserts at the front, so the result keeps
                // the input order.
                double offset = layout.Height;
                for (int i = textLines.Count - 1; i >= 0; i--)
                {
                    if (transformAllowed)
                    {
                        if (i == 0)
                            firstLineOffset = offset;
                        lines.Insert(0, textLines[i]);
                        offset -= lineAdvance;
                        continue;
                    }

                    if ((offset - appearance.Font.PublishVector) > 0)
                    {
                        lines.Insert(0, textLines[i]);
                        offset -= lineAdvance;
                        if (i == 0)
                        {
                            firstLineOffset = offset + lineAdvance;
                        }
                    }
                    else
                    {
                        firstLineOffset = offset + lineAdvance;
                        i = -1;
                        continue;
                    }

                    if (i > 0)
                    {
                        lineAdvance = appearance.Font.ListTeltanex + layout.LineSpacingAdjustment;
                    }
                }
            }

            return new PdfTextLineCollection(lines);
        }

        /// <summary>
        /// Counts how often character occurs in text; a null or empty text gives 0.
        /// </summary>
        internal static int RemoveEditor(string text, char character)
        {
            int count = 0;
            if (text != null)
            {
                int i = 0;
                while (i < text.Length)
                {
                    if (text[i] == character)
                        count++;
                    i++;
                }
            }
            return count;
        }
    }
}
