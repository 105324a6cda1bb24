/*
 * Represents one wrapped line as an ordered collection of blocks, with flags that tie it to its
 * paragraph. Height is the tallest block box and Width is the sum of the block widths.
 * GetHorizontalOffset turns the paragraph's indents, bullet and alignment into the line's x
 * position. The left-to-right and right-to-left subclasses reorder blocks as they are added, so
 * that text runs in the other direction keep their own inner order; the right-to-left line returns
 * the added order through GetVisualBlocks. Clone creates a new, empty line of the same subclass
 * and copies no blocks.
 */
using System;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics;

namespace MivaFen.Graphics.FormattedContent
{
	internal class PdfFormattedContentLine
    {
        protected PdfFormattedBlockCollection blocks;
        private bool endsWithLineBreak;
        private bool lastParagraphBlockIndicator;
        private bool firstParagraphBlockIndicator;
        private PdfFormattedParagraph paragraph;
        /// <summary>
        /// The last added text block that has inner blocks; its direction decides where the next
        /// block of the opposite direction goes.
        /// </summary>
        protected PdfFormattedTextBlock fontTextBlock;
        private double availableWidth;
        private double offset;
        /// <summary>
        /// Insert position for a run of text in the line's opposite direction; it stays -1 until
        /// such a run begins.
        /// </summary>
        protected int numOfExtendedFormattedTextBlocks;

        internal PdfFormattedContentLine()
        {
            blocks = new PdfFormattedBlockCollection();
            numOfExtendedFormattedTextBlocks = -1;
            fontTextBlock = null;
        }

        internal PdfFormattedBlockCollection Blocks
        {
            get { return this.blocks; }
        }

        internal double Height
        {
            get
            {
                double height = 0;
                for (int i = 0; i < this.blocks.Count; i++)
                {
                    height = Math.Max(height, this.blocks[i].MaxBBoxHeight);
                }
                return height;
            }
        }

        internal double MaxBBoxWidth
        {
            get
            {
                double maxWidth = 0;
                for (int i = 0; i < this.blocks.Count; i++)
                {
                    maxWidth = Math.Max(maxWidth, this.blocks[i].MaxBBoxWidth);
                }
                return maxWidth;
            }
        }

        internal double Width
        {
            get
            {
                double width = 0;
                for (int i = 0; i < this.blocks.Count; i++)
                {
                    width += this.blocks[i].Width;
                }
                return width;
            }
        }

        internal bool EndsWithLineBreak
        {
            get { return this.endsWithLineBreak; }
            set { this.endsWithLineBreak = value; }
        }

        internal bool IsFirstLineInBlock
        {
            get { return this.firstParagraphBlockIndicator; }
            set { this.firstParagraphBlockIndicator = value; }
        }

        internal bool IsLastLineInBlock
        {
            get { return this.lastParagraphBlockIndicator; }
            set { this.lastParagraphBlockIndicator = value; }
        }

        /// <summary>
        /// The paragraph the line came from; UpdateParagraphs repoints it when a split paragraph is
        /// rebuilt.
        /// </summary>
        internal PdfFormattedParagraph FirstBlock
        {
            get { return this.paragraph; }
            set { this.paragraph = value; }
        }

        internal double AvailableWidth
        {
            get { return this.availableWidth; }
            set { this.availableWidth = value; }
        }

        internal double Offset
        {
            get { return this.offset; }
            set { this.offset = value; }
        }

        internal virtual PdfFormattedBlockCollection GetVisualBlocks()
        {
            return this.blocks;
        }

        /// <summary>
        /// Returns x measured from the box's left edge. The bullet width is added only on lines
        /// after a paragraph's first line. A positive first-line indent shifts only the first line,
        /// and a negative one shifts every later line right by its size. Example: width 300,
        /// indents 20 and 10, a first line with indent 15, centered, line width 200: contentWidth
        /// is 270, and x = 20 + 15 + (270 - 200) / 2 = 70.
        /// </summary>
        internal static double GetHorizontalOffset(PdfFormattedContentLine line, double width)
        {
            double bulletWidth;
            if ((line.FirstBlock.Bullet == null) || line.IsFirstLineInBlock)
            {
                bulletWidth = 0;
            }
            else
            {
                bulletWidth = line.FirstBlock.Bullet.Width;
            }

            // The first-line indent is added to x but not subtracted from contentWidth.
            double contentWidth = width - line.FirstBlock.LeftIndentation - line.FirstBlock.RightIndentation - bulletWidth;
            double x = line.FirstBlock.LeftIndentation + bulletWidth;
            if (line.IsFirstLineInBlock)
            {
                if (line.FirstBlock.FirstLineIndent >= 0)
                {
                    x += line.FirstBlock.FirstLineIndent;
                }
            }
            if (!line.IsFirstLineInBlock)
            {
                if (line.FirstBlock.FirstLineIndent < 0)
                {
                    x -= line.FirstBlock.FirstLineIndent;
                }
            }

            if (line.FirstBlock.HorizontalAlign == PdfStringHorizontalAlign.Center)
            {
                x += (contentWidth - line.Width) / 2;
            }
            else if (line.FirstBlock.HorizontalAlign == PdfStringHorizontalAlign.Right)
            {
                x = x + contentWidth - line.Width;
            }

            return x;
        }

        internal virtual void AddFormattedBlock(PdfFormattedBlock block)
        {
            this.blocks.Add(block);
        }

        /// <summary>
        /// Walks adjacent pairs. When the block at currentIndex accepts the next one,
        /// UpdateDirection runs, the next block is removed, and the same block is then tested
        /// against its new neighbour; otherwise the pair moves forward. With the base class hooks,
        /// nothing is removed.
        /// </summary>
        internal void Reduce()
        {
            int currentIndex = 0;
            int index = 1;
            while (index < this.blocks.Count)
            {
                if (blocks[currentIndex].CanRemoveEmptySpaces(blocks[index]))
                {
                    blocks[currentIndex].UpdateDirection(blocks[index]);
                    blocks.RemoveAt(index);
                }
                else
                {
                    currentIndex++;
                    index = currentIndex + 1;
                }
            }
        }

        /// <summary>
        /// Walks back from the end of the line and trims trailing spaces, tabs and line breaks from
        /// text blocks. A block left empty is removed unless it is at index 0, and the walk stops
        /// at the first text block that still has text. Non-text blocks are passed over.
        /// </summary>
        internal virtual void RemoveEmptyTextInTheEnd()
        {
            for (int i = this.blocks.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock textBlock = this.blocks[i] as PdfFormattedTextBlock;
                if (textBlock != null)
                {
                    textBlock.RemoveExtraSpacesInTheEnd(new char[] { ' ', '\r', '\n', '\t' });

                    if (textBlock.Text == "")
                    {
                        if (i > 0)
                        {
                            this.blocks.RemoveAt(i);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        internal virtual PdfFormattedContentLine Clone()
        {
            return new PdfFormattedContentLine();
        }
    }

    internal class PdfFormattedContentLineLTRLang : PdfFormattedContentLine
    {
        internal PdfFormattedContentLineLTRLang()
        {

        }

        /// <summary>
        /// Left-to-right text is appended. A right-to-left block that follows left-to-right text,
        /// or that is the first text on the line, is appended and its index remembered; one that
        /// follows right-to-left text is inserted at that index, so the run is stored reversed.
        /// Example: adding L1, R1, R2, L2 stores L1, R2, R1, L2.
        /// </summary>
        internal override void AddFormattedBlock(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock formattedTextBlock = block as PdfFormattedTextBlock;
            if (formattedTextBlock != null)
            {
                // Text blocks with no inner blocks, like other block types, are appended and leave
                // fontTextBlock unchanged.
                if (formattedTextBlock.Blocks.Count > 0)
                {
                    if (formattedTextBlock.Blocks[0].TextDirection == PdfTextDirection.LeftToRight)
                    {
                        this.blocks.Add(formattedTextBlock);
                    }
                    else
                    {
                        if ((this.fontTextBlock == null) || (this.fontTextBlock.Blocks[0].TextDirection == PdfTextDirection.LeftToRight))
                        {
                            this.blocks.Add(formattedTextBlock);
                            this.numOfExtendedFormattedTextBlocks = this.blocks.Count - 1;
                        }
                        else
                        {
                            this.blocks.Insert(this.numOfExtendedFormattedTextBlocks, formattedTextBlock);
                        }
                    }
                    this.fontTextBlock = formattedTextBlock;
                }
                else
                {
                    this.blocks.Add(block);
                }
            }
            else
            {
                this.blocks.Add(block);
            }
        }

        internal override PdfFormattedContentLine Clone()
        {
            return new PdfFormattedContentLineLTRLang();
        }
    }

    internal class PdfFormattedContentLineRTLLang : PdfFormattedContentLine
    {
        internal PdfFormattedContentLineRTLLang()
        {

        }

        /// <summary>
        /// Mirrors the left-to-right rules. Right-to-left text goes to the front, and a
        /// left-to-right run is inserted after its own earlier blocks, so it stays in the order it
        /// was added. Example: adding R1, L1, L2, R2 stores R2, L1, L2, R1.
        /// </summary>
        internal override void AddFormattedBlock(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock formattedTextBlock = block as PdfFormattedTextBlock;
            if (formattedTextBlock != null)
            {
                if (formattedTextBlock.Blocks.Count > 0)
                {
                    if (formattedTextBlock.Blocks[0].TextDirection == PdfTextDirection.RightToLeft)
                    {
                        this.blocks.Insert(0, formattedTextBlock);
                    }
                    else
                    {
                        if (this.fontTextBlock == null)
                        {
                            this.blocks.Insert(0, formattedTextBlock);
                            // The next block of this run goes just after this one.
                            this.numOfExtendedFormattedTextBlocks = 1;
                        }
						else if (this.fontTextBlock.Blocks[0].TextDirection == PdfTextDirection.RightToLeft)
                        {
                            this.blocks.Insert(0, formattedTextBlock);
                            this.numOfExtendedFormattedTextBlocks = 1;
                        }
                        else
                        {
                            this.blocks.Insert(this.numOfExtendedFormattedTextBlocks, formattedTextBlock);
                            this.numOfExtendedFormattedTextBlocks++;
                        }
                    }
                    this.fontTextBlock = formattedTextBlock;
                }
                else
                {
                    this.blocks.Add(block);
                }
            }
            else
            {
                this.blocks.Add(block);
            }
        }

        /// <summary>
        /// Here the most recently added text sits near the front, so trimming walks forward and
        /// strips leading characters. Empty blocks other than the one at index 0 are removed, and
        /// the walk stops at the first text block that still has text.
        /// </summary>
        internal override void RemoveEmptyTextInTheEnd()
        {
            for (int i = 0; i < this.blocks.Count; i++)
            {
                PdfFormattedTextBlock textBlock = this.blocks[i] as PdfFormattedTextBlock;
                if (textBlock != null)
                {
                    textBlock.RemoveExtraSpacesInTheBeginning(new char[] { ' ', '\r', '\n', '\t' });

                    if (textBlock.Text == "")
                    {
                        if (i > 0)
                        {
                            this.blocks.RemoveAt(i);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        internal override PdfFormattedContentLine Clone()
        {
            return new PdfFormattedContentLineRTLLang();
        }

        /// <summary>
        /// Walks the stored blocks from last to first and reapplies the left-to-right insertion
        /// rule, which undoes the reversal made while adding. Example: stored R2, L1, L2, R1 comes
        /// back as R1, L1, L2, R2, the order they were added.
        /// </summary>
        internal override PdfFormattedBlockCollection GetVisualBlocks()
        {
            PdfFormattedBlockCollection activity = new PdfFormattedBlockCollection();

            PdfFormattedTextBlock formattedTextBlock = null;
            int numOfExtendedFormattedTextBlocks = 0;
            for (int i = this.blocks.Count - 1; i >= 0; i--)
            {
                PdfFormattedTextBlock textBlock = this.blocks[i] as PdfFormattedTextBlock;
                if (textBlock != null)
                {
                    if (textBlock.Blocks[0].TextDirection == PdfTextDirection.RightToLeft)
                    {
                        activity.Add(textBlock);
                    }
                    else
                    {
                        if (formattedTextBlock == null)
                        {
                            activity.Add(textBlock);
                            numOfExtendedFormattedTextBlocks = activity.Count - 1;
                        }
						else if (formattedTextBlock.Blocks[0].TextDirection == PdfTextDirection.RightToLeft)
                        {
                            activity.Add(textBlock);
                            numOfExtendedFormattedTextBlocks = activity.Count - 1;
                        }
                        else
                        {
                            activity.Insert(numOfExtendedFormattedTextBlocks, textBlock);
                        }

                    }
                    formattedTextBlock = textBlock;
                }
                else
                {
                    activity.Add(this.blocks[i]);
                }
            }

            return activity;
        }
    }
}
