/*
 * Groups PdfFormattedTextBlock objects as one line: it joins their text, sums their widths and
 * splits them into at most two lines at a width limit. Whole blocks go to the first line while
 * they fit. The first block that does not fit is cut by its own CloneReference, its head staying
 * on line one, and every later block goes to line two.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Mono
{
    internal class MenuAttribute : PdfFormattedBlock
    {
        /// <summary>
        /// Exposed directly through HideTeltanex, which CloneReference uses to fill the new lines.
        /// </summary>
        private List<PdfFormattedTextBlock> textBlocks;

        internal MenuAttribute()
        {
            this.textBlocks = new List<PdfFormattedTextBlock>();
        }

        internal List<PdfFormattedTextBlock> HideTeltanex
        {
            get { return this.textBlocks; }
        }

        internal string AllocateMethod
        {
            get
            {
                string text = "";

                // A single block's text is returned as is; no blocks gives an empty string.
                if (this.textBlocks.Count == 1)
                {
                    text = this.textBlocks[0].Text;
                }
                else
                {
                    for (int i = 0; i < this.textBlocks.Count; i++)
                    {
                        text += this.textBlocks[i].Text;
                    }
                }

                return text;
            }
        }

        internal override double ReplaceGroup
        {
            get
            {
                double width = 0;

                for (int i = 0; i < this.textBlocks.Count; i++)
                {
                    width += this.textBlocks[i].ReplaceGroup;
                }

                return width;
            }
        }

        /// <summary>
        /// Example: blocks 30, 40 and 50 wide with maxWidth 80; the first two fit (70), and the
        /// third is cut with 10 left.
        /// </summary>
        internal MenuAttribute[] CloneReference(double maxWidth)
        {
            MenuAttribute line1 = new MenuAttribute();
            MenuAttribute line2 = new MenuAttribute();

            int blockIndex = 0;

            double width = 0;

            while (blockIndex < this.textBlocks.Count && width + this.textBlocks[blockIndex].ReplaceGroup <= maxWidth)
            {
                line1.HideTeltanex.Add(this.textBlocks[blockIndex]);
                width += this.textBlocks[blockIndex].ReplaceGroup;

                blockIndex++;
            }

            if (blockIndex < this.textBlocks.Count)
            {
                double w = maxWidth - width;

                // A [null, this] result puts the whole block on line two, and a one-element [this]
                // result leaves line two empty.
                PdfFormattedTextBlock[] blocks = this.textBlocks[blockIndex].CloneReference(w);

                if (blocks[0] != null)
                {
                    line1.HideTeltanex.Add(blocks[0]);
                }

                if (blocks.Length > 1)
                {
                    line2.HideTeltanex.Add(blocks[1]);
                }

                blockIndex++;
            }

            while (blockIndex < this.textBlocks.Count)
            {
                line2.HideTeltanex.Add(this.textBlocks[blockIndex]);

                blockIndex++;
            }

            // Returns one line when nothing is left over, and two otherwise.
            if (line2.HideTeltanex.Count > 0)
            {
                MenuAttribute[] lines = new MenuAttribute[2];
                lines[0] = line1;
                lines[1] = line2;

                return lines;
            }

            return new MenuAttribute[1] { line1 };
        }

        public override string ToString()
        {
            return this.AllocateMethod;
        }
    }
}
