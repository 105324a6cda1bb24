/*
 * Static helpers for placing PDF text: classifying a string by the code-point ranges of its
 * characters, picking a text rendering mode from a pen and brush, shifting a point by horizontal
 * and vertical alignment, cutting text into pieces that fit the layout width, and dropping lines
 * that overflow the layout height. The methods keep no state and can be called in any order.
 * SplitEmulator delegates its final point adjustment to RegisterAspect. The font's UncheckImage
 * value serves both as the vertical alignment offset and as the first line's height when fitting
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
namespace MivaFen.Mono {
    internal class DomainHelper {
        #region Constructors

        public DomainHelper() {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns 0 when every character is at most 255 (also for an empty string), 1 when some
        /// character is above 255 but none falls in the ranges below, and otherwise 2, 3 or 4 by
        /// the range matched.
        /// </summary>
        internal static int PublishDisk(string text) {
            int num = 0;
            int index = 0;
            while (index < text.Length) {
                // Only the first character above 255 can set 1; once num is nonzero, a later such
                // character leaves it alone, so a 3 is never lowered back to 1.
                if (text[index] > 255 && num == 0)
                {
                    num = 1;
                }
                // A character in any of these three ranges (hex 0x1100–0x11FF, 0x3130–0x318F,
                // 0xAC00–0xD7A3) ends the scan with 2, overriding an earlier 3.
                if ((text[index] >= 4352 && text[index] <= 4607) || (text[index] >= 12592 && text[index] <= 12687) || (text[index] >= 44032 && text[index] <= 55203))
                {
                    num = 2;
                    break;
                }
                // This range sets 3 but keeps scanning, so a later character in the 2 or 4 ranges
                // still wins; e.g. 'a', (char)20000, (char)12400 gives 0, then 3, then returns 4.
                if (text[index] >= 13312 && text[index] <= 40959)
                {
                    num = 3;
                }
                if (text[index] >= 12352 && text[index] <= 12543)
                {
                    num = 4;
                    break;
                }
                index++;
            }
            return num;
        }

        /// <summary>
        /// A side counts only when both the object and its Color are non-null; with neither side
        /// usable the text is neither filled nor stroked.
        /// </summary>
        internal static PdfTextRenderingMode PrintGroup(PdfPen pen, PdfBrush brush) {
            PdfTextRenderingMode renderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
            if (pen != null && pen.Color != null && brush != null && brush.Color != null)
            {
                renderingMode = PdfTextRenderingMode.FillStrokeText;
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

        /// <summary>
        /// Example: width 100, Center, Middle, UncheckImage 12 and x=200, y=300 give offsets (50,
        /// 6), so RegisterAspect receives the shifted point (150, 306).
        /// </summary>
        internal static void SplitEmulator(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double angle) {
            double offsetX = 0.0;
            double offsetY = 0.0;
            if (verticalAlign == PdfStringVerticalAlign.Top) {
                offsetY = font.UncheckImage;
            }
            if (verticalAlign == PdfStringVerticalAlign.Middle) {
                offsetY = font.UncheckImage / 2d;
            }
            if (verticalAlign == PdfStringVerticalAlign.Bottom) {
                offsetY = 0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Left) {
                offsetX = 0.0;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Center) {
                offsetX = width / 2d;
            }
            if (horizontalAlign == PdfStringHorizontalAlign.Right) {
                offsetX = width;
            }
            RegisterAspect(ref x, ref y, offsetX, offsetY, angle);
        }

        /// <summary>
        /// x moves left by offsetX and y moves up by offsetY. The original point, the shifted point
        /// and the angle go to ResourceStack.PublishDisk, whose outputs overwrite x and y.
        /// </summary>
        internal static void RegisterAspect(ref double x, ref double y, double offsetX, double offsetY, double angle) {
            double shiftedX = x - offsetX;
            double shiftedY = y + offsetY;
            ResourceStack.PublishDisk(x, y, shiftedX, shiftedY, angle, out x, out y);
        }

        internal static List<string> CheckToolbox(string text, PdfFont font, PdfStringLayoutOptions layout) {
            List<string> list = new List<string>();
            int length = 0;
            StringBuilder builder = new StringBuilder(text);
            // Every occurrence of one string is replaced by another before measuring, so the
            // pieces are cut from the substituted text.
            builder.Replace(SymbolSerializer.PrintGroup(25218), SymbolSerializer.PrintGroup(18515));
            double num;
            string tempString1 = builder.ToString();
            while (true) {
                num = layout.Width;
                // The extra 0.01 gives a small tolerance, so text measuring just over the width
                // still counts as fitting.
                length = font.GetFittedTextLength(tempString1, num + 0.01f, layout);
                // Zero means nothing more fits, so the loop stops and any remaining text is left
                // out of the result.
                if (length == 0) {
                    break;
                }
                // A negative result is used by its magnitude as the piece length.
                if (length < 0) {
                    length = -length;
                }
                string item = tempString1.Substring(0, length);
                list.Add(item);
                // The loop ends once a piece consumes the rest of the text; otherwise the
                // remainder is measured again.
                if (length == tempString1.Length) {
                    break;
                }
                tempString1 = tempString1.Substring(length);
            }
            return list;
        }

        /// <summary>
        /// Keeps only the lines that fit layout.Height for the chosen vertical alignment and
        /// reports through firstLineY where the first kept line sits. If VerticalAlign matches none
        /// of the three branches, the result is empty and firstLineY stays NaN.
        /// </summary>
        internal static PdfTextLineCollection UncheckAssistant(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstLineY) {
            firstLineY = double.NaN;
            double tempDouble1 = appearance.Font.GenerateVector;
            // A height of zero or less means no vertical limit, so every branch keeps all lines.
            bool tempBoolean1 = layout.Height <= 0.0;
            List<PdfTextLine> list = new List<PdfTextLine>();
            if (layout.VerticalAlign == PdfStringVerticalAlign.Top) {
                firstLineY = appearance.Font.UncheckImage;
                double num = 0.0;
                for (int index = 0; index < lines.Count; index++) {
                    if (tempBoolean1) {
                        list.Add(lines[index]);
                        continue;
                    }
                    if (num + tempDouble1 - layout.Height > 0.001) {
                        // Setting index past the end makes the loop stop after continue; the other
                        // branches end their loops the same way.
                        index = lines.Count;
                        continue;
                    }
                    list.Add(lines[index]);
                    num = num + tempDouble1;
                    // The first line advances by GenerateVector alone, and every later line also
                    // adds LineSpacingAdjustment.
                    if (index == 0) {
                        tempDouble1 = appearance.Font.GenerateVector + layout.LineSpacingAdjustment;
                    }
                }
            }
            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle) {
                double totalHeight = appearance.Font.UncheckImage + (lines.Count - 1) * (tempDouble1 + layout.LineSpacingAdjustment);
                // num is the starting offset that centres the block. It goes negative when the
                // block is taller than the box.
                double num = (layout.Height - totalHeight) / 2.0;
                double num3 = tempDouble1;
                for (int index = 0; index < lines.Count; index++) {
                    num3 = (index == 0) ? appearance.Font.UncheckImage : tempDouble1;
                    if (tempBoolean1) {
                        if (double.IsNaN(firstLineY)) {
                            firstLineY = num + appearance.Font.UncheckImage;
                        }
                        list.Add(lines[index]);
                        continue;
                    }
                    if (num + tempDouble1 > appearance.Font.UncheckImage) {
                        if (double.IsNaN(firstLineY)) {
                            firstLineY = num + appearance.Font.UncheckImage;
                        }
                        if (num + num3 > layout.Height) {
                            index = lines.Count;
                            continue;
                        }
                        list.Add(lines[index]);
                    }
                    num += num3;
                    if (index == 0) {
                        tempDouble1 = appearance.Font.GenerateVector + layout.LineSpacingAdjustment;
                    }
                }
            }
            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom) {
                double num = layout.Height;
                // Lines are walked from the last one upward, starting at the box height and
                // stepping by the full line spacing each time.
                tempDouble1 = appearance.Font.GenerateVector + layout.LineSpacingAdjustment;
                for (int index = lines.Count - 1; index >= 0; index--) {
                    if (tempBoolean1) {
                        if (index == 0) {
                            firstLineY = num;
                        }
                        // Inserting at the front restores top-to-bottom order while walking from
                        // the end.
                        list.Insert(0, lines[index]);
                        num -= tempDouble1;
                        continue;
                    }
                    // A line is kept only while there is room above it for UncheckImage; the first
                    // line that does not fit ends the walk.
                    if (num - appearance.Font.UncheckImage > 0.0) {
                        list.Insert(0, lines[index]);
                        num -= tempDouble1;
                        if (index == 0) {
                            firstLineY = num + tempDouble1;
                        }
                    } else {
                        // firstLineY becomes the position of the topmost line that was kept.
                        firstLineY = num + tempDouble1;
                        index = -1;
                        continue;
                    }
                }
            }
            return new PdfTextLineCollection(list);
        }

        /// <summary>
        /// Counts how many times character occurs in text; a null or empty text gives 0.
        /// </summary>
        internal static int ViewImage(string text, char character)
        {
            int num = 0;
            if (text != null)
            {
                for (int index = 0; index < text.Length; index++)
                {
                    if (text[index] == character)
                    {
                        num++;
                    }
                }
            }
            return num;
        }

        #endregion
    }
}
