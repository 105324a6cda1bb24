/*
 * Holds one composed line of formatted blocks, together with the paragraph it belongs to and flags
 * marking paragraph start, paragraph end and a forced line break. Its Height, Baseline and Width
 * are recomputed from the current blocks on each read. The content composer applies Normalize,
 * Arrange and CalculateOffsetX in that order, so the offset comes from the merged and trimmed
 * blocks. FormattedLineCollection adds a plain sum of line heights.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using System;
using System.Collections.ObjectModel;

namespace MivaFen.NetCore
{
    internal class FormattedLine
    {
        private static readonly char[] trimmedCharacters = new char[] { ' ', '\r', '\n', '\t' };

        /// <summary>
        /// On a paragraph's first line with a bullet, the composer puts the bullet at index 0.
        /// </summary>
        private PdfFormattedBlockCollection innerBlocks;
        private bool containsParagraphStart;
        private bool containsParagraphEnd;
        private bool containsLineBreak;
        private PdfFormattedParagraph paragraphOwner;
        /// <summary>
        /// Length available for content on this line, set by the composer and then shared out as
        /// block layout widths.
        /// </summary>
        private double contentWidth;
        /// <summary>
        /// X position of the line inside the box, as returned by CalculateOffsetX.
        /// </summary>
        private double horizontalOffset;

        internal FormattedLine()
        {
            innerBlocks = new PdfFormattedBlockCollection();
        }

        internal PdfFormattedBlockCollection InnerBlocks
        {
            get { return innerBlocks; }
        }

        /// <summary>
        /// Height of the tallest block's LineHeight, or 0 for a line with no blocks.
        /// </summary>
        internal double Height
        {
            get
            {
                double lineHeight = 0;
                for (int i = 0; i < innerBlocks.Count; i++)
                {
                    lineHeight = Math.Max(lineHeight, innerBlocks[i].LineHeight);
                }
                return lineHeight;
            }
        }

        /// <summary>
        /// Largest CapHeight among the blocks, or 0 when the line is empty.
        /// </summary>
        internal double Baseline
        {
            get
            {
                double baseline = 0;

                int start = 0;

                while (start < innerBlocks.Count)
                {
                    baseline = Math.Max(baseline, innerBlocks[start].CapHeight);
                    start++;
                }

                return baseline;
            }
        }

        /// <summary>
        /// Sum of the blocks' natural widths, not their layout widths.
        /// </summary>
        internal double Width
        {
            get
            {
                double lineWidth = 0;

                for (int i = 0; i < innerBlocks.Count; i++)
                {
                    lineWidth += innerBlocks[i].Width;
                }
                return lineWidth;
            }
        }

        internal bool ContainsParagraphStart
        {
            get { return containsParagraphStart; }
            set { containsParagraphStart = value; }
        }

        internal bool ContainsParagraphEnd
        {
            get { return containsParagraphEnd; }
            set { containsParagraphEnd = value; }
        }

        internal bool ContainsLineBreak
        {
            get { return containsLineBreak; }
            set { containsLineBreak = value; }
        }

        internal PdfFormattedParagraph ParagraphOwner
        {
            get { return paragraphOwner; }
            set { paragraphOwner = value; }
        }

        internal double ContentWidth
        {
            get { return contentWidth; }
            set { contentWidth = value; }
        }

        internal double HorizontalOffset
        {
            get { return horizontalOffset; }
            set { horizontalOffset = value; }
        }

        /// <summary>
        /// Adds left indentation, the bullet width on continuation lines, a positive first-line
        /// indent on the first line or the size of a negative one on later lines, then half or all
        /// of the unused width for centre or right alignment. On the first line the bullet is one
        /// of the blocks, so its width counts in line.Width instead. Example: box 200, indentations
        /// 10 and 10, bullet width 15, centred continuation line of width 105 gives offset 25 and
        /// available width 165, so 25 + 30 = 55.
        /// </summary>
        internal static double CalculateOffsetX(FormattedLine line, double boxWidth)
        {
            double blockOffsetX = (line.paragraphOwner.Bullet != null && !line.containsParagraphStart) ? line.paragraphOwner.Bullet.Width : 0;
            double lineAvailableWidth = boxWidth - line.paragraphOwner.LeftIndentation - line.paragraphOwner.RightIndentation - blockOffsetX;
            double offsetX = line.paragraphOwner.LeftIndentation + blockOffsetX;

            if (line.containsParagraphStart && line.paragraphOwner.FirstLineIndent >= 0)
            {
                offsetX += line.paragraphOwner.FirstLineIndent;
            }

            if (!line.containsParagraphStart)
            {
                if (line.paragraphOwner.FirstLineIndent < 0)
                {
                    offsetX -= line.paragraphOwner.FirstLineIndent;
                }
            }

            if (line.paragraphOwner.HorizontalAlign == PdfStringHorizontalAlign.Center)
            {
                offsetX += (lineAvailableWidth - line.Width) / 2;
            }
            else if (line.paragraphOwner.HorizontalAlign == PdfStringHorizontalAlign.Right)
            {
                offsetX += lineAvailableWidth - line.Width;
            }
            return offsetX;
        }

        /// <summary>
        /// Merges each block into its left neighbour while CanMergeWith allows; j is not advanced
        /// after a merge, so a run of mergeable blocks collapses into the first block of the run.
        /// </summary>
        internal void Normalize()
        {
            int i = 0;
            int j = 1;
            while (true)
            {
                if (j >= innerBlocks.Count) { break; }

                if (innerBlocks[i].CanMergeWith(innerBlocks[j]))
                {
                    innerBlocks[i].MergeWith(innerBlocks[j]);
                    innerBlocks.RemoveAt(j);
                }
                else
                {
                    i++;
                    j = i + 1;
                }
            }
        }

        /// <summary>
        /// Walks back from the end, removing whitespace-only text blocks except the first block;
        /// the last text block with content is trimmed and ends the walk. Blocks that are not text
        /// blocks are kept and passed over.
        /// </summary>
        internal void Arrange()
        {
            for (int i = innerBlocks.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock currItem = innerBlocks[i] as PdfFormattedTextBlock;

                if (currItem != null)
                {
                    string end = currItem.Text.TrimEnd(trimmedCharacters);
                    if (end == "")
                    {
                        if (i > 0)
                        {
                            innerBlocks.RemoveAt(i);
                        }
                    }
                    else
                    {
                        currItem.Text = end;
                        break;
                    }
                }
            }
        }
    }

    internal class FormattedLineCollection : Collection<FormattedLine>
    {
        internal FormattedLineCollection() { }

        /// <summary>
        /// Plain sum of line heights that ignores paragraph spacing and line-spacing modes.
        /// </summary>
        internal double TotalHeight
        {
            get
            {
                double result = 0;
                for (int i = 0; i < Count; i++)
                {
                    result += this[i].Height;
                }
                return result;
            }
        }
    }
}
