/*
 * Lays out a list of paragraphs into lines for a given width, then measures or cuts those lines by
 * height. Wrapping, through Wrap or SplitByBox, runs StringComposeInternal. That method breaks
 * each paragraph's word groups into FormattedLine objects, sets their offsets and block layout
 * widths, and caches them in lines together with currentWidth. Height, ParagraphHeights and
 * GetLineCountByHeight then read that cache, and while currentWidth is -1 nothing has been wrapped
 * and the height properties throw. SplitByBox moves the lines that fit a height into a new content
 * object and leaves the rest here, so repeated calls at one width walk through the content part by
 * part.
 */
using System;
using System.Collections.Generic;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents a PDF formatted content. Class is used to fit content in PDF document.
    /// </summary>
    public class PdfFormattedContent
    {
        /// <summary>
        /// Whitespace stripped from the start of a paragraph's first word group, the end of its
        /// last group and the end of every composed line.
        /// </summary>
        private static readonly char[] trimmedCharacters = new char[] { '\r', '\n', ' ', '\t' };

        /// <summary>
        /// Initializes a new instance of PdfFormattedContent class.
        /// </summary>
        public PdfFormattedContent()
        {
            paragraphs = new PdfFormattedParagraphCollection();
            // -1 marks the content as not wrapped; lines stays null until the first compose or
            // SetState.
            currentWidth = -1;
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedContent class with specified source text.
        /// </summary>
        /// <param name="text">Source text content.</param>
        public PdfFormattedContent(string text) : this()
        {
            if (text == null) { throw new ArgumentNullException("text"); }

            // The whole text becomes one paragraph holding a single text block.
            paragraphs.Add(new PdfFormattedParagraph(text));
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedContent class with specified PdfFormattedContent source object.
        /// </summary>
        /// <param name="source">Source PdfFormattedContent object to be copied.</param>
        public PdfFormattedContent(PdfFormattedContent source)
        {
            paragraphs = new PdfFormattedParagraphCollection();

            // Each paragraph goes through PdfFormattedParagraph's copy constructor, which copies
            // the formatting values but shares the same block objects with the source.
            for (int i = 0; i < source.paragraphs.Count; i++)
            {
                paragraphs.Add(new PdfFormattedParagraph(source.paragraphs[i]));
            }

            // The copy starts unwrapped, whatever the wrap state of the source.
            currentWidth = -1;
        }

        private PdfFormattedParagraphCollection paragraphs;
        /// <summary>
        /// Gets the paragraphs of PdfFormattedContent.
        /// </summary>
        public PdfFormattedParagraphCollection Paragraphs
        {
            get { return paragraphs; }
        }

        private PdfStructureElement structureElement;
        /// <summary>
        /// Gets or sets the PdfStructureElement of PdfFormattedContent.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get { return structureElement; }
            set { structureElement = value; }
        }

        /// <summary>
        /// Gets the height of PdfFormattedContent.
        /// </summary>
        public double Height
        {
            get
            {
                // currentWidth is set only by composing or SetState, and ClearWordWrapState resets
                // it, so a negative value means there are no current lines to measure.
                if (currentWidth < 0)
                {
                    throw new InvalidOperationException("The Height property can be read after the Wrap method has been called with a specific width.");
                }

                double result = 0;

                // For a paragraph of two lines of height 12 with SpacingBefore 4, SpacingAfter 6
                // and Multiple spacing 1.5, the total is 4 + 12 + 12 * 1.5 + 6 = 40.
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].ContainsParagraphStart) { result += lines[i].ParagraphOwner.SpacingBefore; }

                    // The first line, and the first line of every paragraph, use their natural
                    // height; a first line that continues a split paragraph lacks the start flag,
                    // so it gets no SpacingBefore.
                    if (i == 0 || lines[i].ContainsParagraphStart)
                    {
                        result += lines[i].Height;
                    }
                    else
                    {
                        // Later lines follow the owner's mode: Exact uses LineSpacing itself as
                        // the line's height, while Multiple scales the line's own height by
                        // LineSpacing.
                        switch (lines[i].ParagraphOwner.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                result += lines[i].Height;
                                break;
                            case PdfFormattedParagraphLineSpacing.Exact:
                                result += lines[i].ParagraphOwner.LineSpacing;
                                break;
                            case PdfFormattedParagraphLineSpacing.Multiple:
                                result += lines[i].Height * lines[i].ParagraphOwner.LineSpacing;
                                break;
                        }
                    }

                    if (lines[i].ContainsParagraphEnd) { result += lines[i].ParagraphOwner.SpacingAfter; }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the heights of paragraphs in PdfFormattedContent.
        /// </summary>
        public double[] ParagraphHeights
        {
            get
            {
                if (currentWidth < 0)
                {
                    throw new InvalidOperationException("The ParagraphHeights property can be read after the Wrap method has been called with a specific width.");
                }

                // A part returned by SplitByBox has lines but no paragraphs, so slots are also
                // counted from the lines.
                int lineSlotCount = 0;
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].ContainsParagraphStart || i == 0) { lineSlotCount++; }
                }

                // Entries beyond the slots found in the lines stay 0, for example every entry when
                // lines is empty.
                double[] paragraphHeights = new double[Math.Max(paragraphs.Count, lineSlotCount)];
                int paragraphIndex = -1;

                for (int i = 0; i < lines.Count; i++)
                {
                    // Index 0 always opens a slot, so the first line of a split part starts slot 0
                    // and adds its owner's SpacingBefore even when it continues a paragraph.
                    if (lines[i].ContainsParagraphStart || i == 0)
                    {
                        paragraphIndex++;
                        paragraphHeights[paragraphIndex] += lines[i].ParagraphOwner.SpacingBefore;
                    }

                    if (lines[i].ContainsParagraphStart || i == 0)
                    {
                        paragraphHeights[paragraphIndex] += lines[i].Height;
                    }
                    else
                    {
                        // Lines after a slot's first line are measured as in Height.
                        switch (lines[i].ParagraphOwner.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                paragraphHeights[paragraphIndex] += lines[i].Height;
                                break;
                            case PdfFormattedParagraphLineSpacing.Exact:
                                paragraphHeights[paragraphIndex] += lines[i].ParagraphOwner.LineSpacing;
                                break;
                            case PdfFormattedParagraphLineSpacing.Multiple:
                                paragraphHeights[paragraphIndex] += lines[i].Height * lines[i].ParagraphOwner.LineSpacing;
                                break;
                        }
                    }

                    if (lines[i].ContainsParagraphEnd) { paragraphHeights[paragraphIndex] += lines[i].ParagraphOwner.SpacingAfter; }
                }

                return paragraphHeights;
            }
        }

        private FormattedLineCollection lines;
        internal FormattedLineCollection Lines
        {
            get { return lines; }
        }

        private double currentWidth;
        internal double CurrentWidth
        {
            get { return currentWidth; }
        }

        /// <summary>
        /// Set only on the content objects that SplitByBox returns.
        /// </summary>
        private bool isSplitedContent;
        internal bool IsSplitedContent
        {
            get { return isSplitedContent; }
        }

        /// <summary>
        /// Splits the PdfFormattedContent with specified width and height.
        /// </summary>
        /// <param name="width">Width of space in which PdfFormattedContent will be fitted.</param>
        /// <param name="height">Height of space in which PdfFormattedContent will be fitted.</param>
        /// <returns>A PdfFormattedContent which contains the content fitted into the specified space.</returns>
        public PdfFormattedContent SplitByBox(double width, double height)
        {
            return SplitByBox(width, height, false);
        }

        /// <summary>
        /// Splits the PdfFormattedContent with specified width and height.
        /// </summary>
        /// <param name="width">Width of space in which PdfFormattedContent will be fitted.</param>
        /// <param name="height">Height of space in which PdfFormattedContent will be fitted.</param>
        /// <param name="updateParagraphs">True, if paragraphs of PdfFormattedContent must be actualized after splitting. 
        /// The paragraphs must be actualized if PdfFormattedContent paragraphs are changed.</param>
        /// <returns>A PdfFormattedContent represented by the first parts of the content which were fitted into specified space.</returns>
        public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
        {
            // At an unchanged width StringComposeInternal returns the cached collection itself, so
            // the removals below consume it and the next call at that width continues with the
            // remaining lines; once all are taken, the call returns null.
            lines = StringComposeInternal(width);

            if (lines.Count == 0)
            {
                return null;
            }

            FormattedLineCollection firstPartLines = new FormattedLineCollection();
            // Counts the leading lines whose accumulated height fits; if even the first line is
            // too tall this is 0 and the returned part holds no lines.
            int linesToExtract = GetLineCountByHeight(height);

            for (int i = 0; i < linesToExtract; i++)
            {
                // Always takes index 0 because RemoveAt shifts the remaining lines up.
                firstPartLines.Add(lines[0]);
                lines.RemoveAt(0);
            }

            // Without this, paragraphs still hold the text already handed out, and that text would
            // come back if the content is recomposed at another width or after ClearWordWrapState.
            if (updateParagraphs)
            {
                RepairParagraphs();
            }

            // The returned part has no paragraphs; SetState hands it the extracted lines and the
            // width, so its height properties, and a compose at the same width, work from those
            // lines.
            PdfFormattedContent rest = new PdfFormattedContent();
            rest.SetState(firstPartLines, width);
            rest.isSplitedContent = true;

            return rest;
        }

        /// <summary>
        /// Wraps the PdfFormattedContent within the specified width.
        /// </summary>
        /// <param name="width">Width in which PdfFormattedContent will be wrapped.</param>
        public void Wrap(double width)
        {
            // Skips recomposing at the width already in effect; StringComposeInternal makes the
            // same check after it maps a zero width.
            if (currentWidth == width) { return; }

            lines = StringComposeInternal(width);
        }

        /// <summary>
        /// Clears the state of word wrap process in PdfFormattedContent.
        /// </summary>
        public void ClearWordWrapState()
        {
            // After this the height properties throw until the next wrap, and the next compose
            // rebuilds lines from paragraphs because the cached width no longer matches.
            currentWidth = -1;
            // Clears the existing collection object in place, so code holding it through Lines
            // sees it empty as well.
            if (lines != null) { lines.Clear(); }
        }

        /// <summary>
        /// Installs precomposed lines as the cache for width; a later compose at that same width
        /// returns them unchanged.
        /// </summary>
        internal void SetState(FormattedLineCollection lines, double width)
        {
            this.lines = lines;
            currentWidth = width;
        }

        /// <summary>
        /// Runs after SplitByBox has removed the leading lines and makes paragraphs begin where
        /// lines now begin. Paragraphs that were wholly handed out are dropped from the front until
        /// the owner of the first remaining line is reached, and if that line starts its paragraph
        /// nothing else changes. Otherwise the cut paragraph is replaced at index 0 by a new
        /// paragraph built from the blocks of its remaining lines.
        /// </summary>
        private void RepairParagraphs()
        {
            if (lines.Count == 0)
            {
                paragraphs.Clear();
                return;
            }

            // If the first line's owner is not in the collection, this loop empties the collection
            // and the new paragraph ends up as the only one.
            while (paragraphs.Count > 0)
            {
                if (paragraphs[0] == lines[0].ParagraphOwner)
                {
                    break;
                }
                paragraphs.RemoveAt(0);
            }

            if (lines[0].ContainsParagraphStart)
            {
                return;
            }

            PdfFormattedParagraph newStart = new PdfFormattedParagraph();

            PdfFormattedParagraph oldStart = lines[0].ParagraphOwner;

            // Only the consecutive leading lines of the cut paragraph are moved, stopping at the
            // first line of the next paragraph, and each moved line is pointed at the new
            // paragraph.
            int j = 0;
            while (j < lines.Count)
            {
                if (lines[j].ParagraphOwner != oldStart)
                {
                    break;
                }

                lines[j].ParagraphOwner = newStart;
                for (int k = 0; k < lines[j].InnerBlocks.Count; k++)
                {
                    newStart.Blocks.Add(lines[j].InnerBlocks[k]);

                    PdfFormattedTextBlock tb = lines[j].InnerBlocks[k] as PdfFormattedTextBlock;

                    if (tb != null)
                    {
                        // A trailing space keeps each line's last word apart from the next line's
                        // first word, because the Lines property joins two word blocks into one
                        // group when neither has a separator at the boundary.
                        if (!tb.Text.EndsWith(" ")) { tb.Text += " "; }
                        if (k == lines[j].InnerBlocks.Count - 1)
                        {
                            // Restores the forced break as a trailing newline, which
                            // StringComposeInternal detects at the next compose to start a new
                            // line.
                            if (lines[j].ContainsLineBreak) { tb.Text += "\r\n"; }
                        }
                    }
                }

                j++;
            }

            // The continuation is not a first line, so first-line indent, bullet and spacing
            // before are cleared, while the remaining formatting is carried over.
            newStart.FirstLineIndent = 0;
            newStart.Bullet = null;
            newStart.SpacingBefore = 0;
            newStart.LineSpacing = oldStart.LineSpacing;
            newStart.LineSpacingMode = oldStart.LineSpacingMode;
            newStart.SpacingAfter = oldStart.SpacingAfter;
            newStart.LeftIndentation = oldStart.LeftIndentation;
            newStart.RightIndentation = oldStart.RightIndentation;
            newStart.HorizontalAlign = oldStart.HorizontalAlign;
            newStart.StructureElement = oldStart.StructureElement;
            // Adding the bullet's width to the left indentation keeps the continuation text at the
            // horizontal position it had beside the old bullet; for example, indentation 10 and
            // bullet layout width 15 give 25.
            if (oldStart.Bullet != null) { newStart.LeftIndentation += oldStart.Bullet.LayoutWidth; }

            // The cut paragraph is still at index 0 after the removal loop; if the collection was
            // emptied, the new paragraph is simply inserted.
            if (paragraphs.Count > 0) { paragraphs.RemoveAt(0); }
            paragraphs.Insert(0, newStart);
        }

        /// <summary>
        /// Builds the wrapped lines for width in two passes: the first assigns each paragraph's
        /// word groups to lines, and the second merges blocks and computes offsets and block layout
        /// widths. currentWidth is set before building, so callers store the result in lines to
        /// keep the cache consistent.
        /// </summary>
        internal FormattedLineCollection StringComposeInternal(double width)
        {
            // A zero width reuses the current wrap width when one is set, and otherwise falls back
            // to the fixed width 999999.
            if (width == 0)
            {
                if (currentWidth > 0)
                {
                    width = currentWidth;
                }
                else
                {
                    width = 999999;
                }
            }

            // Same width as the cached wrap: the cached collection itself is returned, not a copy.
            if (currentWidth == width) { return lines; }

            currentWidth = width;
            int i = 0;

            double wrappingWidth = width;
            double lineLen = width;
            bool firstLine = true;
            PdfStringLayoutOptions lineOptions = new PdfStringLayoutOptions();
            FormattedLineCollection wrappedLines = new FormattedLineCollection();

            for (int j = 0; j < paragraphs.Count; j++)
            {
                wrappedLines.Add(new FormattedLine());

                wrappedLines[wrappedLines.Count - 1].ParagraphOwner = paragraphs[j];
                wrappedLines[wrappedLines.Count - 1].ContainsParagraphStart = true;

                // With width 200, indentations 10 and 10 and a bullet of width 15, wrappingWidth
                // is 165; a FirstLineIndent of 20 leaves 145 for the first line, while -20 leaves
                // 165 for it and 145 for each later line through the adjustment below.
                wrappingWidth = width - paragraphs[j].LeftIndentation - paragraphs[j].RightIndentation;

                if (paragraphs[j].Bullet != null)
                {
                    wrappingWidth -= paragraphs[j].Bullet.Width;
                    // The bullet becomes block 0 of the paragraph's first line, and the layout
                    // pass relies on that position.
                    wrappedLines[wrappedLines.Count - 1].InnerBlocks.Add(paragraphs[j].Bullet);
                }

                lineLen = wrappingWidth;

                if (paragraphs[j].FirstLineIndent >= 0)
                {
                    lineLen -= paragraphs[j].FirstLineIndent;
                }

                wrappedLines[wrappedLines.Count - 1].ContentWidth = lineLen;

                firstLine = true;

                lineOptions.HorizontalAlign = paragraphs[j].HorizontalAlign;

                List<PdfFormattedParagraphLine> paragraphLines = paragraphs[j].Lines;

                // An empty paragraph still yields one line holding a single space, so Height
                // measures a line and its spacing for it.
                if (paragraphLines.Count == 0)
                {
                    wrappedLines[wrappedLines.Count - 1].InnerBlocks.Add(new PdfFormattedTextBlock(" "));
                    wrappedLines[wrappedLines.Count - 1].ContainsParagraphEnd = true;
                }
                else
                {
                    bool endsWithBreak = false;

                    for (i = 0; i < paragraphLines.Count; i++)
                    {
                        PdfFormattedParagraphLine currLine = paragraphLines[i];

                        // A word group starts a new line when it overflows the remaining length,
                        // unless it is the paragraph's first group, or when the previous group
                        // ended with a newline. A group wider than a whole line is never broken:
                        // it lands on a fresh line of its own, and the next group again starts a
                        // new line.
                        if ((currLine.Width > lineLen && i > 0) || endsWithBreak)
                        {
                            wrappedLines.Add(new FormattedLine());
                            wrappedLines[wrappedLines.Count - 1].ParagraphOwner = paragraphs[j];
                            lineLen = wrappingWidth;

                            if (paragraphs[j].FirstLineIndent < 0)
                            {
                                lineLen += paragraphs[j].FirstLineIndent;
                            }

                            wrappedLines[wrappedLines.Count - 1].ContentWidth = lineLen;
                        }

                        PdfFormattedTextBlock first = currLine.Blocks[0];
                        PdfFormattedTextBlock last = currLine.Blocks[currLine.Blocks.Count - 1];

                        // Recorded before trimming, so a trailing newline on the last group still
                        // marks its line as ending in a break.
                        endsWithBreak = last.Text.EndsWith("\n");

                        // Only the paragraph's outer edges are trimmed here; whitespace between
                        // groups is left in place.
                        if (i == paragraphLines.Count - 1)
                        {
                            last.Text = last.Text.TrimEnd(trimmedCharacters);
                        }

                        if (firstLine)
                        {
                            first.Text = first.Text.TrimStart(trimmedCharacters);
                        }

                        lineLen -= currLine.Width;

                        firstLine = false;

                        FormattedLine wrappedLine = wrappedLines[wrappedLines.Count - 1];
                        wrappedLine.ParagraphOwner = paragraphs[j];
                        for (int n = 0; n < currLine.Blocks.Count; n++)
                        {
                            wrappedLine.InnerBlocks.Add(currLine.Blocks[n]);
                        }
                        // Assigned for every group, so each line keeps the value from its last
                        // group.
                        wrappedLine.ContainsLineBreak = endsWithBreak;
                    }
                    wrappedLines[wrappedLines.Count - 1].ContainsParagraphEnd = true;
                }
            }

            PdfFormattedBlockCollection blocks = null;

            // Second pass, one line at a time: merge adjacent blocks, drop trailing whitespace,
            // place the line, then share its width among the blocks.
            for (int h = 0; h < wrappedLines.Count; h++)
            {
                wrappedLines[h].Normalize();
                wrappedLines[h].Arrange();

                // The offset is computed from the line's natural Width after merging and trimming,
                // before any layout width is set.
                wrappedLines[h].HorizontalOffset = FormattedLine.CalculateOffsetX(wrappedLines[h], width);

                lineLen = wrappedLines[h].ContentWidth;

                blocks = wrappedLines[h].InnerBlocks;
                ((PdfFormattedTextBlock)blocks[blocks.Count - 1]).Text = ((PdfFormattedTextBlock)blocks[blocks.Count - 1]).Text.TrimEnd(trimmedCharacters);

                // Blocks without a space keep their natural width, and the ContentWidth left over
                // after them is shared among blocks containing a space in proportion to their
                // widths. For ContentWidth 100, one fixed block of 20 and space blocks of 30 and
                // 10, the remainder of 80 gives them 60 and 20.
                bool[] isAutowidth = new bool[blocks.Count];
                double totalAutowidth = 0;
                int alligableStart = 0;

                // On a paragraph's first line with a bullet, block 0 is the bullet: it gets its
                // own width and is left out of the sharing.
                if (wrappedLines[h].ContainsParagraphStart)
                {
                    if (wrappedLines[h].ParagraphOwner.Bullet != null)
                    {
                        alligableStart = 1;
                        wrappedLines[h].InnerBlocks[0].LayoutWidth = wrappedLines[h].InnerBlocks[0].Width;
                    }
                }

                for (int k = alligableStart; k < blocks.Count; k++)
                {
                    isAutowidth[k] = blocks[k].ContainsSpace;

                    if (!isAutowidth[k])
                    {
                        lineLen -= blocks[k].Width;
                    }
                    else
                    {
                        totalAutowidth += blocks[k].Width;
                    }
                }

                for (int k = alligableStart; k < blocks.Count; k++)
                {
                    if (isAutowidth[k])
                    {
                        // Reached only for auto-width blocks, so totalAutowidth has at least one
                        // width added to it.
                        blocks[k].LayoutWidth = lineLen * (blocks[k].Width / totalAutowidth);
                    }
                    else
                    {
                        blocks[k].LayoutWidth = blocks[k].Width;
                    }
                }
            }

            return wrappedLines;
        }

        /// <summary>
        /// For callers that need only the count and not the height used.
        /// </summary>
        internal int GetLineCountByHeight(double height)
        {
            double dummy = 0;
            return GetLineCountByHeight(height, out dummy);
        }

        /// <summary>
        /// Counts how many leading lines fit in height and reports in rentedHeight the height used
        /// through the last counted line. A line is tested without its paragraph's SpacingAfter,
        /// which is added only before the next line is tested. For example, with lines of height
        /// 12, Single spacing, no paragraph spacing and height 30, the totals 12 and 24 fit but 36
        /// does not, so it returns 2 with rentedHeight 24.
        /// </summary>
        internal int GetLineCountByHeight(double height, out double rentedHeight)
        {
            int linesToReduce = 0;

            rentedHeight = 0;

            double currentHeight = 0;
            double localHeight = 0;

            for (int i = 0; i < lines.Count; i++)
            {
                localHeight = 0;

                // Each line's height is computed as in the Height property.
                if (lines[i].ContainsParagraphStart) { localHeight += lines[i].ParagraphOwner.SpacingBefore; }

                if (i == 0 || lines[i].ContainsParagraphStart)
                {
                    localHeight += lines[i].Height;
                }
                else
                {
                    switch (lines[i].ParagraphOwner.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            localHeight += lines[i].Height;
                            break;
                        case PdfFormattedParagraphLineSpacing.Exact:
                            localHeight += lines[i].ParagraphOwner.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            localHeight += lines[i].Height * lines[i].ParagraphOwner.LineSpacing;
                            break;
                    }
                }

                // Stops at the first line that does not fit; later lines are not tried, even if a
                // shorter one would fit.
                if (currentHeight + localHeight > height) { break; }

                rentedHeight = currentHeight + localHeight;

                linesToReduce++;

                if (lines[i].ContainsParagraphEnd) { localHeight += lines[i].ParagraphOwner.SpacingAfter; }

                currentHeight += localHeight;
            }

            return linesToReduce;
        }

        /// <summary>
        /// Returns a string that represents PdfFormattedContent.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Paragraphs are joined with CR LF, with none after the last.
            string result = "";
            for (int i = 0; i < paragraphs.Count; i++)
            {
                if (i > 0) { result += "\r\n"; }
                result += paragraphs[i].ToString();
            }
            return result;
        }
    }
}
