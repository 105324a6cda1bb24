/*
 * Holds rich text as a list of paragraphs and turns it into wrapped lines for a given width.
 * WrapByBox asks each paragraph to append its lines to one shared line collection and caches that
 * collection together with the width. The Width, Height and ParagraphHeights measures read those
 * cached lines and throw until a wrap has happened. SplitByBox moves the leading lines that fit a
 * height into a new, already wrapped content and leaves the rest here, optionally rebuilding the
 * paragraphs so they start at the remaining text. PdfFormattedBlock is the base type for the
 * pieces that paragraphs and lines are made of.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.LogicalStructure;
using MivaFen.Graphics.Drawing;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Images;
using MivaFen.ErrorHandling;
using System.IO;
using MivaFen.Actions;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Base for anything placed in a formatted line. Every size defaults to zero, and no merging or
    /// space removal happens unless a subclass overrides the hooks.
    /// </summary>
    public abstract class PdfFormattedBlock
    {
        protected PdfStructureElement structureElement;
        protected PdfAction action;
        private bool skipped;

        public PdfFormattedBlock()
        {

        }

        public PdfStructureElement StructureElement
        {
            get { return this.structureElement; }
            set { this.structureElement = value; }
        }

        public PdfAction Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        /// <summary>
        /// PdfFormattedContentLine.Height takes the largest of these values over a line's blocks.
        /// </summary>
        internal virtual double MaxBBoxHeight
        {
            get { return 0; }
        }

        /// <summary>
        /// Falls back to MaxBBoxHeight, so a subclass that overrides only the height gets equal
        /// width and height.
        /// </summary>
        internal virtual double MaxBBoxWidth
        {
            get { return this.MaxBBoxHeight; }
        }

        internal virtual double Width
        {
            get { return 0; }
        }

        /// <summary>
        /// The setter discards its value here; only overriding blocks keep a separate total width.
        /// </summary>
        internal virtual double TotalWidth
        {
            get { return Width; }
            set { }
        }

        internal bool Skipped
        {
            get { return this.skipped; }
            set { this.skipped = value; }
        }

        internal virtual bool IsImmutable
        {
            get { return false; }
        }
      
        /// <summary>
        /// PdfFormattedContentLine.Reduce asks this for each adjacent pair; returning true makes
        /// the line call UpdateDirection and then drop nextBlock.
        /// </summary>
        internal virtual bool CanRemoveEmptySpaces(PdfFormattedBlock nextBlock)
        {
            return false;
        }

        internal virtual void UpdateDirection(PdfFormattedBlock nextBlock)
        {

        }

        /// <summary>
        /// Returning false keeps the block separate; only subclasses decide whether a merge
        /// happens.
        /// </summary>
        internal virtual bool TryMergeWith(Stream lineBreaksStream, byte[] lineBreaksBuffer, byte[] spaceHyphenBurffer, double defferedFirstLineIndent) 
        {
            return false;
        }
    }

    public class PdfFormattedBlockCollection : System.Collections.ObjectModel.Collection<PdfFormattedBlock>
    {
        internal PdfFormattedBlockCollection()
        {

        }
    }

    public partial class PdfFormattedContent
    {
        private PdfFormattedParagraphCollection paragraphs;
        private PdfStructureElement structureElement;
        private PdfFormattedContentLineCollection lines;
        /// <summary>
        /// The width the current lines were wrapped to. A value of -1 means not wrapped, which
        /// makes Width, Height and ParagraphHeights throw and makes the next WrapByBox rebuild the
        /// lines.
        /// </summary>
        private double width;
        /// <summary>
        /// Set to true only on the new content that SplitByBox returns.
        /// </summary>
        private bool wrappedToBox;

        public PdfFormattedContent()
        {
            this.paragraphs = new PdfFormattedParagraphCollection();
            this.width = -1;
        }

        public PdfFormattedContent(string text)
            : this(text, null)
        {
        }

        /// <summary>
        /// The text becomes a single paragraph. A non-null font is assigned to that paragraph's
        /// first block, which is cast to a text block.
        /// </summary>
        public PdfFormattedContent(string text, PdfFont font)
            : this()
        {
            if (text == null)
            {
                throw new ArgumentNullException(Strings.ArgumentCannotBeNull);
            }

            this.paragraphs.Add(new PdfFormattedParagraph(text));

            if (font != null)
            {
                (this.paragraphs[0].Blocks[0] as PdfFormattedTextBlock).Font = font;
            }
        }

        /// <summary>
        /// Copies each paragraph through PdfFormattedParagraph's copy constructor but not the wrap
        /// state or the structure element, so the copy must be wrapped before it can be measured.
        /// </summary>
        public PdfFormattedContent(PdfFormattedContent source)
        {
            this.paragraphs = new PdfFormattedParagraphCollection();

            for (int i = 0; i < source.paragraphs.Count; i++)
            {
                this.paragraphs.Add(new PdfFormattedParagraph(source.paragraphs[i]));
            }

            this.width = -1;
        }

        public PdfFormattedParagraphCollection Paragraphs
        {
            get { return this.paragraphs; }
        }

        public PdfStructureElement StructureElement
        {
            get { return this.structureElement; }
            set { this.structureElement = value; }
        }

        public double Width
        {
            get
            {
                if (this.width < 0)
                {
                    throw new InvalidOperationException(Strings.OperationIsInvalidInCurrentState);
                }

				double maxWidth = 0;
                for (int i = 0; i < this.lines.Count; i++)
                {
                    double leftIndent = this.lines[i].FirstBlock.LeftIndentation;
                    double rightIndent = this.lines[i].FirstBlock.RightIndentation;
                    if (this.lines[i].FirstBlock.HorizontalAlign == PdfStringHorizontalAlign.Justified)
                    {
                        maxWidth = Math.Max(this.width, maxWidth);
                    }
                    else
                    {
                        maxWidth = Math.Max(this.lines[i].Width + leftIndent + rightIndent, maxWidth);
                    }
                }

                return maxWidth;
            }
        }

        /// <summary>
        /// Sums line heights in order. Each paragraph's first line, and the very first line, uses
        /// its own height; later lines follow the paragraph's spacing mode; SpacingBefore and
        /// SpacingAfter are added at paragraph starts and ends. Example: three 12-high lines with
        /// Exact spacing 14 give 12 + 14 + 14 = 40, and with Multiple 1.5 they give 12 + 18 + 18 =
        /// 48.
        /// </summary>
        public double Height
        {
            get
            {
                if (this.width < 0)
                {
                    throw new InvalidOperationException(Strings.OperationIsInvalidInCurrentState);
                }

                double totalHeight = 0;
                for (int i = 0; i < this.lines.Count; i++)
                {
                    // The first line of the collection gets SpacingBefore only if it really starts
                    // its paragraph, so content split in mid-paragraph begins without it.
                    if (this.lines[i].IsFirstLineInBlock)
                    {
                        totalHeight += this.lines[i].FirstBlock.SpacingBefore;
                    }

                    if (i == 0 || this.lines[i].IsFirstLineInBlock)
                    {
                        totalHeight += this.lines[i].Height;
                    }
                    else
                    {
                        if (this.lines[i].FirstBlock.LineSpacingMode == PdfFormattedParagraphLineSpacing.Single)
                        {
                            totalHeight += this.lines[i].Height;
                        }
                        else if (this.lines[i].FirstBlock.LineSpacingMode == PdfFormattedParagraphLineSpacing.Exact)
                        {
                            totalHeight += this.lines[i].FirstBlock.LineSpacing;
                        }
                        else if (this.lines[i].FirstBlock.LineSpacingMode == PdfFormattedParagraphLineSpacing.Multiple)
                        {
                            totalHeight += (this.lines[i].Height * this.lines[i].FirstBlock.LineSpacing);
                        }
                    }

                    if (this.lines[i].IsLastLineInBlock)
                    {
                        totalHeight += this.lines[i].FirstBlock.SpacingAfter;
                    }
                }

                return totalHeight;
            }
        }

        /// <summary>
        /// Uses the same summing rules as Height, but gives one entry per paragraph start instead
        /// of one total.
        /// </summary>
        public double[] ParagraphHeights
        {
            get
            {
                if (this.width < 0)
                {
                    throw new InvalidOperationException(Strings.OperationIsInvalidInCurrentState);
                }

                int slots = 0;
                for (int i = 0; i < this.lines.Count; i++)
                {
                    if (this.lines[i].IsFirstLineInBlock || i == 0)
                    {
                        slots++;
                    }
                }

                // Sized to the larger of the paragraph count and the slot count; entries that no
                // line reaches remain 0.
                double[] heights = new double[Math.Max(this.paragraphs.Count, slots)];
                int curP = -1;
                for (int i = 0; i < this.lines.Count; i++)
                {
                    if (this.lines[i].IsFirstLineInBlock || i == 0)
                    {
                        curP++;
                        heights[curP] += this.lines[i].FirstBlock.SpacingBefore;
                    }

                    if (this.lines[i].IsFirstLineInBlock || i == 0)
                    {
                        heights[curP] += this.lines[i].Height;
                    }
                    else
                    {
                        if (this.lines[i].FirstBlock.LineSpacingMode == PdfFormattedParagraphLineSpacing.Single)
                        {
                            heights[curP] += this.lines[i].Height;
                        }
                        else if (this.lines[i].FirstBlock.LineSpacingMode == PdfFormattedParagraphLineSpacing.Exact)
                        {
                            heights[curP] += this.lines[i].FirstBlock.LineSpacing;
                        }
                        else if (this.lines[i].FirstBlock.LineSpacingMode == PdfFormattedParagraphLineSpacing.Multiple)
                        {
                            heights[curP] += (this.lines[i].Height * this.lines[i].FirstBlock.LineSpacing);
                        }
                    }

                    if (this.lines[i].IsLastLineInBlock)
                    {
                        heights[curP] += this.lines[i].FirstBlock.SpacingAfter;
                    }	
                }

                return heights;
            }
        }

        internal PdfFormattedContentLineCollection Lines
        {
            get { return this.lines; }
        }

        internal double WrappingWidth
        {
            get { return this.width; }
        }

        internal bool Wrapped
        {
            get { return this.wrappedToBox; }
        }

        public PdfFormattedContent SplitByBox(double width, double height)
        {
            return SplitByBox(width, height, false);
        }

        /// <summary>
        /// Wraps to width, reusing the cached lines when the width is unchanged, then moves the
        /// leading lines that fit height into a new content. Because the cache is kept, calling
        /// again with the same width keeps splitting the remainder, piece after piece. Returns null
        /// only when no lines are left; if no line fits, the returned content has no lines.
        /// </summary>
        public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
        {
			this.lines = WrapByBox(width);
            if (this.lines.Count == 0)
            {
                return null;
            }

            PdfFormattedContentLineCollection splitLines = new PdfFormattedContentLineCollection();
            int count = GetFirstLinesInBox(height);
            for (int i = 0; i < count; i++)
            {
                // Always taking index 0 keeps the remaining lines in order after each removal.
                splitLines.Add(this.lines[0]);
                this.lines.RemoveAt(0);
            }

            // Rebuilding the paragraphs means that a later wrap at another width starts from the
            // text still left here.
            if (updateParagraphs)
            {
                UpdateParagraphs();
            }

            PdfFormattedContent splittedFormattedContent = new PdfFormattedContent();
            // The returned piece has lines and a width, but its paragraph list is empty.
            splittedFormattedContent.SetLines(splitLines, width);
            splittedFormattedContent.wrappedToBox = true;

            return splittedFormattedContent;
        }

        /// <summary>
        /// The early return skips rewrapping for an unchanged width; WrapByBox repeats this check
        /// after mapping a width of 0.
        /// </summary>
        public void Wrap(double width)
        {
            if (this.width == width)
            {
                return;
            }
            this.lines = WrapByBox(width);
        }

		/// <summary>
		/// Forgets the wrap, so the measures throw again and the next wrap starts fresh.
		/// </summary>
		public void ClearWordWrapState()
		{
			this.width = -1;
			if (this.lines != null)
			{
				this.lines.Clear();
			}
		}

        internal void SetLines(PdfFormattedContentLineCollection lines, double width)
        {
            this.lines = lines;
            this.width = width;
        }

        /// <summary>
        /// Brings the paragraph list in line with the lines left after a split. Paragraphs whose
        /// lines were all moved out are dropped. If the first remaining line sits in the middle of
        /// a paragraph, that paragraph is replaced by a new one built from its remaining lines.
        /// </summary>
        private void UpdateParagraphs()
        {
            if (this.lines.Count == 0)
            {
                this.paragraphs.Clear();
                return;
            }

            // Stops at the paragraph that owns the first remaining line; if no paragraph matches,
            // the list ends up empty.
            while ((this.paragraphs.Count > 0) && (this.paragraphs[0] != this.lines[0].FirstBlock))
            {
                this.paragraphs.RemoveAt(0);
            }

            if (this.lines[0].IsFirstLineInBlock)
            {
                return;
            }

            PdfFormattedParagraph newParagraph = new PdfFormattedParagraph();
            PdfFormattedParagraph currentParagraph = this.lines[0].FirstBlock;
            
            for (int i = 0; i < this.lines.Count; i++)
            {
                if (this.lines[i].FirstBlock != currentParagraph)
                {
                    break;
                }

                // Repointing each line keeps the links from lines to paragraphs valid after the
                // old paragraph is replaced.
                this.lines[i].FirstBlock = newParagraph;

                // GetVisualBlocks returns the blocks in the order they were added, which differs
                // from the stored order on right-to-left lines.
                PdfFormattedBlockCollection paragraphLines = this.lines[i].GetVisualBlocks();
                for (int j = 0; j < paragraphLines.Count; j++)
                {
                    newParagraph.Blocks.Add(paragraphLines[j]);
                    PdfFormattedTextBlock ti = paragraphLines[j] as PdfFormattedTextBlock;
                    if (ti != null)
                    {
                        ti.UpdateDirection(currentParagraph.TextDirection);
                        // Each text block is made to end with NEW_LINE unless it already ends with
                        // PdfString.NewLine. The last block of a line that ended with a forced
                        // break also gets PdfString.NewLine, so that break is kept.
                        if (!ti.Text.EndsWith(PdfString.NewLine))
                        {
                            if (!ti.Text.EndsWith(NEW_LINE))
                            {
                                ti.Text = ti.Text + NEW_LINE;
                            }
                            if (j == paragraphLines.Count - 1 && this.lines[i].EndsWithLineBreak)
                            {
                                ti.Text = ti.Text + PdfString.NewLine;
                            }
                        }
                    }
                }
            }

            // The remnant continues an earlier paragraph, so it drops the first-line indent, the
            // bullet and the spacing before, and keeps the rest of the formatting.
            newParagraph.FirstLineIndent = 0;
            newParagraph.Bullet = null;
            newParagraph.SpacingBefore = 0;
            newParagraph.LineSpacing = currentParagraph.LineSpacing;
            newParagraph.LineSpacingMode = currentParagraph.LineSpacingMode;
            newParagraph.SpacingAfter = currentParagraph.SpacingAfter;
            newParagraph.LeftIndentation = currentParagraph.LeftIndentation;
            newParagraph.RightIndentation = currentParagraph.RightIndentation;
            newParagraph.HorizontalAlign = currentParagraph.HorizontalAlign;
            newParagraph.StructureElement = currentParagraph.StructureElement;
            newParagraph.TextDirection = currentParagraph.TextDirection;

            // The bullet's TotalWidth moves into the left indentation, so the text does not shift
            // left once the bullet is gone.
            if (currentParagraph.Bullet != null)
            {
                newParagraph.LeftIndentation += currentParagraph.Bullet.TotalWidth;
            }

            // At this point index 0 holds the partly consumed paragraph, so that is the one
            // replaced.
            if (this.paragraphs.Count > 0)
            {
                this.paragraphs.RemoveAt(0);
            }

            this.paragraphs.Insert(0, newParagraph);
        }

        /// <summary>
        /// A requiredWidth of 0 means reuse the current width if it is positive, and otherwise use
        /// 999999. An unchanged width returns the cached lines untouched; after a split, those are
        /// only the remainder.
        /// </summary>
        internal PdfFormattedContentLineCollection WrapByBox(double requiredWidth)
        {
			if (requiredWidth == 0)
			{
				if (this.width > 0)
				{
					requiredWidth = this.width;
				}
				else
				{
					requiredWidth = 999999;
				}
			}

			if (this.width == requiredWidth)
			{
				return this.lines;
			}

			this.width = requiredWidth;
			this.lines = new PdfFormattedContentLineCollection();
            // Each paragraph appends to the same collection, so line order follows paragraph
            // order.
            for (int i = 0; i < this.paragraphs.Count; i++)
            {
				this.paragraphs[i].Wrap(requiredWidth, this.lines);
            }

            return this.lines;
        }

        internal int GetFirstLinesInBox(double height)
        {
            double heightLeft;
            return GetFirstLinesInBox(height, out heightLeft);
        }


        /// <summary>
        /// Counts the leading lines whose cumulative height, computed as in Height, fits within
        /// height; totalHeight is the height through the last line that fits. A paragraph's
        /// SpacingAfter does not have to fit for its last line to count, but it is charged before
        /// the next line is tested. Example: height 30 and 12-high single-spaced lines give 12,
        /// then 24, then 36 fails, so the result is 2 lines with totalHeight 24.
        /// </summary>
        internal int GetFirstLinesInBox(double height, out double totalHeight)
        {
            int firstlines = 0;
            totalHeight = 0;
            double lineHeight = 0;
            double prevHeight = 0;

            for (int i = 0; i < this.lines.Count; i++)
            {
                lineHeight = 0;
                if (this.lines[i].IsFirstLineInBlock)
                {
                    lineHeight += this.lines[i].FirstBlock.SpacingBefore;
                }

                if (this.lines[i].IsFirstLineInBlock || i == 0)
                {
                    lineHeight += this.lines[i].Height;
                }
                else
                {
                    switch (this.lines[i].FirstBlock.LineSpacingMode)
                    {
                        case (PdfFormattedParagraphLineSpacing.Single):
                            lineHeight += this.lines[i].Height;
                            break;
                        case (PdfFormattedParagraphLineSpacing.Exact):
                            lineHeight += this.lines[i].FirstBlock.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            lineHeight += (this.lines[i].Height * this.lines[i].FirstBlock.LineSpacing);
                            break;
                    }
                }
                if (prevHeight + lineHeight <= height)
                {
                    totalHeight = prevHeight + lineHeight;
                    firstlines++;
                    if (this.lines[i].IsLastLineInBlock)
                    {
                        lineHeight += this.lines[i].FirstBlock.SpacingAfter;
                    }
                    prevHeight += lineHeight;
                }
                else
                {
                    break;
                }
            }

            return firstlines;
        }

        /// <summary>
        /// Joins the paragraphs' text with PdfString.NewLine between them and none after the last.
        /// </summary>
        public override string ToString()
        {
            string text = "";
            for (int i = 0; i < paragraphs.Count; i++)
            {
                if (i > 0)
                {
                    text += PdfString.NewLine;
                }
                text += paragraphs[i].ToString();
            }
            return text;
        }
    }
}
