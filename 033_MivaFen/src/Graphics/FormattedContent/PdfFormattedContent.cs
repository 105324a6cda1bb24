/*
 * Holds a list of paragraphs, breaks them into lines at a chosen width and keeps those lines
 * together with the width they were built for. WrapAt builds the line collection by having each
 * paragraph append its lines in order. Width, Height and ParagraphHeights then measure those
 * stored lines, and they throw until a width has been set. SplitByBox wraps the content, counts
 * how many leading lines fit a given height and moves them into a new content object. It can also
 * rebuild the paragraph list so that the leftover lines start a fresh paragraph. A wrap width of
 * -1 marks the unwrapped state, and ClearWordWrapState returns to it.
 */
using System;

using MivaFen.LogicalStructure;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents formatted content made of paragraphs.
    /// </summary>
    public class PdfFormattedContent
    {
        #region Fields

        /// <summary>
        /// Paragraphs in document order; WrapAt walks them from index 0, and
        /// RemoveProcessedParagraphLines trims them from the front.
        /// </summary>
        PdfFormattedParagraphCollection m_Paragraphs;

        PdfStructureElement m_StructureElement;

        /// <summary>
        /// Lines from the last wrap, each pointing back to its Source paragraph; null until WrapAt
        /// or SetWrappedLines assigns it.
        /// </summary>
        Uwp.FormattedLineCollection m_LineCollection;

        /// <summary>
        /// Width the stored lines were built for; -1 means no valid wrap, and the measuring
        /// properties check this before touching m_LineCollection.
        /// </summary>
        double m_WrapWidth;

        /// <summary>
        /// Set to true only on contents returned by SplitByBox.
        /// </summary>
        bool m_IsOverflowing;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes new instance of PdfFormattedContent.
        /// </summary>
        public PdfFormattedContent()
        {
            m_Paragraphs = new PdfFormattedParagraphCollection();
            // -1 makes Width, Height and ParagraphHeights throw, and makes the first WrapAt build
            // lines for any positive width.
            m_WrapWidth = -1;
        }

        /// <summary>
        /// Initializes new instance of PdfFormattedContent with a single text block.
        /// </summary>
        /// <param name="text">Text value.</param>
        public PdfFormattedContent(string text) : this(text, null)
        {
        }

        /// <summary>
        /// Initializes new instance of PdfFormattedContent with a single text block.
        /// </summary>
        /// <param name="text">Text value.</param>
        /// <param name="font">Font used to draw the text.</param>
        public PdfFormattedContent(string text, PdfFont font) : this()
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // The paragraph is built from the text, and the font is then set on that paragraph's
            // first block, cast to a text block.
            m_Paragraphs.Add(new PdfFormattedParagraph(text));

            if (font != null)
            {
                (m_Paragraphs[0].Blocks[0] as PdfFormattedTextBlock).Font = font;
            }
        }

        /// <summary>
        /// Initializes new instance of PdfFormattedContent based on existing PdfFormattedContent passed as a source.
        /// </summary>
        /// <param name="source">Source PdfFormattedContent.</param>
        public PdfFormattedContent(PdfFormattedContent source)
        {
            // Each paragraph is copied through PdfFormattedParagraph's own constructor; the line
            // cache and structure element are not carried over, and the wrap width is reset, so
            // the copy must be wrapped before it is measured.
            m_Paragraphs = new PdfFormattedParagraphCollection();
            for (int i = 0; i < source.m_Paragraphs.Count; i++)
            {
                m_Paragraphs.Add(new PdfFormattedParagraph(source.m_Paragraphs[i]));
            }

            m_WrapWidth = -1;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets paragraphs collection.
        /// </summary>
        public PdfFormattedParagraphCollection Paragraphs
        {
            get
            {
                return m_Paragraphs;
            }
        }

        /// <summary>
        /// Gets or sets logical structure element.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get
            {
                return m_StructureElement;
            }
            set
            {
                m_StructureElement = value;
            }
        }

        /// <summary>
        /// Gets width of the content.
        /// </summary>
        public double Width
        {
            get
            {
                // Throws unless a non-negative wrap width has been stored by WrapAt or
                // SetWrappedLines.
                if (m_WrapWidth < 0)
                {
                    throw new InvalidOperationException("The Width property can be read after the Wrap method has been called with a specific width.");
                }

                double result = 0;

                double paragraphLeftIndentation, paragraphRightIndentation;

                // Takes the widest line plus its paragraph's left and right indentation; a line of
                // a justified paragraph counts as the whole wrap width. Example: wrap width 200, a
                // left-aligned line of 150 with indentations 10 and 10 gives 170, and any
                // justified line raises it to 200; no lines gives 0.
                for (int i = 0; i < m_LineCollection.Count; i++)
                {
                    paragraphLeftIndentation = m_LineCollection[i].Source.LeftIndentation;
                    paragraphRightIndentation = m_LineCollection[i].Source.RightIndentation;

                    if (m_LineCollection[i].Source.HorizontalAlign == PdfStringHorizontalAlign.Justified)
                    {
                        result = Math.Max(m_WrapWidth, result);
                    }
                    else
                    {
                        result = Math.Max(m_LineCollection[i].Width + paragraphLeftIndentation + paragraphRightIndentation, result);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets height of the content.
        /// </summary>
        public double Height
        {
            get
            {
                if (m_WrapWidth < 0)
                {
                    throw new InvalidOperationException("The Height property can be read after the Wrap method has been called with a specific width.");
                }

                double result = 0;

                // Sums SpacingBefore for each line opening a paragraph, the ascent for the first
                // line, and the mode-dependent advance for the other lines, then SpacingAfter on
                // each last line. Example: a two-line paragraph with ascent 10, Multiple spacing
                // 1.5, before 4 and after 6 gives 4 + 10 + 15 + 6 = 35. A first line that
                // continues a split paragraph adds its ascent but no SpacingBefore.
                for (int i = 0; i < m_LineCollection.Count; i++)
                {
                    if (m_LineCollection[i].IsNewParagraph)
                    {
                        result += m_LineCollection[i].Source.SpacingBefore;
                    }

                    if (i == 0 || m_LineCollection[i].IsNewParagraph)
                    {
                        result += m_LineCollection[i].LineAscent;
                    }
                    else
                    {
                        // Single advances by the ascent, Exact by the fixed LineSpacing, and
                        // Multiple by the ascent times LineSpacing; any other mode adds nothing
                        // for the line.
                        switch (m_LineCollection[i].Source.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                result += m_LineCollection[i].LineAscent;
                                break;

                            case PdfFormattedParagraphLineSpacing.Exact:
                                result += m_LineCollection[i].Source.LineSpacing;
                                break;

                            case PdfFormattedParagraphLineSpacing.Multiple:
                                result += m_LineCollection[i].LineAscent * m_LineCollection[i].Source.LineSpacing;
                                break;
                        }
                    }

                    if (m_LineCollection[i].IsLastLine)
                    {
                        result += m_LineCollection[i].Source.SpacingAfter;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets paragraph heights.
        /// </summary>
        public double[] ParagraphHeights
        {
            get
            {
                if (m_WrapWidth < 0)
                {
                    throw new InvalidOperationException("The ParagraphHeights property can be read after the Wrap method has been called with a specific width.");
                }

                // One slot per paragraph, or per paragraph start in the lines when there are more;
                // a line is counted into the slot that was current when its paragraph started.
                int slotCount = 0;
                for (int i = 0; i < m_LineCollection.Count; i++)
                {
                    if (m_LineCollection[i].IsNewParagraph || i == 0)
                    {
                        slotCount++;
                    }
                }

                // The array takes the larger of the two counts, so paragraphIndex stays in range;
                // slots past the last line's paragraph stay 0.
                double[] result = new double[Math.Max(m_Paragraphs.Count, slotCount)];

                int paragraphIndex = -1;

                for (int i = 0; i < m_LineCollection.Count; i++)
                {
                    if (m_LineCollection[i].IsNewParagraph || i == 0)
                    {
                        paragraphIndex++;

                        result[paragraphIndex] += m_LineCollection[i].Source.SpacingBefore;
                    }

                    if (m_LineCollection[i].IsNewParagraph || i == 0)
                    {
                        result[paragraphIndex] += m_LineCollection[i].LineAscent;
                    }
                    else
                    {
                        switch (m_LineCollection[i].Source.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                result[paragraphIndex] += m_LineCollection[i].LineAscent;
                                break;

                            case PdfFormattedParagraphLineSpacing.Exact:
                                result[paragraphIndex] += m_LineCollection[i].Source.LineSpacing;
                                break;

                            case PdfFormattedParagraphLineSpacing.Multiple:
                                result[paragraphIndex] += m_LineCollection[i].LineAscent * m_LineCollection[i].Source.LineSpacing;
                                break;
                        }
                    }

                    // A paragraph's SpacingAfter is charged to its own slot, so the slots sum to
                    // the total height apart from the line-0 difference noted above.
                    if (m_LineCollection[i].IsLastLine)
                    {
                        result[paragraphIndex] += m_LineCollection[i].Source.SpacingAfter;
                    }
                }

                return result;
            }
        }

        internal Uwp.FormattedLineCollection LineCollection
        {
            get
            {
                return m_LineCollection;
            }
        }

        internal double WrapWidth
        {
            get
            {
                return m_WrapWidth;
            }
        }

        /// <summary>
        /// True only on a result of SplitByBox.
        /// </summary>
        internal bool IsOverflowing
        {
            get
            {
                return m_IsOverflowing;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Splits the PdfFormattedContent into part that can be contained by a rectangular box and rest of the content.
        /// </summary>
        /// <param name="width">Box width.</param>
        /// <param name="height">Box height.</param>
        /// <returns>PdfFormattedContent holding the lines that fit in the box, the remaining lines stay in this instance; null if there is no content.</returns>
        public PdfFormattedContent SplitByBox(double width, double height)
        {
            // Passes false, so the paragraphs keep all their text even though the lines that fit
            // are removed from the line cache.
            return SplitByBox(width, height, false);
        }

        /// <summary>
        /// Splits the PdfFormattedContent into part that can be contained by a rectangular box and rest of the content.
        /// </summary>
        /// <param name="width">Box width.</param>
        /// <param name="height">Box height.</param>
        /// <param name="updateParagraphs">Flag indicating whether paragraphs collection should be updated.</param>
        /// <returns>PdfFormattedContent holding the lines that fit in the box, the remaining lines stay in this instance; null if there is no content.</returns>
        public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
        {
            // WrapAt reuses the cached lines when the width matches the last wrap; a width of 0
            // means the last positive wrap width.
            m_LineCollection = WrapAt(width);

            // With no lines nothing is moved, and null is returned.
            if (m_LineCollection.Count == 0)
            {
                return null;
            }

            // The count of leading lines whose running height fits; it may be 0, giving a result
            // with no lines while this instance keeps them all.
            int lineCounterHeight = CalculateLineCountPerHeight(height);

            Uwp.FormattedLineCollection linesToPreserve = new Uwp.FormattedLineCollection();
            // Removing index 0 each time moves lines in order; m_WrapWidth is left as it was, so
            // later calls at the same width work on the remaining lines without rewrapping.
            for (int i = 0; i < lineCounterHeight; i++)
            {
                linesToPreserve.Add(m_LineCollection[0]);
                m_LineCollection.RemoveAt(0);
            }

            // Without this step, a later wrap at another width rebuilds from all original
            // paragraphs, including the text already moved out.
            if (updateParagraphs)
            {
                RemoveProcessedParagraphLines();
            }

            PdfFormattedContent result = new PdfFormattedContent();

            // The result carries the lines as a finished wrap at the same width and has no
            // paragraphs, so Width and Height work on it, but wrapping it at another width yields
            // no lines.
            result.SetWrappedLines(linesToPreserve, width);
            result.m_IsOverflowing = true;

            return result;
        }

        /// <summary>
        /// Wraps content at a specified width.
        /// </summary>
        /// <param name="width">Width of the rectangle.</param>
        public void Wrap(double width)
        {
            // Equal widths keep the existing lines; otherwise WrapAt decides, including the
            // handling of 0.
            if (m_WrapWidth == width)
            {
                return;
            }

            m_LineCollection = WrapAt(width);
        }

        /// <summary>
        /// Clears wrap state.
        /// </summary>
        public void ClearWordWrapState()
        {
            // -1 forces the next wrap to rebuild; Clear empties the collection in place, so a
            // caller holding it through LineCollection also sees it empty.
            m_WrapWidth = -1;

            if (m_LineCollection != null)
            {
                m_LineCollection.Clear();
            }
        }

        /// <summary>
        /// Installs lines built elsewhere as the cache and leaves m_Paragraphs alone, so
        /// measurements follow these lines only.
        /// </summary>
        internal void SetWrappedLines(Uwp.FormattedLineCollection linesToPreserve, double preserveWidth)
        {
            m_LineCollection = linesToPreserve;
            m_WrapWidth = preserveWidth;
        }

        private void RemoveProcessedParagraphLines()
        {
            // No lines remain, so every paragraph has been consumed.
            if (m_LineCollection.Count == 0)
            {
                m_Paragraphs.Clear();
                return;
            }

            // Drops leading paragraphs that no remaining line belongs to, stopping at the owner of
            // the first remaining line; if none matches, the list ends up empty.
            while (m_Paragraphs.Count > 0)
            {
                if (m_Paragraphs[0] != m_LineCollection[0].Source)
                {
                    m_Paragraphs.RemoveAt(0);
                    continue;
                }

                break;
            }

            // The first remaining line starts its paragraph, so that paragraph is still whole and
            // is kept as it is.
            if (m_LineCollection[0].IsNewParagraph)
            {
                return;
            }

            // Otherwise the first remaining line is mid-paragraph: a new paragraph is built from
            // only the remaining lines of that paragraph, so rewrapping does not repeat moved
            // text.
            PdfFormattedParagraph tempParagraph = new PdfFormattedParagraph();

            PdfFormattedParagraph sourceParagraph = m_LineCollection[0].Source;
            for (int i = 0; i < m_LineCollection.Count; i++)
            {
                // Only lines of the split paragraph are gathered; lines of later paragraphs keep
                // their own sources.
                if (m_LineCollection[i].Source != sourceParagraph)
                {
                    break;
                }

                // Repointing Source lets later passes match m_Paragraphs[0] against the lines.
                m_LineCollection[i].Source = tempParagraph;

                // Blocks come in the order defined by the line's own type; the right-to-left line
                // type walks its stored blocks from the end.
                var blocks = m_LineCollection[i].GetOrderedBlocks();

                for (int j = 0; j < blocks.Count; j++)
                {
                    tempParagraph.Blocks.Add(blocks[j]);

                    PdfFormattedTextBlock formattedTextBlock = blocks[j] as PdfFormattedTextBlock;

                    if (formattedTextBlock != null)
                    {
                        formattedTextBlock.ApplyTextDirection(sourceParagraph.TextDirection);

                        // Text blocks from separate lines get a trailing space so that words do
                        // not run together once rejoined. The last block of a line followed by a
                        // paragraph break also gets a newline. Example: lines "Hello" and "world"
                        // become "Hello " and "world ".
                        if (!formattedTextBlock.Text.EndsWith("\n"))
                        {
                            if (!formattedTextBlock.Text.EndsWith(" "))
                            {
                                formattedTextBlock.Text += " ";
                            }

                            if (j == blocks.Count - 1)
                            {
                                if (m_LineCollection[i].NewParagraphAfter)
                                {
                                    formattedTextBlock.Text += "\n";
                                }
                            }
                        }
                    }
                }
            }

            // The continuation has no first-line indent, bullet or space before it. The bullet's
            // width is added to the left indentation so its lines stay in the same place. Example:
            // left indentation 20 and bullet width 12 give 32.
            tempParagraph.FirstLineIndent = 0;
            tempParagraph.Bullet = null;
            tempParagraph.SpacingBefore = 0;
            tempParagraph.LineSpacing = sourceParagraph.LineSpacing;
            tempParagraph.LineSpacingMode = sourceParagraph.LineSpacingMode;
            tempParagraph.SpacingAfter = sourceParagraph.SpacingAfter;
            tempParagraph.LeftIndentation = sourceParagraph.LeftIndentation;
            tempParagraph.RightIndentation = sourceParagraph.RightIndentation;
            tempParagraph.HorizontalAlign = sourceParagraph.HorizontalAlign;
            tempParagraph.StructureElement = sourceParagraph.StructureElement;
            tempParagraph.TextDirection = sourceParagraph.TextDirection;
            if (sourceParagraph.Bullet != null)
            {
                tempParagraph.LeftIndentation += sourceParagraph.Bullet.TotalWidth;
            }

            // After the loop above, index 0 is the partly consumed paragraph, which the new one
            // replaces.
            if (m_Paragraphs.Count > 0)
            {
                m_Paragraphs.RemoveAt(0);
            }

            m_Paragraphs.Insert(0, tempParagraph);
        }

        internal Uwp.FormattedLineCollection WrapAt(double width)
        {
            // A width of 0 falls back to the last positive wrap width, and otherwise to 999999.
            if (width == 0)
            {
                if (m_WrapWidth > 0)
                {
                    width = m_WrapWidth;
                }
                else
                {
                    width = 999999;
                }
            }

            // A cache hit returns the same collection object, which callers such as SplitByBox
            // then modify.
            if (m_WrapWidth == width)
            {
                return m_LineCollection;
            }

            // The width is stored before the lines are built, and each paragraph appends its lines
            // to the shared new collection.
            m_WrapWidth = width;
            m_LineCollection = new Uwp.FormattedLineCollection();

            for (int i = 0; i < m_Paragraphs.Count; i++)
            {
                m_Paragraphs[i].AdjustLineWidth(width, m_LineCollection);
            }

            return m_LineCollection;
        }

        internal int CalculateLineCountPerHeight(double height)
        {
            // The pending height is discarded.
            double nextLineAddititionalHeight = 0;
            return CalculateLineCountPerHeight(height, out nextLineAddititionalHeight);
        }

        /// <summary>
        /// Uses the same per-line height rule as Height and counts lines while the running total
        /// fits. It stops at the first line that does not fit, so later shorter lines are not
        /// counted. A paragraph's SpacingAfter is added after the fit test and so need not fit.
        /// pendingHeight ends as the total through the last fitting line, without its trailing
        /// SpacingAfter. Example: height 25, ascent 10, Single spacing: 10 fits, 20 fits, 30 does
        /// not, giving 2 lines and a pendingHeight of 20.
        /// </summary>
        internal int CalculateLineCountPerHeight(double height, out double pendingHeight)
        {
            int result = 0;
            pendingHeight = 0;

            double tempHeight = 0;
            double lastValidHeight = 0;

            for (int i = 0; i < m_LineCollection.Count; i++)
            {
                tempHeight = 0;

                if (m_LineCollection[i].IsNewParagraph)
                {
                    tempHeight += m_LineCollection[i].Source.SpacingBefore;
                }

                if (i == 0 || m_LineCollection[i].IsNewParagraph)
                {
                    tempHeight += m_LineCollection[i].LineAscent;
                }
                else
                {
                    switch (m_LineCollection[i].Source.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            tempHeight += m_LineCollection[i].LineAscent;
                            break;

                        case PdfFormattedParagraphLineSpacing.Exact:
                            tempHeight += m_LineCollection[i].Source.LineSpacing;
                            break;

                        case PdfFormattedParagraphLineSpacing.Multiple:
                            tempHeight += m_LineCollection[i].LineAscent * m_LineCollection[i].Source.LineSpacing;
                            break;
                    }
                }

                // Written as a negated <=, so a NaN height stops at the first line and returns 0.
                if (!(lastValidHeight + tempHeight <= height))
                {
                    break;
                }

                pendingHeight = lastValidHeight + tempHeight;

                result++;

                if (m_LineCollection[i].IsLastLine)
                {
                    tempHeight += m_LineCollection[i].Source.SpacingAfter;
                }

                lastValidHeight += tempHeight;
            }

            return result;
        }

        /// <summary>
        /// Returns text value.
        /// </summary>
        /// <returns>Returns content text value.</returns>
        public override string ToString()
        {
            // Paragraph texts are joined with CRLF and have no trailing separator; no paragraphs
            // gives an empty string.
            string result = "";
            for (int i = 0; i < m_Paragraphs.Count; i++)
            {
                if (i > 0)
                {
                    result += "\r\n";
                }
                result += m_Paragraphs[i].ToString();
            }
            return result;
        }
        #endregion
    }
}
