/*
 * Holds rich text as a list of paragraphs and lays it out into lines. WrapLines asks each
 * paragraph to append its lines for a given width to one shared line collection and records that
 * width, and Width, Height and ParagraphHeights measure those lines. SplitByBox wraps the content,
 * moves the leading lines that fit a box height into a new content object and keeps the rest here.
 * It can also rebuild the first paragraph so the rest starts as a proper paragraph. A stored width
 * of -1 marks the content as not wrapped, and the measuring members throw until a wrap has
 * happened.
 */
using System;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.iOS;
using MivaFen.Core;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents formatted (rich) text.
    /// </summary>
    public class PdfFormattedContent
    {
        /// <summary>
        /// Source paragraphs. UpdateParagraphs trims and rewrites them after a split; wrapping only
        /// reads them.
        /// </summary>
        PdfFormattedParagraphCollection paragraphs;

        PdfStructureElement structureElement;

        // fields valid only if blocks formatted (wrapped)
        FormattedLineCollection blocks;
        /// <summary>
        /// Width of the last wrap, or -1 when no valid wrap exists. WrapLines compares against it
        /// to reuse the cached lines.
        /// </summary>
        double lastWrappedToWidth;

        /// <summary>
        /// Set only on the content object that SplitByBox returns.
        /// </summary>
        bool isSplitPart = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        public PdfFormattedContent()
        {
            paragraphs = new PdfFormattedParagraphCollection();
            // -1 is the "not wrapped" sentinel that Width, Height and ParagraphHeights check
            // before reading the lines.
            lastWrappedToWidth = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        /// <param name="text">The text of the content.</param>
        public PdfFormattedContent(String text)
            : this(text, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        /// <param name="text">The text of the content.</param>
        /// <param name="font">The font of the text.</param>
        public PdfFormattedContent(string text, PdfFont font)
            : this()
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // The content starts with a single paragraph built from the whole text.
            this.paragraphs.Add(new PdfFormattedParagraph(text));

            // The font goes on the first block of that paragraph; with a null font the block keeps
            // whatever font it was created with.
            if (font != null)
            {
                (this.paragraphs[0].Blocks[0] as PdfFormattedTextBlock).Font = font;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        /// <param name="source">The content to copy the paragraphs from.</param>
        public PdfFormattedContent(PdfFormattedContent source)
        {
            paragraphs = new PdfFormattedParagraphCollection();

            // Each paragraph is rebuilt through the paragraph copy constructor. The structure
            // element and any wrapped lines are not carried over.
            for (int i = 0; i < source.paragraphs.Count; i++)
            {
                this.paragraphs.Add(new PdfFormattedParagraph(source.paragraphs[i]));
            }

            // The copy starts unwrapped, so it must be wrapped before it is measured.
            lastWrappedToWidth = -1;
        }

        #region Public Members
        /// <summary>
        /// Gets the paragraphs collection.
        /// </summary>
        /// <value>The paragraphs.</value>
        public PdfFormattedParagraphCollection Paragraphs
        {
            get
            {
                return paragraphs;
            }
        }

        /// <summary>
        /// Gets or sets the structure element for this content.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return structureElement;
            }
            set
            {
                structureElement = value;
            }
        }

        /// <summary>
        /// Gets formatted content width.
        /// </summary>
        /// <value>The width.</value>
        public double Width
        {
            get
            {
                // Lines exist only after Wrap, WrapLines, SplitByBox or SetLines; before that the
                // sentinel is still -1.
                if (lastWrappedToWidth < 0)
                {
                    throw new InvalidOperationException("Can't get formatted content width becouse formatted content was not wrapped.");
                }

                double width = 0;

                double leftIndent, rightIndent;

                for (int i = 0; i < blocks.Count; i++)
                {
                    leftIndent = blocks[i].OwnerParagraph.LeftIndentation;
                    rightIndent = blocks[i].OwnerParagraph.RightIndentation;

                    // A justified line is counted as filling the whole wrap width, whatever its
                    // own width is.
                    if (blocks[i].OwnerParagraph.HorizontalAlign == PdfStringHorizontalAlign.Justified)
                    {
                        width = Math.Max(lastWrappedToWidth, width);
                    }
                    else
                    {
                        // Other lines count their own width plus both paragraph indents, and the
                        // largest wins. For example, a 150-wide line with indents 10 and 5 gives
                        // 165.
                        width = Math.Max(blocks[i].Width + leftIndent + rightIndent, width);
                    }
                }
                return width;
            }
        }

        /// <summary>
        /// Gets formatted content height.
        /// </summary>
        /// <value>The height.</value>
        public double Height
        {
            get
            {
                if (lastWrappedToWidth < 0)
                {
                    throw new InvalidOperationException("Can't get formatted content height becouse formatted content was not wrapped.");
                }

                double height = 0.0;

                for (int i = 0; i < blocks.Count; i++)
                {
                    // Spacing before is added only on a line that really starts a paragraph. A
                    // continued first line left over from a split gets none.
                    if (blocks[i].IsParagraphStart)
                    {
                        height += blocks[i].OwnerParagraph.SpacingBefore;
                    }

                    // The first line, and each paragraph's first line, always uses its own height,
                    // because line spacing only sets the distance from the line above.
                    if (i == 0 || blocks[i].IsParagraphStart)
                    {
                        height += blocks[i].Height;
                    }
                    else
                    {
                        // For later lines, Single uses the line height and Exact uses LineSpacing
                        // as a fixed value. Multiple scales the height, so a 12-high line with
                        // LineSpacing 1.5 adds 18.
                        switch (blocks[i].OwnerParagraph.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                height += blocks[i].Height;
                                break;
                            case PdfFormattedParagraphLineSpacing.Exact:
                                height += blocks[i].OwnerParagraph.LineSpacing;
                                break;
                            case PdfFormattedParagraphLineSpacing.Multiple:
                                height += (blocks[i].Height * blocks[i].OwnerParagraph.LineSpacing);
                                break;
                        }
                    }

                    // Spacing after is added once, on the line that closes the paragraph.
                    if (blocks[i].IsParagraphEnd)
                    {
                        height += blocks[i].OwnerParagraph.SpacingAfter;
                    }
                }

                return height;
            }
        }

        /// <summary>
        /// Gets the height of every paragraph in Paragraphs array.
        /// </summary>
        /// <value>The paragraph heights.</value>
        public double[] ParagraphHeights
        {
            get
            {
                if (lastWrappedToWidth < 0)
                {
                    throw new InvalidOperationException("Can't get formatted content height becouse formatted content was not wrapped.");
                }

                // The first line always opens an entry, even when it continues a paragraph begun
                // before a split.
                int paragraphCount = 0;
                for (int i = 0; i < blocks.Count; i++)
                {
                    if (blocks[i].IsParagraphStart || i == 0)
                    {
                        paragraphCount++;
                    }
                }

                // The array holds at least one entry per source paragraph. Entries past the
                // counted line groups stay 0.
                double[] heights = new double[Math.Max(this.paragraphs.Count, paragraphCount)];

                int paragraphIndex = -1;

                for (int i = 0; i < blocks.Count; i++)
                {
                    // Unlike Height, the first line here also gets its paragraph's SpacingBefore
                    // when it is not a paragraph start.
                    if (blocks[i].IsParagraphStart || i == 0)
                    {
                        paragraphIndex++;
                        heights[paragraphIndex] += blocks[i].OwnerParagraph.SpacingBefore;
                    }

                    if (blocks[i].IsParagraphStart || i == 0)
                    {
                        heights[paragraphIndex] += blocks[i].Height;
                    }
                    else
                    {
                        switch (blocks[i].OwnerParagraph.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                heights[paragraphIndex] += blocks[i].Height;
                                break;
                            case PdfFormattedParagraphLineSpacing.Exact:
                                heights[paragraphIndex] += blocks[i].OwnerParagraph.LineSpacing;
                                break;
                            case PdfFormattedParagraphLineSpacing.Multiple:
                                heights[paragraphIndex] += (blocks[i].Height * blocks[i].OwnerParagraph.LineSpacing);
                                break;
                        }
                    }

                    if (blocks[i].IsParagraphEnd)
                    {
                        heights[paragraphIndex] += blocks[i].OwnerParagraph.SpacingAfter;
                    }
                }

                return heights;
            }
        }

        /// <summary>
        /// Split formated tect to two parts by box
        /// </summary>
        /// <param name="width">The width of box</param>
        /// <param name="height">The height of box</param>
        /// <returns>The content with the lines that fit the box, or null if there are no lines.</returns>
        public PdfFormattedContent SplitByBox(double width, double height)
        {
            return SplitByBox(width, height, false);
        }

        /// <summary>
        /// Split formated tect to two parts by box
        /// </summary>
        /// <param name="width">The width of box</param>
        /// <param name="height">The height of box</param>
        /// <param name="updateParagraphs">Update paragraphs</param>
        /// <returns>The content with the lines that fit the box, or null if there are no lines.</returns>
        public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
        {

            // Reuses the cached lines when the width is unchanged. Repeated calls with the same
            // width therefore keep splitting off the lines left over from the previous call.
            this.blocks = WrapLines(width);

            // Returns null only when there are no lines at all. If lines exist but none fit, the
            // result is an empty content.
            if (blocks.Count == 0)
            {
                return null;
            }

            FormattedLineCollection remainblocks = new FormattedLineCollection();

            // Counts leading lines until the first one that would overflow the height.
            int number = GetFittingLineCount(height);
            for (int i = 0; i < number; i++)
            {

                // The fitting lines are taken from the front, so this object keeps only the lines
                // that did not fit.
                remainblocks.Add(this.blocks[0]);
                this.blocks.RemoveAt(0);
            }

            // Done after the removal, so UpdateParagraphs sees only the remaining lines.
            if (updateParagraphs)
            {
                UpdateParagraphs();
            }

            PdfFormattedContent FormContentRemain = new PdfFormattedContent();
            // The returned object has no paragraphs, only the moved lines and the wrap width. Its
            // measuring members work at once, but a wrap at a different width would rebuild it
            // from its empty paragraph list.
            FormContentRemain.SetLines(remainblocks, width);
            FormContentRemain.isSplitPart = true;
            return FormContentRemain;

        }

        /// <summary>
        /// Wraps the formatted content on specified maximal width and caches result.
        /// </summary>
        /// <param name="width">The maximal width.</param>
        public void Wrap(double width)
        {
            // Compared exactly, so any change in width triggers a full rewrap.
            if (lastWrappedToWidth == width)
            {
                return;
            }

            blocks = WrapLines(width);
        }

        /// <summary>
        /// Clears the word wrap state.
        /// </summary>
        public void ClearWordWrapState()
        {
            // Resets the sentinel so the next wrap rebuilds the lines even at the same width.
            lastWrappedToWidth = -1;
            if (blocks != null)
            {
                blocks.Clear();
            }
        }
        #endregion

        #region Internal Members

        internal FormattedLineCollection Lines
        {
            get
            {
                return blocks;
            }
        }

        internal double LastWrappedToWidth
        {
            get
            {
                return lastWrappedToWidth;
            }
        }

        internal bool IsSplitPart
        {
            get
            {
                return isSplitPart;
            }
        }

        /// <summary>
        /// Installs ready-made lines and marks the content as wrapped to lastwidth without touching
        /// the paragraphs.
        /// </summary>
        internal void SetLines(FormattedLineCollection blocks, double lastwidth)
        {
            this.blocks = blocks;
            this.lastWrappedToWidth = lastwidth;
        }

        /// <summary>
        /// Makes the paragraph list match the lines left after a split. It drops paragraphs whose
        /// lines are all gone and, when the first remaining line is mid-paragraph, replaces that
        /// paragraph with one built from the remaining lines.
        /// </summary>
        private void UpdateParagraphs()
        {
            // With no lines left, nothing of the text remains here.
            if (blocks.Count == 0)
            {
                paragraphs.Clear();
                return;
            }

            // Drops paragraphs from the front until the owner of the first remaining line is
            // reached. If that owner is not in the list, every paragraph is dropped.
            while (paragraphs.Count > 0)
            {
                if (paragraphs[0] == blocks[0].OwnerParagraph)
                {
                    break;
                }
                paragraphs.RemoveAt(0);
            }

            // The first line already starts its paragraph, so the paragraph can stay as it is.
            if (blocks[0].IsParagraphStart)
            {
                return;
            }

            // Gathers the blocks of every remaining line still owned by the cut paragraph and
            // moves those lines over to a new paragraph.
            PdfFormattedParagraph newparaghraph = new PdfFormattedParagraph();
            PdfFormattedParagraph oldparagraph = blocks[0].OwnerParagraph;

            for (int i = 0; i < blocks.Count; i++)
            {
                if (blocks[i].OwnerParagraph != oldparagraph)
                {
                    break;
                }

                // new owner
                blocks[i].OwnerParagraph = newparaghraph;
                // GetBlocks gives the line's blocks. For a right-to-left line that is its reading
                // order, not its stored visual order.
                PdfFormattedBlockCollection newSplitBlocks = blocks[i].GetBlocks();
                for (int j = 0; j < newSplitBlocks.Count; j++)
                {
                    // add to new paragraph
                    newparaghraph.Blocks.Add(newSplitBlocks[j]);
                    PdfFormattedTextBlock textBlock = newSplitBlocks[j] as PdfFormattedTextBlock;
                    if (textBlock != null)
                    {
                        // Each text block takes on the old paragraph's direction.
                        textBlock.ApplyTextDirection(oldparagraph.TextDirection);
                        // Text already ending in the NavigateProcess(25235) value is left alone.
                        // Otherwise the NavigateProcess(18973) value is appended when missing.
                        if (textBlock.Text.EndsWith(SelectionResolver.NavigateProcess(25235)) == false)
                        {
                            if (textBlock.Text.EndsWith(SelectionResolver.NavigateProcess(18973)) == false)
                            {
                                textBlock.Text = textBlock.Text + SelectionResolver.NavigateProcess(18973);
                            }

                            // The last block of a line that ended with a line break also gets the
                            // NavigateProcess(25235) value.
                            if (j == newSplitBlocks.Count - 1)
                            {
                                if (blocks[i].EndsWithLineBreak)
                                {
                                    textBlock.Text = textBlock.Text + SelectionResolver.NavigateProcess(25235);
                                }
                            }
                        }
                    }


                }
            }

            // The continuation takes the old layout but drops first-line indent, bullet and
            // spacing before, which belong to the part already split off.
            newparaghraph.FirstLineIndent = 0;
            newparaghraph.Bullet = null;
            newparaghraph.SpacingBefore = 0;
            newparaghraph.LineSpacing = oldparagraph.LineSpacing;
            newparaghraph.LineSpacingMode = oldparagraph.LineSpacingMode;
            newparaghraph.SpacingAfter = oldparagraph.SpacingAfter;
            newparaghraph.LeftIndentation = oldparagraph.LeftIndentation;
            newparaghraph.RightIndentation = oldparagraph.RightIndentation;
            newparaghraph.HorizontalAlign = oldparagraph.HorizontalAlign;
            newparaghraph.StructureElement = oldparagraph.StructureElement;

            newparaghraph.TextDirection = oldparagraph.TextDirection;

            // The bullet width is added to the left indent, so the continued text lines up with
            // the text after the bullet, not with the bullet itself.
            if (oldparagraph.Bullet != null)
            {
                newparaghraph.LeftIndentation += oldparagraph.Bullet.Width;
            }

            // Index 0 holds the old paragraph after the trimming loop, unless that loop emptied
            // the list.
            if (paragraphs.Count > 0)
            {
                paragraphs.RemoveAt(0);
            }

            paragraphs.Insert(0, newparaghraph);

        }

        internal FormattedLineCollection WrapLines(double width)
        {
            // Zero means "no limit". It reuses the last wrap width if there is one, else a large
            // finite width.
            if (width == 0)
            {
                if (lastWrappedToWidth > 0)
                {
                    width = lastWrappedToWidth;
                }
                else
                {
                    // workaround: use 999999 instead double.MaxValue, becouse Adobe Acrobat return error messege by this value.
                    width = 999999;
                }
            }

            // Returns the cached lines unchanged; SplitByBox may already have shortened them.
            if (lastWrappedToWidth == width) return blocks;

            this.lastWrappedToWidth = width;

            // A new collection is made each time, so line collections handed out earlier are not
            // changed by a rewrap.
            this.blocks = new FormattedLineCollection();

            for (int g = 0; g < this.paragraphs.Count; g++)
            {
                // Each paragraph appends its own lines in order, so line order follows paragraph
                // order.
                this.paragraphs[g].Update(width, this.blocks);
            }

            return blocks;
        }

        internal int GetFittingLineCount(double maxHeight)
        {
            double totalHeight = 0;
            return GetFittingLineCount(maxHeight, out totalHeight);
        }

        /// <summary>
        /// Uses the same height rules as Height. For example, with maxHeight 30 and three Single
        /// lines of 12 and no spacing, the totals run 12, 24, then 36 breaks, giving 2 and
        /// totalHeight 24.
        /// </summary>
        internal int GetFittingLineCount(double maxHeight, out double totalHeight)
        {
            int blockCount = 0;
            totalHeight = 0.0;

            double height = 0.0;
            double lastTotalHeight = 0.0;

            for (int i = 0; i < blocks.Count; i++)
            {
                height = 0.0;

                if (blocks[i].IsParagraphStart)
                {
                    height += blocks[i].OwnerParagraph.SpacingBefore;
                }

                if (i == 0 || blocks[i].IsParagraphStart)
                {
                    height += blocks[i].Height;
                }
                else
                {
                    switch (blocks[i].OwnerParagraph.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            height += blocks[i].Height;
                            break;
                        case PdfFormattedParagraphLineSpacing.Exact:
                            height += blocks[i].OwnerParagraph.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            height += (blocks[i].Height * blocks[i].OwnerParagraph.LineSpacing);
                            break;
                    }
                }

                // The fit test runs before spacing after is added, so a line fits even when its
                // paragraph's trailing spacing would overflow.
                if (lastTotalHeight + height > maxHeight) break;

                // totalHeight leaves out the trailing spacing of the last fitting line.
                totalHeight = lastTotalHeight + height;
                blockCount++;


                // Spacing after still counts toward the position of the next line.
                if (blocks[i].IsParagraphEnd)
                {
                    height += blocks[i].OwnerParagraph.SpacingAfter;
                }

                lastTotalHeight += height;
            }
            return blockCount;
        }

        #endregion

        /// <summary>
        /// Returns the text of the formatted content.
        /// </summary>
        /// <returns>The text of all paragraphs.</returns>
        public override string ToString()
        {
            string text = "";

            // Paragraph texts are joined with the NavigateProcess(82325) value placed between
            // them, not after the last one.
            for (int i = 0; i < paragraphs.Count; i++)
            {
                if (i > 0)
                {
                    text += SelectionResolver.NavigateProcess(82325);
                }

                text += paragraphs[i].ToString();
            }

            return text;
        }
    }
}
