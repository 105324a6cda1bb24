/*
 * Lays out paragraphs of formatted text as lines wrapped to a width, then measures those lines or
 * splits them to fit a box. The paragraphs are the source. SplitTextFile wraps them into a line
 * list that is cached together with its width, and Width, Height and ParagraphHeights read that
 * cached list, so Wrap or SplitByBox has to run before any of them. SplitByBox moves the leading
 * lines that fit a height into a new line-only content object and keeps the rest here, optionally
 * rewriting the paragraphs to match. A _width of -1 means no wrap is cached, and
 * ClearWordWrapState returns to that state.
 */
using System;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents formatted text.
    /// </summary>
    public class PdfFormattedContent
    {
        private PdfFormattedParagraphCollection _paragraphs;
        private PdfStructureElement _structureElement;
        private ToolbarLoader _otherToolbar; // formatted paragaphs wrapped by width
        /// <summary>
        /// Width that the cached lines were wrapped to; -1 means no wrap is cached, and the
        /// measuring properties throw until one exists.
        /// </summary>
        private double _width;
        /// <summary>
        /// Set only on objects returned by SplitByBox, which hold lines but no paragraphs.
        /// </summary>
        private bool _splitted;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        public PdfFormattedContent()
        {
            _paragraphs = new PdfFormattedParagraphCollection();
            // -1 marks the content as not yet wrapped.
            _width = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public PdfFormattedContent(string text)
            : this(text, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        public PdfFormattedContent(string text, PdfFont font)
            : this()
        {
            // A null text is rejected before any paragraph is created, so no partial content is
            // left behind.
            if (text == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(68857));
            }

            _paragraphs.Add(new PdfFormattedParagraph(text));

            // The font goes onto the first block of the single new paragraph. The as cast gives
            // null if that block is not a PdfFormattedTextBlock.
            if (font != null)
            {
                (_paragraphs[0].Blocks[0] as PdfFormattedTextBlock).Font = font;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFormattedContent"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public PdfFormattedContent(PdfFormattedContent source)
        {
            // Each paragraph is copied through the paragraph copy constructor. The structure
            // element, the cached lines and the split flag are not carried over.
            _paragraphs = new PdfFormattedParagraphCollection();

            for (int i = 0; i < source._paragraphs.Count; i++)
            {
                _paragraphs.Add(new PdfFormattedParagraph(source._paragraphs[i]));
            }

            // The copy always starts unwrapped, so it has to be wrapped before it can be measured.
            _width = -1;
        }

        /// <summary>
        /// Gets the paragraphs.
        /// </summary>
        /// <value>The paragraphs.</value>
        public PdfFormattedParagraphCollection Paragraphs
        {
            get
            {
                return _paragraphs;
            }
        }

        /// <summary>
        /// Gets or sets the structure element.
        /// </summary>
        /// <value>The structure element.</value>
        public PdfStructureElement StructureElement
        {
            get
            {
                return _structureElement;
            }

            set
            {
                _structureElement = value;
            }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width
        {
            get
            {
                // Throws when no wrap is cached, including after ClearWordWrapState.
                if (_width < 0)
                {
                    throw new InvalidOperationException(FunctionResolver.OpenNode(89227));
                }

                double width = 0;

                double leftIndentation, rightIndentation;

                // The result is the widest line. With no lines it is 0.
                for (int i = 0; i < _otherToolbar.Count; i++)
                {
                    leftIndentation = _otherToolbar[i].SortCommand.LeftIndentation;
                    rightIndentation = _otherToolbar[i].SortCommand.RightIndentation;

                    // A justified line is treated as spanning the whole wrap width, whatever its
                    // own content width.
                    if (_otherToolbar[i].SortCommand.HorizontalAlign == PdfStringHorizontalAlign.Justified)
                    {
                        width = Math.Max(_width, width);
                    }
                    else
                    {
                        // Any other line counts its SearchView value plus both indentations. For
                        // example, 200 + 10 + 20 gives 230, while a justified line at a wrap width
                        // of 300 gives 300.
                        width = Math.Max((_otherToolbar[i].SearchView + leftIndentation + rightIndentation), width);
                    }
                }

                return width;
            }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public double Height
        {
            get
            {
                if (_width < 0)
                {
                    throw new InvalidOperationException(FunctionResolver.OpenNode(89411));
                }

                double height = 0;

                // Example: three lines, each with OpenReference 12, under Multiple spacing with
                // LineSpacing 1.5. The first line has SplitTeltanex set and SpacingBefore 6, and
                // the last has PrintCommand set and SpacingAfter 4. The sum is 6 + 12 + 18 + 18 +
                // 4 = 58.
                for (int i = 0; i < _otherToolbar.Count; i++)
                {
                    // Lines with SplitTeltanex set add their paragraph's SpacingBefore and always
                    // count their full OpenReference height.
                    if (_otherToolbar[i].SplitTeltanex)
                    {
                        height += _otherToolbar[i].SortCommand.SpacingBefore;
                    }

                    if (i == 0 || _otherToolbar[i].SplitTeltanex)
                    {
                        height += _otherToolbar[i].OpenReference;
                    }
                    else
                    {
                        // Continuation lines follow the paragraph's spacing mode. A mode other
                        // than these three adds nothing for the line.
                        switch (_otherToolbar[i].SortCommand.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                height += _otherToolbar[i].OpenReference;
                                break;
                            case PdfFormattedParagraphLineSpacing.Exact:
                                height += _otherToolbar[i].SortCommand.LineSpacing;
                                break;
                            case PdfFormattedParagraphLineSpacing.Multiple:
                                height += _otherToolbar[i].OpenReference * _otherToolbar[i].SortCommand.LineSpacing;
                                break;
                        }
                    }

                    // SpacingAfter is added only for lines with PrintCommand set.
                    if (_otherToolbar[i].PrintCommand)
                    {
                        height += _otherToolbar[i].SortCommand.SpacingAfter;
                    }
                }

                return height;
            }
        }

        /// <summary>
        /// Height of individual paragraphs.
        /// </summary>
        /// <value>The paragraph heights.</value>
        public double[] ParagraphHeights
        {
            get
            {
                if (_width < 0)
                {
                    throw new InvalidOperationException(FunctionResolver.OpenNode(89597));
                }

                // There is one slot per paragraph. A part returned by SplitByBox has lines but no
                // paragraphs, so slots are also counted from the lines. With no lines every slot
                // stays 0.
                int slotCount = 0;
                for (int i = 0; i < _otherToolbar.Count; i++)
                {
                    if (_otherToolbar[i].SplitTeltanex || i == 0) { slotCount++; }
                }

                // Slots for paragraphs beyond the last line group stay 0.
                double[] heights = new double[Math.Max(_paragraphs.Count, slotCount)];
                int parI = -1;

                for (int i = 0; i < _otherToolbar.Count; i++)
                {
                    // Unlike in Height, the first line adds SpacingBefore here even when
                    // SplitTeltanex is not set.
                    if (_otherToolbar[i].SplitTeltanex || i == 0)
                    {
                        parI++;
                        heights[parI] += _otherToolbar[i].SortCommand.SpacingBefore;
                    }

                    // From here each line adds to its slot by the same rules as Height. For
                    // example, lines flagged first, none, SplitTeltanex, none fill slots 0, 0, 1,
                    // 1.
                    if (_otherToolbar[i].SplitTeltanex || i == 0)
                    {
                        heights[parI] += _otherToolbar[i].OpenReference;
                    }
                    else
                    {
                        switch (_otherToolbar[i].SortCommand.LineSpacingMode)
                        {
                            case PdfFormattedParagraphLineSpacing.Single:
                                heights[parI] += _otherToolbar[i].OpenReference;
                                break;
                            case PdfFormattedParagraphLineSpacing.Exact:
                                heights[parI] += _otherToolbar[i].SortCommand.LineSpacing;
                                break;
                            case PdfFormattedParagraphLineSpacing.Multiple:
                                heights[parI] += _otherToolbar[i].OpenReference * _otherToolbar[i].SortCommand.LineSpacing;
                                break;
                        }
                    }

                    if (_otherToolbar[i].PrintCommand)
                    {
                        heights[parI] += _otherToolbar[i].SortCommand.SpacingAfter;
                    }
                }

                return heights;
            }
        }

        /// <summary>
        /// The cached wrapped lines, or null before the first wrap.
        /// </summary>
        internal ToolbarLoader ExtractDisk
        {
            get
            {
                return _otherToolbar;
            }
        }

        /// <summary>
        /// The cached wrap width, or -1 when no wrap is cached.
        /// </summary>
        internal double EnableMenu
        {
            get
            {
                return _width;
            }
        }

        /// <summary>
        /// Force the instance to rebuild the wrapped internal tokens based on the updatable access to the exposed formatted parharaphs
        /// </summary>
        public void ClearWordWrapState()
        {
            // Resetting the width stops SplitTextFile from returning the cached lines, so the next
            // wrap rebuilds them from the current paragraphs.
            _width = -1;
            // The null check covers content that has never been wrapped.
            _otherToolbar?.Clear();
        }

        internal bool RebuildToolbar
        {
            get
            {
                // True only for content objects created by SplitByBox.
                return _splitted;
            }
        }

        /// <summary>
        /// Splits the content to fit within the box.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>PdfFormattedContent that contains the remaining content.</returns>
        public PdfFormattedContent SplitByBox(double width, double height)
        {
            return SplitByBox(width, height, false);
        }

        /// <summary>
        /// Splits the content to fit within the box.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="updateParagraphs">if set to <c>true</c> the internal paragraphs will be updated by the split location.</param>
        /// <returns>PdfFormattedContent that contains the remaining content.</returns>
        public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
        {
            // When the width is the same as last time, the cached lines come back as they are.
            // Repeated calls with one width therefore keep taking the next lines from what is
            // left.
            _otherToolbar = SplitTextFile(width);

            // Nothing left to lay out, so null is returned rather than an empty part.
            if (_otherToolbar.Count == 0)
            {
                return null;
            }

            ToolbarLoader boxPars = new ToolbarLoader();

            // Counts the leading lines whose summed height fits. If even the first line does not
            // fit, the count is 0 and the returned part has no lines.
            int boxValFormattedParCnt = AttachDatabase(height);

            // The lines that fit leave this object and go to the returned part, so this object
            // keeps only the overflow.
            for (int i = 0; i < boxValFormattedParCnt; i++)
            {
                boxPars.Add(_otherToolbar[0]);
                _otherToolbar.RemoveAt(0);
            }

            // Without this step the paragraphs still hold all of the text while the lines have
            // been trimmed. Rewrapping at a new width would then bring back the lines already
            // handed out.
            if (updateParagraphs)
            {
                RemoveStream();
            }

            // The returned part gets the fitting lines and the wrap width directly, without
            // paragraphs, so it can be measured right away.
            PdfFormattedContent remFormContent = new PdfFormattedContent();
            remFormContent.NavigateRegistry(boxPars, width);
            remFormContent._splitted = true;

            return remFormContent;
        }

        /// <summary>
        /// Splits the content to fit within the width constraint.
        /// </summary>
        /// <param name="width">The width.</param>
        public void Wrap(double width)
        {
            if (_width == width)
            {
                return;
            }

            _otherToolbar = SplitTextFile(width);
        }

        internal void NavigateRegistry(ToolbarLoader versionCache, double rootContainer)
        {
            // Installs a ready-made line list together with its width. A later SplitTextFile call
            // with the same width returns this list unchanged.
            _otherToolbar = versionCache;
            _width = rootContainer;
        }

        private void RemoveStream()
        {
            // Every line was handed out, so no paragraph remains.
            if (_otherToolbar.Count == 0)
            {
                _paragraphs.Clear();
                return;
            }

            // Drops paragraphs from the front until reaching the one that owns the first remaining
            // line. If none owns it, the list ends up empty.
            while (_paragraphs.Count > 0)
            {
                if (_paragraphs[0] == _otherToolbar[0].SortCommand)
                {
                    break;
                }

                _paragraphs.RemoveAt(0);
            }

            // When the first remaining line has SplitTeltanex set, its paragraph is kept unchanged.
            if (_otherToolbar[0].SplitTeltanex)
            {
                return;
            }

            // The first remaining line falls inside a paragraph, so its remaining lines are
            // rebuilt into a new paragraph that holds only their blocks.
            PdfFormattedParagraph boxPar = new PdfFormattedParagraph();

            PdfFormattedParagraph oldPar = _otherToolbar[0].SortCommand;

            // Takes consecutive lines for as long as they belong to the split paragraph.
            for (int i = 0; i < _otherToolbar.Count; i++)
            {
                if (_otherToolbar[i].SortCommand != oldPar)
                {
                    break;
                }

                // Pointing the lines at the new paragraph keeps the first paragraph and the first
                // line in step for later RemoveStream calls.
                _otherToolbar[i].SortCommand = boxPar; // all will refer the same paragraph

                // Takes the line's blocks and adds them to the new paragraph in line order.
                PdfFormattedBlockCollection newBlocks = _otherToolbar[i].RemoveStream();

                for (int j = 0; j < newBlocks.Count; j++)
                {
                    boxPar.Blocks.Add(newBlocks[j]);

                    PdfFormattedTextBlock textBlock = newBlocks[j] as PdfFormattedTextBlock;

                    if (textBlock != null)
                    {
                        textBlock.DisposeIcon(oldPar.TextDirection);

                        // Unless the text already ends with one of the two strings from
                        // FunctionResolver.OpenNode, the 18305 string is appended. The last block
                        // of a line with AttachAspect set also gets the 24582 string.
                        if (!textBlock.Text.EndsWith(FunctionResolver.OpenNode(24582)))
                        {
                            if (!textBlock.Text.EndsWith(FunctionResolver.OpenNode(18305)))
                            {
                                textBlock.Text = textBlock.Text + (FunctionResolver.OpenNode(18305));
                            }
                            if (j == newBlocks.Count - 1)
                            {
                                if (_otherToolbar[i].AttachAspect)
                                {
                                    textBlock.Text = textBlock.Text + FunctionResolver.OpenNode(24582);
                                }
                            }
                        }
                    }
                }
            }

            // The new paragraph continues an existing one, so the first-line indent, the bullet
            // and the space before are cleared. All other formatting is copied from the old
            // paragraph.
            boxPar.FirstLineIndent = 0;
            boxPar.Bullet = null;
            boxPar.SpacingBefore = 0;
            boxPar.LineSpacing = oldPar.LineSpacing;
            boxPar.LineSpacingMode = oldPar.LineSpacingMode;
            boxPar.SpacingAfter = oldPar.SpacingAfter;
            boxPar.LeftIndentation = oldPar.LeftIndentation;
            boxPar.RightIndentation = oldPar.RightIndentation;
            boxPar.HorizontalAlign = oldPar.HorizontalAlign;
            boxPar.StructureElement = oldPar.StructureElement;
            boxPar.TextDirection = oldPar.TextDirection;

            // A dropped bullet's OpenReference is added to the left indentation in its place.
            if (oldPar.Bullet != null)
            {
                boxPar.LeftIndentation += oldPar.Bullet.OpenReference;
            }

            // Replaces the old paragraph, which the trimming loop left at index 0, unless that
            // loop removed every paragraph.
            if (_paragraphs.Count > 0)
            {
                _paragraphs.RemoveAt(0);
            }

            _paragraphs.Insert(0, boxPar);
        }

        internal ToolbarLoader SplitTextFile(double versionCache)
        {
            // A width of 0 means the previous wrap width, or 999999 when there was none.
            if (versionCache == 0)
            {
                if (_width > 0)
                {
                    versionCache = _width;
                }
                else
                {
                    versionCache = 999999;
                }
            }

            // Same width: the cached lines are returned without rewrapping, so paragraph edits
            // made since then are not seen until ClearWordWrapState.
            if (_width == versionCache)
            {
                return _otherToolbar;
            }

            _width = versionCache;

            _otherToolbar = new ToolbarLoader();

            // Each paragraph appends its own wrapped lines to the shared list in order.
            for (int i = 0; i < _paragraphs.Count; i++)
            {
                _paragraphs[i].SearchView(versionCache, _otherToolbar);
            }

            return _otherToolbar;
        }

        internal int AttachDatabase(double versionCache)
        {
            double rootContainer;

            // Callers that only need the line count discard the used height.
            int toolbarCount = AttachDatabase(versionCache, out rootContainer);

            return toolbarCount;
        }

        internal int AttachDatabase(double versionCache, out double rootContainer)
        {
            int toolbarCount = 0;

            // The out value is the height used by the counted lines. It leaves out the last
            // counted line's SpacingAfter.
            rootContainer = 0;
            double lineFullHeight = 0;
            double fullHeight = 0;

            for (int i = 0; i < _otherToolbar.Count; i++)
            {
                lineFullHeight = 0;

                if (_otherToolbar[i].SplitTeltanex)
                {
                    lineFullHeight += _otherToolbar[i].SortCommand.SpacingBefore;
                }

                if (i == 0 || _otherToolbar[i].SplitTeltanex)
                {
                    lineFullHeight += _otherToolbar[i].OpenReference;
                }
                else
                {
                    switch (_otherToolbar[i].SortCommand.LineSpacingMode)
                    {
                        case PdfFormattedParagraphLineSpacing.Single:
                            lineFullHeight += _otherToolbar[i].OpenReference;
                            break;
                        case PdfFormattedParagraphLineSpacing.Exact:
                            lineFullHeight += _otherToolbar[i].SortCommand.LineSpacing;
                            break;
                        case PdfFormattedParagraphLineSpacing.Multiple:
                            lineFullHeight += _otherToolbar[i].OpenReference * _otherToolbar[i].SortCommand.LineSpacing;
                            break;
                    }
                }

                // The space after a line is added only after this check. So it need not fit
                // itself, but it does count against the lines that follow.
                if (fullHeight + lineFullHeight <= versionCache)
                {
                    rootContainer = fullHeight + lineFullHeight;
                    toolbarCount += 1;

                    if (_otherToolbar[i].PrintCommand)
                    {
                        lineFullHeight += _otherToolbar[i].SortCommand.SpacingAfter;
                    }

                    fullHeight += lineFullHeight;
                }
                else
                {
                    // Stops at the first line that does not fit. For example, with a height of 30
                    // and Single lines of 12, two lines fit and 24 is reported.
                    break;
                }
            }

            return toolbarCount;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            string wrap = "";

            for (int i = 0; i < _paragraphs.Count; i++)
            {
                // Paragraph texts are joined with the OpenNode(81673) string between them. Content
                // with no paragraphs gives an empty string.
                if (i > 0)
                {
                    wrap += FunctionResolver.OpenNode(81673);
                }

                wrap += _paragraphs[i].ToString();
            }

            return wrap;
        }
    }
}
