/*
 * Collects the formatted blocks of one line, then measures them and computes where the line starts
 * horizontally from its paragraph settings. Callers add blocks through AddBlock and read them back
 * through Blocks or GetBlocks. CompactBlocks merges neighbours and Trim strips trailing
 * whitespace. NewFormatter lets subclasses produce a fresh collector of their own kind.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.iOS
{
    internal class SelectionEditor
	{
        protected PdfFormattedBlockCollection blocks = new PdfFormattedBlockCollection();
        private bool newLine;
        private bool endLine;
        private bool layout;
        private PdfFormattedParagraph paragraph;
        private double paragraphIndent;
        private double xShift;
        /// <summary>
        /// Only BuilderTree reads these two fields; -1 and null mean no nonzero-reference run has
        /// started yet.
        /// </summary>
        protected int lastTextIndex = -1;
        protected PdfFormattedTextBlock lastTextBlock = null;

        internal SelectionEditor()
        { }

        internal PdfFormattedBlockCollection Blocks { get { return blocks;} }

        internal double TextWidth
        {
            get
            {
                double width = 0;

                for (int i = 0; i < blocks.Count; i++)
                    width += blocks[i].Width;
                
                return width;
            }
        }

        /// <summary>
        /// Tallest LineSpace among the blocks; 0 when the line is empty.
        /// </summary>
        internal double Height
        {
            get
            {
                double height = 0;

                for (int i = 0; i < blocks.Count; i++)
                    height = Math.Max(height, blocks[i].LineSpace);

                return height;
            }
        }

        internal double XOffset
        {
            get
            {
                double offset = 0;

                for (int i = 0; i < blocks.Count; i++)
                    offset += blocks[i].XOffset;

                return offset;
            }
        }

        internal bool NewLine
        {
            get { return newLine; }
            set { newLine = value; }
        }

        internal bool EndLine
        {
            get { return endLine; }
            set { endLine = value; }
        }

        internal bool Layout
        {
            get { return layout; }
            set { layout = value; }
        }

        internal PdfFormattedParagraph Paragraph
        {
            get { return paragraph; }
            set { paragraph = value; }
        }

        internal double ParagraphIndent
        {
            get { return paragraphIndent; }
            set { paragraphIndent = value; }
        }

        internal double XShift
        {
            get { return xShift; }
            set { xShift = value; }
        }

        internal virtual PdfFormattedBlockCollection GetBlocks()
        { return blocks; }

        internal static double GetXOffset(SelectionEditor formatter, double fontHeight)
        {
            // Bullet width counts only when endLine is false.
            double line = formatter.paragraph.Bullet != null && !formatter.endLine ? formatter.paragraph.Bullet.Width : 0;
            // fontHeight serves here as the full available width, reduced by both indents and the
            // bullet.
            double lineWidth = fontHeight - formatter.paragraph.LeftIndentation - formatter.paragraph.RightIndentation - line;
            double xShift = formatter.paragraph.LeftIndentation + line;

            // With endLine true, only a non-negative FirstLineIndent is added. With endLine false,
            // a negative one is subtracted, which shifts right by its magnitude.
            if (formatter.endLine)
            {
                if (formatter.paragraph.FirstLineIndent >= 0)
                    xShift += formatter.paragraph.FirstLineIndent;
            }

            if (!formatter.endLine)
            {
                if (formatter.paragraph.FirstLineIndent < 0)
                    xShift -= formatter.paragraph.FirstLineIndent;
            }

            // Example: fontHeight 200, indents 10 and 10, bullet 20, endLine false,
            // FirstLineIndent -5 gives lineWidth 160 and xShift 35. Right alignment with XOffset
            // 100 then yields 95.
            if (formatter.paragraph.HorizontalAlign == PdfStringHorizontalAlign.Center)
                xShift += (lineWidth - formatter.XOffset) / 2;
            else if (formatter.paragraph.HorizontalAlign == PdfStringHorizontalAlign.Right)
                xShift = xShift + lineWidth - formatter.XOffset;

            return xShift;
        }

        internal virtual void AddBlock(PdfFormattedBlock block)
        {
            blocks.Add(block);
        }

        internal void CompactBlocks()
        {
            int i = 0;
            // i is the block absorbing its neighbours. After a merge, j keeps its value because
            // RemoveAt shifts the next block into place. Empty or single-block lists skip the
            // loop.
            for (int j = 1; j < blocks.Count;)
            {
                if (blocks[i].CanMerge(blocks[j]))
                {
                    blocks[i].Merge(blocks[j]);
                    blocks.RemoveAt(j);
                }
                else
                {
                    i++;
                    j = i + 1;
                }
            }
        }

        internal virtual void Trim()
        {
            PdfFormattedTextBlock block;

            // Walks backward from the last block and stops at the first text block still holding
            // text. Non-text blocks in between are kept.
            for (int i = blocks.Count - 1; i >= 0; i--)
            {
                block = blocks[i] as PdfFormattedTextBlock;

                if (block != null)
                {
                    block.Trim(new char[] { ' ', '\r', '\n', '\t' });

                    if (block.Text == "")
                    {
                        // An emptied block at index 0 is kept, so the collection does not lose
                        // every block this way.
                        if (i > 0)
                            blocks.RemoveAt(i);
                    }
                    else
                        break;
                }
            }
        }

        /// <summary>
        /// BuilderTree overrides this, so the factory keeps the subclass's ordering behaviour.
        /// </summary>
        internal virtual SelectionEditor NewFormatter()
        { return new SelectionEditor(); }
	}
}
