/*
 * Provides static helpers for laying out strings. They classify a string's script, choose a text
 * rendering mode from a pen and brush, shift an anchor point for alignment, break text into lines
 * that fit a width, and clip a set of lines to a box height according to vertical alignment. No
 * method keeps state between calls. AttachFile hands its final coordinate step to ReduceNetwork,
 * which delegates it to TextFileSet.ListClient.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    /// <summary>
    /// Only the static methods do any work; the public constructor creates an instance with no
    /// state.
    /// </summary>
    internal class PathResolver
    {
        #region Constructors

        public PathResolver() { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns 0 when every character is at most 255, and 1 when some wider character falls in
        /// none of the tested ranges. The CJK range gives 3, while Hangul gives 2 and kana gives 4,
        /// and both of those end the scan at once. A later character can raise 1 to 3 but never set
        /// 1 again; for example "A漢か" stays 0 at 'A', becomes 1 then 3 at '漢', and ends as 4 at
        /// 'か'. An empty string returns 0, and null throws.
        /// </summary>
        internal static int ListClient(string dataSet)
        {
            int type = 0;
            for(int i = 0; i < dataSet.Length; i++)
            {
                if (dataSet[i] > 255 && type == 0) type = 1;
                if ((dataSet[i] >= 0x1100 && dataSet[i] <= 0x11FF) ||
                    (dataSet[i] >= 0x3130 && dataSet[i] <= 0x318F) ||
                    (dataSet[i] >= 0xAC00 && dataSet[i] <= 0xD7A3)) { type = 2; break; } //Korean
                if (dataSet[i] >= 0x3400 && dataSet[i] <= 0x9fff) type = 3; //Chinese
                if (dataSet[i] >= 0x3040 && dataSet[i] <= 0x30ff) { type = 4; break; } //Japanese kana
            }
            return type;
        }

        /// <summary>
        /// A pen or brush whose Color is null counts as absent. Both present gives
        /// StrokeThenFillText, pen only gives StrokeText, brush only gives FillText, and neither
        /// gives NoFillNoStrokeText.
        /// </summary>
        internal static PdfTextRenderingMode NavigateActivity(PdfPen dataSet, PdfBrush keywordsList)
        {
            PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.NoFillNoStrokeText;
            if (dataSet != null && dataSet.Color != null)
            {
                if (keywordsList != null && keywordsList.Color != null) textRenderingMode = PdfTextRenderingMode.StrokeThenFillText;
                else textRenderingMode = PdfTextRenderingMode.StrokeText;
            }
            else
            {
                if (keywordsList != null && keywordsList.Color != null) textRenderingMode = PdfTextRenderingMode.FillText;
            }
            return textRenderingMode;
        }
		
        /// <summary>
        /// Turns the alignment into offsets from the anchor: 0, half or all of the width dataSet
        /// horizontally, and 0, half or all of the font's OrderComponent vertically. For example,
        /// width 100 with Center and x 50 gives offsetX 50, so ReduceNetwork shifts x to 0.
        /// Alignment values not listed leave that offset at 0.
        /// </summary>
        internal static void AttachFile(double dataSet, PdfFont keywordsList, PdfStringHorizontalAlign lineList, PdfStringVerticalAlign valuesHandle, ref double previousQuery, ref double managerCache, double outputDisposed)
        {
            double offsetX = 0, offsetY = 0;
            if (valuesHandle == PdfStringVerticalAlign.Top) offsetY = keywordsList.OrderComponent;
            if (valuesHandle == PdfStringVerticalAlign.Middle) offsetY = keywordsList.OrderComponent / 2;
            if (valuesHandle == PdfStringVerticalAlign.Bottom) offsetY = 0;
            if (lineList == PdfStringHorizontalAlign.Left) offsetX = 0;
            if (lineList == PdfStringHorizontalAlign.Center) offsetX = dataSet / 2;
            if (lineList == PdfStringHorizontalAlign.Right) offsetX = dataSet;
            ReduceNetwork(ref previousQuery, ref managerCache, offsetX, offsetY, outputDisposed);
        }

        /// <summary>
        /// The shifted point subtracts the x offset and adds the y offset. TextFileSet.ListClient
        /// receives both the original and the shifted point plus previousQuery, and writes its
        /// result back into dataSet and keywordsList.
        /// </summary>
        internal static void ReduceNetwork(ref double dataSet, ref double keywordsList, double lineList, double valuesHandle, double previousQuery)
        {
            double x2 = dataSet - lineList;
            double y2 = keywordsList + valuesHandle;

            TextFileSet.ListClient(dataSet, keywordsList, x2, y2, previousQuery, out dataSet, out keywordsList);
        }

        /// <summary>
        /// Splits text into lines no wider than lineList.Width by asking the font how many leading
        /// characters fit, then repeating on the rest. Stops once the whole remainder has been
        /// emitted, or when the font reports 0, in which case any remaining text is left out of the
        /// result.
        /// </summary>
        internal static List<string> DisconnectComponent(string dataSet, PdfFont keywordsList, PdfStringLayoutOptions lineList)
        {
            List<string> result = new List<string>();
            int lastWordEndPosition = 0;
            StringBuilder sbText = new StringBuilder(dataSet);
            // Replaces one ConditionToken string with another throughout the text before any
            // measuring.
            sbText.Replace(ConditionToken.NavigateActivity(26198), ConditionToken.NavigateActivity(17989));
            string text = sbText.ToString();

            while (true)
            {
                double length = lineList.Width;
                // A slack of about 0.01 on the width lets text whose measured width lands on the
                // limit still fit.
                lastWordEndPosition = keywordsList.GetFittedTextLength(text, length + 0.009999999776482582, lineList);
                if (lastWordEndPosition == 0) break;

                // A negative count is used by its magnitude, so both signs cut the same number of
                // characters.
                if (lastWordEndPosition < 0) lastWordEndPosition = -lastWordEndPosition;

                string line = text.Substring(0, lastWordEndPosition);
                result.Add(line);
                if (lastWordEndPosition == text.Length) break;

                text = text.Substring(lastWordEndPosition);
            }

            return result;
        }

        /// <summary>
        /// Keeps the lines that fit lineList.Height under the chosen vertical alignment and returns
        /// the first kept line's baseline offset in valuesHandle. The step starts at the font's
        /// CheckActivity and becomes CheckActivity plus LineSpacingAdjustment after a line with
        /// index above 0 is processed. A Height of 0 or less keeps every line; when no alignment
        /// branch matches, the collection is empty and valuesHandle stays NaN.
        /// </summary>
        internal static PdfTextLineCollection AllocateRegistry(PdfTextLineCollection dataSet, PdfStringAppearanceOptions keywordsList, PdfStringLayoutOptions lineList, out double valuesHandle)
        {
            valuesHandle = Double.NaN;
            double idxId = keywordsList.Font.CheckActivity;
            bool isUnboundedHeight = lineList.Height <= 0;
            List<PdfTextLine> lines = new List<PdfTextLine>();
            if (lineList.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                valuesHandle = keywordsList.Font.OrderComponent;
                double baseResult = 0;
                for (int i = 0; i < dataSet.Count; i++)
                {
                    if (isUnboundedHeight)
                    {
                        lines.Add(dataSet[i]);
                    }
                    else
                    {
                        // Top keeps lines from the first while the running height plus the next
                        // step stays within Height, with 0.001 tolerance. For example, with
                        // CheckActivity 10, adjustment 2 and Height 25, running heights 10 and 20
                        // are kept; the step then becomes 12, 32 exceeds 25, and two lines remain.
                        if (baseResult + idxId - lineList.Height > 0.001)
                        {
                            // Setting i to Count ends the loop, so no later line is considered.
                            i = dataSet.Count; continue;
                        }
                        else
                        {
                            lines.Add(dataSet[i]);
                            baseResult += idxId;
                            if (i > 0) idxId = keywordsList.Font.CheckActivity + lineList.LineSpacingAdjustment;
                        }
                    }
                }
            }

            if (lineList.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // Centres the block. Its height is OrderComponent for the first line plus one step
                // for each further line, and it starts half the leftover height down. For example,
                // OrderComponent 8, step 10, no adjustment, three lines and Height 50 give length
                // 28 and start 11. The baseline is 19, and the lines end at 19, 29 and 39, all
                // within 50.
                double textLength = keywordsList.Font.OrderComponent + ((dataSet.Count - 1) * (idxId + lineList.LineSpacingAdjustment));
                double textOffsetY = (lineList.Height - textLength) / 2;
                double indent = idxId;
                for (int i = 0; i < dataSet.Count; i++)
                {
                    indent = i == 0 ? keywordsList.Font.OrderComponent : idxId;
                    if (isUnboundedHeight)
                    {
                        if (Double.IsNaN(valuesHandle)) valuesHandle = textOffsetY + keywordsList.Font.OrderComponent;
                        lines.Add(dataSet[i]);
                    }
                    else
                    {
                        // A line whose top would lie above the box is skipped but still advances
                        // the offset. The first kept line fixes the baseline, and a line that
                        // would end below Height stops the loop.
                        if (textOffsetY + idxId > keywordsList.Font.OrderComponent)
                        {
                            if (Double.IsNaN(valuesHandle)) valuesHandle = textOffsetY + keywordsList.Font.OrderComponent;
                            if (textOffsetY + indent > lineList.Height) { i = dataSet.Count; continue; }
                            lines.Add(dataSet[i]);
                        }
                        textOffsetY += indent;
                        if (i > 0) idxId = keywordsList.Font.CheckActivity + lineList.LineSpacingAdjustment;
                    }
                }
            }

            if (lineList.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                // Bottom walks from the last line upward and inserts at the front, so the final
                // lines survive and the first ones are cut. For example, with Height 25,
                // OrderComponent 8, step 10 and three lines, offsets 25 and 15 leave room for the
                // ascent but 5 does not. Two lines remain, with valuesHandle 5 + 10 = 15.
                double baseOffset = lineList.Height;
                for (int i = dataSet.Count - 1; i >= 0; i--)
                {
                    if (isUnboundedHeight)
                    {
                        // With no height limit, valuesHandle is the offset left after stepping up
                        // past every later line, which is Height minus one step for each further
                        // line.
                        if (i == 0) valuesHandle = baseOffset;
                        lines.Insert(0, dataSet[i]);
                        baseOffset -= idxId;
                    }
                    else
                    {
                        if (baseOffset - keywordsList.Font.OrderComponent > 0)
                        {
                            lines.Insert(0, dataSet[i]);
                            baseOffset -= idxId;
                            if (i == 0) valuesHandle = baseOffset + idxId;
                        }
                        else
                        {
                            valuesHandle = baseOffset + idxId; i = -1; continue;
                        }
                        if (i > 0) idxId = keywordsList.Font.CheckActivity + lineList.LineSpacingAdjustment;
                    }
                }
            }

            return new PdfTextLineCollection(lines);
        }

        /// <summary>
        /// Counts how often keywordsList occurs in dataSet; a null string gives 0.
        /// </summary>
        internal static int LoadRegistry(string dataSet, char keywordsList)
        {
            int occurence = 0;
            if (dataSet != null)
            {
                for (int i = 0; i < dataSet.Length; i++)
                {
                    if (dataSet[i] == keywordsList) occurence++;
                }
            }
            return occurence;
        }

        #endregion Methods
    }
}
