/*
 * Holds an ordered line of text blocks, measures the line as the sum of their widths, and breaks
 * it at an available width into a fitting part and a remaining part. Split takes whole blocks
 * greedily, then hands the first block that does not fit to PdfFormattedTextBlock.Split for a
 * character-level cut.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Represents line of PdfFormattedTextBlocsk objects.
    /// </summary>
    class AssemblyOptions : PdfFormattedBlock
    {
        /// <summary>
        /// Blocks in the order they were added; Split keeps this order in both parts.
        /// </summary>
        System.Collections.Generic.List<PdfFormattedTextBlock> blocks;

        internal AssemblyOptions()
        {
            this.blocks = new System.Collections.Generic.List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Gets blocks.
        /// </summary>
        internal System.Collections.Generic.List<PdfFormattedTextBlock> Blocks
        {
            get
            {
                return this.blocks;
            }
        }

        /// <summary>
        /// Gets concatenated text.
        /// </summary>
        internal string Text
        {
            get
            {
                string text = "";

                // A single block's text is returned directly; otherwise the texts are joined in
                // block order, which gives an empty string when there are no blocks.
                if (this.blocks.Count == 1)
                {
                    text = blocks[0].Text;
                }
                else
                {
                    for (int i = 0; i < blocks.Count; i++)
                    {
                        text += blocks[i].Text;
                    }
                }

                return text;
            }
        }

        /// <summary>
        /// Gets the rendered width of the line.
        /// </summary>
        internal override double RenderWidth
        {
            get
            {
                double result = 0;

                for (int i = 0; i < this.blocks.Count; i++)
                {
                    result += this.blocks[i].RenderWidth;
                }

                return result;
            }
        }

        /// <summary>
        /// Splits block to pieces.
        /// </summary>
        /// <param name="availableWidth"></param>
        /// <returns></returns>
        internal AssemblyOptions[] Split(double availableWidth)
        {
            AssemblyOptions part1 = new AssemblyOptions();
            AssemblyOptions part2 = new AssemblyOptions();

            int index = 0;
            double width = 0;
            // Whole blocks are taken while the running width stays within availableWidth. Widths
            // 30, 40 and 50 with 80 available take the first two and leave 10 for the third.
            while (index < this.blocks.Count && width + this.blocks[index].RenderWidth <= availableWidth)
            {
                part1.Blocks.Add(this.blocks[index]);
                width += this.blocks[index].RenderWidth;
                index++;
            }

            if (index < this.blocks.Count)
            {
                double availableWidthForBlock = availableWidth - width;
                MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock[] splittedBlocks = this.blocks[index].Split(availableWidthForBlock);

                // A null first element means nothing of that block fit. A single element means the
                // block fit by characters and goes whole to part1.
                if (splittedBlocks[0] != null)
                {
                    part1.Blocks.Add(splittedBlocks[0]);
                }

                if (splittedBlocks.Length > 1)
                {
                    part2.Blocks.Add(splittedBlocks[1]);
                }
                // The split block is consumed either way, so the remaining blocks go to part2
                // unchanged.
                index++;
            }

            while (index < this.blocks.Count)
            {
                part2.Blocks.Add(this.blocks[index]);
                index++;
            }

            // A single-element result means the whole line fits in part1.
            if (part2.Blocks.Count > 0)
            {
                return new AssemblyOptions[] { part1, part2 };
            }

            return new AssemblyOptions[] { part1 };
        }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
