/*
 * Holds a paragraph as an ordered list of formatted blocks plus layout settings, and breaks it
 * into measured lines for a given width. DoLayout first turns the blocks into layout boxes, the
 * units that wrap as a whole. If no text block contains right-to-left text,
 * GenerateLayoutBoxesParagraph builds them. Otherwise ReverseParagraph splits each text block into
 * direction runs, reorders them and makes one box per run. DoLayout then fills lines greedily,
 * optionally splitting oversized boxes, and finally aligns each line and shares its free width
 * among the blocks. The collection type creates paragraphs from plain text or blocks.
 */
namespace MivaFen.Graphics.FormattedContent
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Collections.ObjectModel;
    using MivaFen.Win;
    using MivaFen.Graphics.Text;
    using MivaFen.LogicalStructure;

    /// <summary>
    /// PdfFormattedParagraph class represents formatted content blocks.
    /// An example of usage: several text fragments with different formatting, located in one paragraph, bullets text,
    /// URLs etc.
    /// </summary>
    public class PdfFormattedParagraph
    {
        /// <summary>
        /// Content in order; only PdfFormattedTextBlock entries take part in layout, other block
        /// types are skipped when layout boxes are built.
        /// </summary>
        private PdfFormattedBlockCollection _blocks;
        private PdfStringHorizontalAlign _horizontalAlign;
        private PdfFormattedParagraphLineSpacing _lineSpacingMode;
        private double _lineSpacing;
        private double _spacingBefore;
        private double _spacingAfter;
        private double _firstLineIndent;
        private double _leftIndentation;
        private double _rightIndentation;
        private bool _forceLongWordsWrap;
        /// <summary>
        /// Laid out at the start of the first line; its width is taken from the usable width of
        /// every line, not only the first.
        /// </summary>
        private PdfFormattedBlock _bullet;
        private PdfStructureElement _structureElement;
        private PdfBrush _backgroundColor;
        private double _backgroundBaselineOffset;
        /// <summary>
        /// Chooses the line type and the run order for right-to-left layout, and is passed to the
        /// text splitting helpers.
        /// </summary>
        private PdfTextDirection _textDirection;

        //
        // PUBLIC
        //
        
        /// <summary>
        /// Ctor
        /// </summary>
        public PdfFormattedParagraph()
        {
            // Numeric settings keep their default of 0, ForceLongWordsWrap is false, and Bullet,
            // StructureElement and BackgroundColor are null.
            _blocks = new PdfFormattedBlockCollection();
            _horizontalAlign = PdfStringHorizontalAlign.Left;
            _lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="text">Text.</param>
        public PdfFormattedParagraph(string text) : this()
        {
            _blocks.Add(new PdfFormattedTextBlock(text));
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="font">Font.</param>
        public PdfFormattedParagraph(string text, PdfFont font) : this()
        {
            _blocks.Add(new PdfFormattedTextBlock(text, font));
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="blocks">Formatted content blocks</param>
        public PdfFormattedParagraph(params PdfFormattedBlock[] blocks) : this()
        {
            // The array itself must not be null, but null entries inside it are dropped.
            if (blocks == null)
            {
                throw new ArgumentNullException("blocks");
            }

            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i] != null)
                {
                    _blocks.Add(blocks[i]);
                }
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="source">Source to initialize from.</param>
        public PdfFormattedParagraph(PdfFormattedParagraph source)
            : this()
        {
            // Copies spacing, indentation, alignment, wrap flag and bullet, but not
            // StructureElement, BackgroundColor, BackgroundBaselineOffset or TextDirection, which
            // keep their constructor defaults. Blocks and bullet are shared by reference with the
            // source, not cloned.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            _horizontalAlign = source._horizontalAlign;
            _lineSpacingMode = source._lineSpacingMode;
            _lineSpacing = source._lineSpacing;
            _spacingBefore = source._spacingBefore;
            _spacingAfter = source._spacingAfter;
            _firstLineIndent = source._firstLineIndent;
            _leftIndentation = source._leftIndentation;
            _rightIndentation = source._rightIndentation;
            _forceLongWordsWrap = source._forceLongWordsWrap;
            _bullet = source._bullet;

            for (int i = 0; i < source.Blocks.Count; i++)
            {
                // Null entries in the source list are skipped, so the copy can hold fewer blocks
                // than the source.
                if (source.Blocks[i] != null)
                {
                    _blocks.Add(source.Blocks[i]);
                }
            }
        }

        /// <summary>
        /// Blocks.
        /// </summary>
        public PdfFormattedBlockCollection Blocks
        {
            get
            {
                return _blocks;
            }
        }

        /// <summary>
        /// Horizontal alignment. Default value is Left.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get
            {
                return _horizontalAlign;
            }
            set
            {
                _horizontalAlign = value;
            }
        }

        /// <summary>
        /// Vertical spacing mode. Default value is Single.
        /// </summary>
        public PdfFormattedParagraphLineSpacing LineSpacingMode
        {
            get
            {
                return _lineSpacingMode;
            }
            set
            {
                _lineSpacingMode = value;
            }
        }

        /// <summary>
        /// Vertical line spacing. Used if LineSpacingMode property is Spacing.
        /// </summary>
        public double LineSpacing
        {
            get
            {
                return _lineSpacing;
            }
            set
            {
                _lineSpacing = value;
            }
        }

        /// <summary>
        /// Spacing between previous paragraph and this paragraph.
        /// </summary>
        public double SpacingBefore
        {
            get
            {
                return _spacingBefore;
            }
            set
            {
                _spacingBefore = value;
            }
        }

        /// <summary>
        /// Spacing between this and next paragraph.
        /// </summary>
        public double SpacingAfter
        {
            get
            {
                return _spacingAfter;
            }
            set
            {
                _spacingAfter = value;                
            }
        }

        /// <summary>
        /// First line indentation. A positive value represents an indent, a negative value represents an outdent.
        /// </summary>
        public double FirstLineIndent
        {
            get
            {
                return _firstLineIndent;
            }
            // DoLayout reads the sign: a value of 0 or more shortens only the first line, while a
            // negative value leaves the first line full and shortens every following line by its
            // magnitude instead.
            set
            {
                _firstLineIndent = value;
            }
        }

        /// <summary>
        /// Left indentation.
        /// </summary>
        public double LeftIndentation
        {   
            get
            {
                return _leftIndentation;
            }
            // DoLayout subtracts this and RightIndentation from the full width once, so both apply
            // to every line. For example, width 200 with left 10 and right 10 gives 180 usable
            // units per line.
            set
            {
                _leftIndentation = value;
            }
        }

        /// <summary>
        /// Right indetatation.
        /// </summary>
        public double RightIndentation
        {
            get
            {
                return _rightIndentation;
            }
            set
            {
                _rightIndentation = value;
            }
        }

        /// <summary>
        /// Breaks long words into multiple lines, if necessary, so the long words will not extend
        /// past the right indentation point.
        /// </summary>
        public bool ForceLongWordsWrap
        {
            get
            {
                return _forceLongWordsWrap;
            }
            // Takes effect only when a box is too wide for a line that has nothing laid out on it
            // yet; the box is then cut with SplitByWidth and the pieces are placed in order.
            set
            {
                _forceLongWordsWrap = value;
            }
        }

        /// <summary>
        /// Bullet.
        /// </summary>
        public PdfFormattedBlock Bullet
        {
            get
            {
               return _bullet;
            }
            set
            {
                // The value assigned ends up with IsBullet set to true; assigning null just clears
                // the field, and no block's flag is changed in that case.
                if (value != null)
                {
                    value.IsBullet = false;
                }

                _bullet = value;

                if (_bullet != null)
                {
                    _bullet.IsBullet = true;
                }               
            }
        }

        /// <summary>
        /// Logical structure element.
        /// </summary>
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
        /// Paragraph background color.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;
            }
        }

        /// <summary>
        /// Paragraph background baseline offset.
        /// </summary>
        public double BackgroundBaselineOffset
        {
            get
            {
                return _backgroundBaselineOffset;
            }
            set
            {
                _backgroundBaselineOffset = value;
            }
        }

        /// <summary>
        /// Used by DoLayout only when some text block holds right-to-left text; it then selects a
        /// left-to-right or right-to-left line, and it also steers how text blocks are split into
        /// tokens or runs.
        /// </summary>
        public PdfTextDirection TextDirection
        {
            get
            {
                return _textDirection;
            }
            set
            {
                _textDirection = value;
            }
        }

        //
        // INTERNALS
        //

        internal bool ContainsRightToLeftText
        {
            // Returns true at the first text block whose text the helper reports as right-to-left
            // for that block's font; non-text blocks are ignored and an empty paragraph gives
            // false.
            get
            {
                for (int i = 0; i < _blocks.Count; i++)
                {
                    PdfFormattedTextBlock textBlock = _blocks[i] as PdfFormattedTextBlock;

                    if (textBlock != null)
                    {
                        if (TextDirectionSplittedMultiWords.ContainsRightToLeftText(textBlock.Text, textBlock.Font))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Concatenates the text form of each block with no separator between them.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < _blocks.Count; i++)
            {
                builder.Append(_blocks[i].ToString());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Appends the lines of this paragraph to result, in order. The first line is flagged
        /// IsFirstLine and the last IsLastLine, and each line gets this paragraph as its owner.
        /// Width is the full available width before indentation.
        /// </summary>
        internal void DoLayout(double width, FormattedLineCollection result)
        {
            FormattedLine line = new FormattedLine();
            List<PdfFormattedParagraphLayoutbox> layoutBoxes = null;

            // Right-to-left content changes both the line type and how boxes are built, which also
            // rewrites each text block's run list.
            if (this.ContainsRightToLeftText)
            {
                if (_textDirection == PdfTextDirection.LeftToRight)
                {
                    line = new LeftToRightFormattedLine();
                }
                else
                {
                    line = new RightToLeftFormattedLine();
                }

                layoutBoxes = ReverseParagraph();
            }
            else
            {
                layoutBoxes = GenerateLayoutBoxesParagraph();
            }

            double lineWidth = width;
            double widthLeft = lineWidth;
            bool skipline = true;

            PdfFormattedParagraphLayoutbox layoutBox = null;

            result.Add(line);
            line.Paragraph = this;
            line.IsFirstLine = true;

            // Example: width 200, indents 10 and 10, bullet 15 gives lineWidth 165 for every line;
            // a first-line indent of 20 then leaves 145 on the first line.
            lineWidth = width - _leftIndentation - _rightIndentation;

            if (_bullet != null)
            {
                lineWidth -= _bullet.Width;
                line.LayoutBlock(_bullet);
            }

            widthLeft = lineWidth;

            if (_firstLineIndent >= 0)
            {
                widthLeft -= _firstLineIndent;
            }

            line.Width = widthLeft;

            // With no boxes the paragraph still yields one line: its first block, cast to a text
            // block, or a one-space text block when the paragraph has no blocks at all.
            if (layoutBoxes.Count == 0)
            {
                PdfFormattedTextBlock block = _blocks.Count > 0 ? (PdfFormattedTextBlock)_blocks[0] : new PdfFormattedTextBlock(" ");

                line.LayoutBlock(block);
                line.IsLastLine = true;

                return;
            }

            bool endsWithNewLine = false;

            for (int i = 0; i < layoutBoxes.Count; i++)
            {
                layoutBox = layoutBoxes[i];

                // A box moves to a new line only if it does not fit, is not the first box, and is
                // not a lone space or newline, so whitespace may overflow instead of wrapping. A
                // previous box ending in a newline also forces a break.
                bool startNewLine = (layoutBox.Width > widthLeft) && (i > 0) && (layoutBox.Text != " ") && (layoutBox.Text != "\n");

                if (startNewLine || endsWithNewLine)
                {
                    line = line.CreateNextLine();
                    result.Add(line);
                    line.Paragraph = this;

                    // Continuation lines restart from lineWidth, which already excludes the
                    // indents and the bullet width, minus the outdent magnitude when
                    // FirstLineIndent is negative.
                    widthLeft = lineWidth;

                    if (_firstLineIndent < 0)
                    {
                        widthLeft += _firstLineIndent;
                    }

                    line.Width = widthLeft;
                }

                if (layoutBox.Width > widthLeft)
                {
                    // line.Width equals widthLeft only while nothing has been subtracted from this
                    // line, so splitting happens only on an otherwise empty line. Inserting the
                    // pieces from last to first at index i keeps them in their original order, and
                    // because the loop bound is reread on each pass, the later pieces are visited
                    // and wrapped like normal boxes.
                    if ((line.Width == widthLeft) && (_forceLongWordsWrap == true))
                    {
                        //remove this box list
                        layoutBoxes.RemoveAt(i);

                        PdfFormattedParagraphLayoutbox[] splitBoxes = layoutBox.SplitByWidth(widthLeft);

                        for (int k = splitBoxes.Length - 1; k >= 0; k--)
                        {
                            layoutBoxes.Insert(i, splitBoxes[k]);
                        }

                        layoutBox = splitBoxes[0];
                    }
                }

                PdfFormattedTextBlock block1 = layoutBox.Blocks[0];
                PdfFormattedTextBlock block2 = layoutBox.Blocks[layoutBox.Blocks.Count - 1];
                // The newline flag is read before any trimming, so a trailing newline still forces
                // the next break even if trimming then removes it.
                endsWithNewLine = block2.Text.EndsWith("\n");

                // Whitespace is trimmed from the end of the paragraph's last box and, through
                // skipline, from the start of its very first box only.
                if (i == (layoutBoxes.Count - 1))
                {
                    block2.Trim("\r\n \t".ToCharArray());
                }

                if (skipline)
                {
                    block1.TrimStart("\r\n \t".ToCharArray());
                }

                widthLeft -= layoutBox.Width;

                skipline = false;

                line.Paragraph = this;
                int j = 0;
                while(j<layoutBox.Blocks.Count)
                {
                    line.LayoutBlock(layoutBox.Blocks[j]);
                    j++;
                }

                line.EndsWithNewLine = endsWithNewLine;
            }

            line.IsLastLine = true;

            PdfFormattedBlockCollection blockCollection = null;

            // Second pass, run after all lines exist: alignment, skipping and horizontal offset
            // are computed per line against the full width, then each block receives a Bounds
            // value.
            for (int i = 0; i < result.Count; i++)
            {
                result[i].AlignLayoutBlocks();
                result[i].CalculateLayoutBlocksSkipping();
                result[i].Offset = FormattedLine.ComputeOffset(result[i], width);

                widthLeft = result[i].Width;

                blockCollection = result[i].Blocks;

                if (blockCollection.Count > 0)
                {
                    ((PdfFormattedTextBlock)blockCollection[blockCollection.Count - 1]).Trim("\r\n \t".ToCharArray());

                    bool[] allocate = new bool[blockCollection.Count];

                    double totalAllocated = 0;

                    int w = 0;

                    // On the first line of a bulleted paragraph the bullet is block 0; it keeps
                    // its own width as bounds and is left out of the sharing below.
                    if (result[i].IsFirstLine)
                    {
                        if (result[i].Paragraph.Bullet != null)
                        {
                            w = 1;
                            result[i].Blocks[0].Bounds = result[i].Blocks[0].Width;
                        }
                    }

                    int j = w;
                    while(j<blockCollection.Count)
                    {
                        // Blocks that are not layout items keep their own width and reduce the
                        // free width; layout items share what is left in proportion to their
                        // widths. Example: line width 100, a fixed block of 30 and layout items of
                        // 20 and 60 leave 70, so the items get 17.5 and 52.5.
                        allocate[j] = blockCollection[j].IsLayoutItem;

                        if (!allocate[j])
                        {
                            widthLeft -= blockCollection[j].Width;
                        }
                        else
                        {
                            totalAllocated += blockCollection[j].Width;
                        }
                        j++;
                    }

                    int k = w;
                    while(k<blockCollection.Count)
                    {
                        if (allocate[k])
                        {
                            blockCollection[k].Bounds = widthLeft * (blockCollection[k].Width / totalAllocated);
                        }
                        else
                        {
                            blockCollection[k].Bounds = blockCollection[k].Width;
                        }
                        k++;
                    }
                }              
            }
        }

        /// <summary>
        /// Builds boxes for left-to-right content. Each text block is subdivided into tokens and
        /// each token normally becomes its own box. When the previous box does not end in a space
        /// or newline and the block's first token does not start with a space, newline or tab, that
        /// token is appended to the previous box instead. Example: blocks "Hel" and "lo" with
        /// different fonts then form one box that wraps as a single unit. Only the first token of a
        /// block can be joined this way.
        /// </summary>
        internal List<PdfFormattedParagraphLayoutbox> GenerateLayoutBoxesParagraph()
        {
            List<PdfFormattedParagraphLayoutbox> result = new List<PdfFormattedParagraphLayoutbox>();

            for (int i = 0; i < _blocks.Count; i++)
            {
                PdfFormattedTextBlock textBlock = _blocks[i] as PdfFormattedTextBlock;

                if (textBlock == null)
                {
                    continue;
                }

                List<PdfFormattedTextBlock> splittedTokens = textBlock.Subdivide(_textDirection);

                if (splittedTokens.Count > 0)
                {
                    int startingIndex = 0;

                    if ((result.Count > 0))
                    {
                        string lastText = result[result.Count - 1].Blocks[result[result.Count - 1].Blocks.Count - 1].Text;

                        if (!lastText.EndsWith(" ") && !lastText.EndsWith("\n"))
                        {
                            string firstText = splittedTokens[0].Text;

                            if (!firstText.StartsWith(" ") && !firstText.StartsWith("\n") && !firstText.StartsWith("\t"))
                            {                          
                                result[result.Count - 1].Blocks.Add(splittedTokens[0]);
                                startingIndex++;
                            }
                        }
                    }

                    while(startingIndex<splittedTokens.Count)
                    {
                        PdfFormattedParagraphLayoutbox layoutBox = new PdfFormattedParagraphLayoutbox();

                        result.Add(layoutBox);
                        layoutBox.Blocks.Add(splittedTokens[startingIndex]);
                        startingIndex++;
                    }
                }
            }

            return result;
        }

        internal bool HasActions
        {
            // True as soon as any block, text or not, has a non-null Action; an empty paragraph
            // gives false.
            get
            {
                for (int i = 0; i < _blocks.Count; i++)
                {
                    if (_blocks[i].Action != null)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The order matters: GetLayoutBoxes reads each text block's run list, which
        /// SplitFormattedBlocks fills first.
        /// </summary>
        internal List<PdfFormattedParagraphLayoutbox> ReverseParagraph()
        {
            SplitFormattedBlocks();
            return GetLayoutBoxes();
        }

        /// <summary>
        /// Replaces the run list of every text block and of a text bullet with a fresh parse, so
        /// earlier results are overwritten on each layout. For a right-to-left paragraph whose text
        /// mixes directions, the whole run list is reversed into visual order and each stretch of
        /// consecutive left-to-right runs is reversed back so it reads forwards. Example: logical
        /// [R1, L1, L2, R2] becomes [R2, L2, L1, R1], then the left-to-right stretch is restored,
        /// giving [R2, L1, L2, R1].
        /// </summary>
        private void SplitFormattedBlocks()
        {
            PdfFormattedTextBlock textBlock;

            for (int i = 0; i < _blocks.Count; i++)
            {
                textBlock = _blocks[i] as PdfFormattedTextBlock;

                if (textBlock != null)
                {
                    TextDirectionSplittedMultiWords splitted = TextDirectionSplittedMultiWords.ParseText(textBlock.Text, textBlock.Font, _textDirection);

                    textBlock._multiWordcollection = splitted.FillTemplateWords();

                    if (splitted is TextDirectionSplittedHeterogeneousWords && _textDirection == PdfTextDirection.RightToLeft)
                    {
                        List<TextDirectionSplittedMultiWords> words = textBlock._multiWordcollection;

                        words.Reverse();

                        for (int j = 0; j < words.Count; j++)
                        {
                            if (words[j].Direction == PdfTextDirection.LeftToRight)
                            {
                                int streamBackwards = j + 1;

                                while (streamBackwards < words.Count && words[streamBackwards].Direction == PdfTextDirection.LeftToRight)
                                {
                                    streamBackwards++;
                                }

                                // A single left-to-right run (count 1) needs no reversal;
                                // advancing j by count - 1 plus the loop's own increment skips
                                // past the stretch just handled.
                                int count = streamBackwards - j;

                                if (count > 1)
                                {
                                    words.Reverse(j, count);
                                }

                                j = j + count - 1;
                            }
                        }
                    }
                }
            }

            // The bullet is parsed and reordered the same way as the content blocks, so it gets
            // its own run list too.
            textBlock = _bullet as PdfFormattedTextBlock;

            if (textBlock != null)
            {
                TextDirectionSplittedMultiWords splitted = TextDirectionSplittedMultiWords.ParseText(textBlock.Text, textBlock.Font, _textDirection);
                textBlock._multiWordcollection = splitted.FillTemplateWords();

                if (splitted is TextDirectionSplittedHeterogeneousWords && _textDirection == PdfTextDirection.RightToLeft)
                {
                    List<TextDirectionSplittedMultiWords> words = textBlock._multiWordcollection;

                    words.Reverse();

                    for (int j = 0; j < words.Count; j++)
                    {
                        if (words[j].Direction == PdfTextDirection.LeftToRight)
                        {
                            int streamBackwards = j + 1;

                            while (streamBackwards < words.Count && words[streamBackwards].Direction == PdfTextDirection.LeftToRight)
                            {
                                streamBackwards++;
                            }

                            int count = streamBackwards - j;

                            if (count > 1)
                            {
                                words.Reverse(j, count);
                            }

                            j = j + count - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one box per run for each text block, in run-list order, with no joining across
        /// blocks. Each new block copies its source block's formatting, takes the run's text, and
        /// holds only that run.
        /// </summary>
        private List<PdfFormattedParagraphLayoutbox> GetLayoutBoxes()
        {
            List<PdfFormattedParagraphLayoutbox> layoutBoxes = new List<PdfFormattedParagraphLayoutbox>();

            for (int i = 0; i < _blocks.Count; i++)
            {
                PdfFormattedTextBlock textBlock = _blocks[i] as PdfFormattedTextBlock;

                if (textBlock != null)
                {
                    List<TextDirectionSplittedMultiWords> words = textBlock._multiWordcollection;

                    for (int j = 0; j < words.Count; j++)
                    {
                        PdfFormattedTextBlock block = new PdfFormattedTextBlock(textBlock);
                        block.Text = words[j].Text;
                        block._multiWordcollection = new List<TextDirectionSplittedMultiWords>();
                        block._multiWordcollection.Add(words[j]);

                        PdfFormattedParagraphLayoutbox layoutBox = new PdfFormattedParagraphLayoutbox();
                        layoutBox.Blocks.Add(block);
                        layoutBoxes.Add(layoutBox);
                    }
                }
            }

            return layoutBoxes;
        }
    }


    /// <summary>
    /// PdfFormattedParagraphCollection class represents formatted paragraphs collection.
    /// </summary>
    public class PdfFormattedParagraphCollection : Collection<PdfFormattedParagraph>
    {

        //
        // INTERNALS
        //

        internal PdfFormattedParagraphCollection()
        {
        }

        //
        // PUBLIC
        //

        /// <summary>
        /// Adds a new paragraph with the specified plain text content.
        /// </summary>
        /// <param name="content">Content.</param>
        /// <returns>Formatted paragraph.</returns>
        public PdfFormattedParagraph Add(string content)
        {
            // Rejects null before building the paragraph, which then holds one text block with the
            // given content and is appended to this collection.
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(content);
            Add(paragraph);
            return paragraph;
        }

        /// <summary>
        /// Adds a new paragraph with the specified formatted content blocks.
        /// </summary>
        /// <param name="blocks">Formatted Content Blocks.</param>
        /// <returns>Formatted paragraph.</returns>
        public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
        {
            // Null entries inside the array are dropped by the paragraph constructor; only a null
            // array is rejected.
            if (blocks == null)
            {
                throw new ArgumentNullException("blocks");
            }

            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(blocks);
            Add(paragraph);
            return paragraph;
        }        
    }
}
