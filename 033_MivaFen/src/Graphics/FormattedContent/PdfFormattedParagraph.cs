/*
 * Splits a paragraph's formatted blocks into lines and shares each line's width among its blocks.
 * A paragraph holds its blocks, alignment, spacing, indentation, bullet and text direction.
 * PdfFormattedParagraph.SortImage is the layout step. It first breaks the blocks into wrap units,
 * using either UncheckAssembly (split on spaces and newlines) or ShowPlugin (one unit per layout
 * element). It then packs the units greedily into lines, which it appends to the caller's
 * DeploymentScope, and finally sets the assigned width of each block in each line.
 * PdfFormattedTextBlock supplies the measuring, splitting, trimming, joining and writing that this
 * layout calls on every text block.
 */
namespace MivaFen.Graphics.FormattedContent
{
    using MivaFen;
    using MivaFen.Uwp;
    using MivaFen.Graphics.Text;
    using MivaFen.LogicalStructure;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class PdfFormattedParagraph
    {
        /// <summary>
        /// Created with the paragraph and exposed only through Blocks, which has no setter, so it
        /// is never null. Layout, ToString and the copy constructor all read the blocks from here,
        /// in insertion order.
        /// </summary>
        private PdfFormattedBlockCollection paragraphBlocksNo = new PdfFormattedBlockCollection();
/// <summary>
        /// Gets a PdfFormattedBlockCollection that contains paragraph formatted blocks.
        /// </summary>
        public PdfFormattedBlockCollection Blocks
        {
            get
            {
                return paragraphBlocksNo;
            }
        }

        /// <summary>
        /// Copied into the PdfStringLayoutOptions built during SortImage, and copied by the copy
        /// constructor.
        /// </summary>
        private PdfStringHorizontalAlign horizontalAlign = PdfStringHorizontalAlign.Left;
/// <summary>
        /// Gets or sets text horizontal alignment.
        /// The default value is PdfStringHorizontalAlign.Left.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get
            {
                return horizontalAlign;
            }
            set
            {
                horizontalAlign = value;
            }
        }

        private PdfFormattedParagraphLineSpacing lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
/// <summary>
        /// Gets or sets the formatted paragraph line spacing mode.
        /// Default value is PdfFormattedParagraphLineSpacing.Single.
        /// </summary>
        public PdfFormattedParagraphLineSpacing LineSpacingMode
        {
            get
            {
                return lineSpacingMode;
            }
            set
            {
                lineSpacingMode = value;
            }
        }

        private double lineSpacing;
/// <summary>
        /// Gets or sets the line spacing which will be used in LineSpacingMode is set to PdfFormattedParagraphLineSpacing.Multiple or PdfFormattedParagraphLineSpacing. Exactly.
        /// The default value is 0.
        /// </summary>
        public double LineSpacing
        {
            get
            {
                return lineSpacing;
            }
            set
            {
                lineSpacing = value;
            }
        }
private double spacingBefore;
/// <summary>
        /// Gets or sets extra spacing before the paragraph.
        /// The default value is 0.
        /// </summary>
        public double SpacingBefore
        {
            get
            {
                return spacingBefore;
            }
            set
            {
                spacingBefore = value;
            }
        }
private double spacingAfter;
/// <summary>
        /// Gets or sets extra spacing after the paragraph.
        /// The default value is 0.
        /// </summary>
        public double SpacingAfter
        {
            get
            {
                return spacingAfter;
            }
            set
            {
                spacingAfter = value;
            }
        }
/// <summary>
/// In SortImage a value of zero or more is taken off the first line's width only. A negative value
/// is added to the width of every later line, so it narrows those lines instead. For example, with
/// 440 points available, 15 gives a first line of 425 and later lines of 440, while -15 gives 440
/// and then 425.
/// </summary>
private double firstLineIndent;
/// <summary>
        /// Gets or sets the indentation from the containing object's leftmost edge to the beginning of the paragraph’s first line.
        /// The value can be negative in which case the first paragraph line is shifted leftwards to the specified value. 
        /// Note that the first line indent calculated from the containing object's leftmost edge, 
        /// so if you set FirstLineIndent to 0, this means that the first line will start exactly from the containing object's leftmost edge.
        /// The default value is 0.
        /// </summary>
        public double FirstLineIndent
        {
            get
            {
                return firstLineIndent;
            }
            set
            {
                firstLineIndent = value;
            }
        }
/// <summary>
/// SortImage subtracts both left and right indentation from the width passed in, before any bullet
/// or first-line indent is applied, so they narrow every line of the paragraph.
/// </summary>
private double leftIndentation;
/// <summary>
        /// Gets or sets the paragraph's lefttmost indentation.
        /// The default value is 0.
        /// </summary>
        public double LeftIndentation
        {
            get
            {
                return leftIndentation;
            }
            set
            {
                leftIndentation = value;
            }
        }
private double rightIndentation;
/// <summary>
        /// Gets or sets the paragraph's rightmost indentation.
        /// The default value is 0.
        /// </summary>
        public double RightIndentation
        {
            get
            {
                return rightIndentation;
            }
            set
            {
                rightIndentation = value;
            }
        }
/// <summary>
/// Read only when a single wrap unit is wider than the room left, and only while the current line
/// still has its full starting width. Otherwise the oversized unit is placed whole.
/// </summary>
private bool forceLongWordsWrap;
/// <summary>
        /// Gets or sets whether to force long words wrapping in case a word cannot fit in a single line.
        /// The default value is false.
        /// </summary>
        public bool ForceLongWordsWrap
        {
            get
            {
                return forceLongWordsWrap;
            }
            set
            {
                forceLongWordsWrap = value;
            }
        }

        /// <summary>
        /// When set, SortImage places this block first on the first line and subtracts its width
        /// from every line's available width.
        /// </summary>
        private PdfFormattedBlock bullet;
/// <summary>
        /// Gets or sets paragraph's bullet.
        /// Bullets are drawn to the left of the paragraph's first line.
        /// In case bullets have negative spacing, it can overlap the next block in the first line.
        /// The default value is null.
        /// </summary>
        public PdfFormattedBlock Bullet
        {
            get
            {
                return bullet;
            }
            // The assigned block always ends with BuildAction set to true, because the false
            // written first is overwritten once it is stored. A previously assigned bullet keeps
            // whatever flag it had. Setting null just clears the field.
            set
            {
                if (value != null)
                {
                    value.BuildAction = false;
                }
                bullet = value;
                if (bullet != null)
                {
                    bullet.BuildAction = true;
                }
            }
        }
private PdfStructureElement structureElement;
/// <summary>
        /// Gets or sets the object representing the structure element this paragraph is associated with in a tagged PDF document.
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
private PdfBrush backgroundColor;
/// <summary>
        /// Gets or sets the paragraph's background color.
        /// To reset the paragraph background color just pass null to the PdfFormattedParagraph.BackgroundColor property,
        /// by default paragraph background color is null.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the spacing between the paragraph top and its background rectangle top left corner.
        /// The default value is 0.
        /// </summary>
        public double BackgroundBaselineOffset { get; set; }

        /// <summary>
        /// Left as the enum's default value until set. SortImage uses it to pick the line type, and
        /// it is passed down when text blocks are split or turned into layout elements.
        /// </summary>
        private PdfTextDirection textDirection;
/// <summary>
        /// Gets or sets wrapped paragraph text direction.
        /// The default value is PdfTextDirection.LeftToRight.
        /// PdfTextDirection.LeftToRight - Left to right text direction starting from the left.
        /// PdfTextDirection.RightToLeft - Right to left text direction starting from the right.
        /// </summary>
        public PdfTextDirection TextDirection
        {
            get
            {
                return textDirection;
            }
            set
            {
                textDirection = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormattedParagraph class.
        /// </summary>
        public PdfFormattedParagraph()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormattedParagraph class.
        /// </summary>
        /// <param name="text">Text displayed in the paragraph</param>
        public PdfFormattedParagraph(string text) : this()
        {
            // Wraps the text in one PdfFormattedTextBlock that uses that block's default font. A
            // null text becomes an empty block, because the text block constructor maps null to an
            // empty string.
            paragraphBlocksNo.Add(new PdfFormattedTextBlock(text));
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormattedParagraph class.
        /// </summary>
        /// <param name="text">Text displayed in the paragraph</param>
        /// <param name="font">PdfFont instance used to draw the text</param>
        public PdfFormattedParagraph(string text, PdfFont font) : this()
        {
            // The font is handed to the block as is. The two-argument text block constructor does
            // not reject null, and the block's metric getters return 0 for a null font.
            paragraphBlocksNo.Add(new PdfFormattedTextBlock(text, font));
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormattedParagraph class.
        /// </summary>
        /// <param name="blocks">Paragraph blocks</param>
        public PdfFormattedParagraph(params PdfFormattedBlock[] blocks) : this()
        {
            // The array itself must not be null, but null entries inside it are skipped, so Blocks
            // never receives a null from this constructor.
            if (blocks == null)
                throw new ArgumentNullException("blocks");
            for (int blockIndex = 0; blockIndex < blocks.Length; blockIndex++)
            {
                if (blocks[blockIndex] != null)
                {
                    paragraphBlocksNo.Add(blocks[blockIndex]);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormattedParagraph class.
        /// </summary>
        /// <param name="source">PdfFormattedParagraph instance used as a source to clone attributes of</param>
        public PdfFormattedParagraph(PdfFormattedParagraph source)
            : this()
        {
            // Copies alignment, line spacing, spacing, indentation, the long-word wrap flag and
            // the bullet reference, then adds every non-null block of the source. The bullet is
            // written to the field directly, so the Bullet setter's BuildAction handling does not
            // run here.
            if (source == null)
                throw new ArgumentNullException("source");
            horizontalAlign = source.HorizontalAlign;
            lineSpacingMode = source.LineSpacingMode;
            lineSpacing = source.LineSpacing;
            spacingBefore = source.SpacingBefore;
            spacingAfter = source.SpacingAfter;
            firstLineIndent = source.FirstLineIndent;
            leftIndentation = source.LeftIndentation;
            rightIndentation = source.RightIndentation;
            forceLongWordsWrap = source.ForceLongWordsWrap;
            bullet = source.Bullet;
            for (int sourceBlocksIndex = 0; sourceBlocksIndex < source.Blocks.Count; sourceBlocksIndex++)
            {
                if (source.Blocks[sourceBlocksIndex] != null)
                {
                    paragraphBlocksNo.Add(source.Blocks[sourceBlocksIndex]);
                }
            }
        }

        /// <summary>
        /// Gets a string representation of paragraph.
        /// </summary>
        /// <returns>A string representation of paragraph.</returns>
        public override string ToString()
        {
            // Joins the string forms of all blocks in order with no separator. For text blocks
            // this is their raw Text, so a paragraph with no blocks gives an empty string.
            StringBuilder paragraphStringBuilder = new StringBuilder();
            for (int paragraphBlockIndex = 0; paragraphBlockIndex < paragraphBlocksNo.Count; paragraphBlockIndex++)
            {
                paragraphStringBuilder.Append(paragraphBlocksNo[paragraphBlockIndex].ToString());
            }
            return paragraphStringBuilder.ToString();
        }

        /// <summary>
        /// Checks each text block's text and font with DriveInfo.CleanServer and returns true as
        /// soon as one of them matches. Non-text blocks are ignored. The result chooses the layout
        /// path in SortImage: when true, units come from ShowPlugin and a direction-specific line
        /// type is used.
        /// </summary>
        internal bool ReduceComponent
        {
            get
            {
                for (int blockIndex = 0; blockIndex < paragraphBlocksNo.Count; blockIndex++)
                {
                    PdfFormattedTextBlock blockItem = paragraphBlocksNo[blockIndex] as PdfFormattedTextBlock;
                    if (blockItem != null)
                    {
                        if (DriveInfo.CleanServer(blockItem.Text, blockItem.Font))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Lays the paragraph out into paragraphLines for the given total width. The first pass
        /// packs wrap units into lines and the second pass sets each line block's assigned width.
        /// Text blocks are trimmed in place and new lines are appended to the collection, so the
        /// blocks are changed by layout.
        /// </summary>
        internal void SortImage(double width, DeploymentScope paragraphLines)
        {
            LineAttribute formattedTextBlockLine = new LineAttribute();
            List<ToolbarOptions> formattedTextBlockLines = null;
            // The line object starts as a plain LineAttribute. It is replaced by ContextDictionary
            // for left-to-right text or MemoryAttribute otherwise, but only on the ShowPlugin
            // path.
            if (ReduceComponent)
            {
                if (textDirection == PdfTextDirection.LeftToRight)
                {
                    formattedTextBlockLine = new ContextDictionary();
                }
                else
                {
                    formattedTextBlockLine = new MemoryAttribute();
                }
                formattedTextBlockLines = ShowPlugin();
            }
            else
            {
                formattedTextBlockLines = UncheckAssembly();
            }
            // totalWidth becomes the width shared by every line, and paragraphLineWidth is the
            // room still free on the current line. Both are recalculated below before they are
            // used.
            double totalWidth = width;
            double paragraphLineWidth = totalWidth;
            bool isFirstBlockInTheLine = true;
            ToolbarOptions formattedTextBlockLineElement = null;
            // The first line is added before any unit is placed, so the collection gets at least
            // one line even when the paragraph is empty. It is flagged with RebuildAssembly, which
            // the second pass uses to find the bullet.
            paragraphLines.Add(formattedTextBlockLine);
            formattedTextBlockLine.CleanServer = this;
            formattedTextBlockLine.RebuildAssembly = true;
            // Worked example: width 500, left 20, right 30 and a bullet 10 wide give totalWidth
            // 440. With FirstLineIndent 15, the first line then has 425.
            totalWidth = width - leftIndentation - rightIndentation;
            if (Bullet != null)
            {
                totalWidth -= Bullet.BatchBuildDrive;
                // The bullet is added to the first line before any text, so it sits at index 0 of
                // that line's blocks. Because its width was already removed from totalWidth, the
                // second pass skips it when sharing out space.
                formattedTextBlockLine.ClearStub(Bullet);
            }
            paragraphLineWidth = totalWidth;
            if (firstLineIndent >= 0)
            {
                paragraphLineWidth -= firstLineIndent;
            }
            // GenerateServer keeps the line's starting width. The force-wrap check compares
            // against it to tell whether anything with width has been placed yet, and the second
            // pass reloads it as the line's available width.
            formattedTextBlockLine.GenerateServer = paragraphLineWidth;
            isFirstBlockInTheLine = true;
            PdfStringLayoutOptions drawFormat = new PdfStringLayoutOptions();
            drawFormat.HorizontalAlign = horizontalAlign;
            // With no wrap units, the line holds the paragraph's first block, or a single-space
            // block when there are none, so the line still has content and a height. The cast
            // assumes the first block is a text block. The line is marked with ShowPlugin, as the
            // last line is below, and the method returns without the width pass.
            if (formattedTextBlockLines.Count == 0)
            {
                PdfFormattedTextBlock emptyFormattedTextBlock = paragraphBlocksNo.Count > 0 ? (PdfFormattedTextBlock)paragraphBlocksNo[0] : new PdfFormattedTextBlock(" ");
                formattedTextBlockLine.ClearStub(emptyFormattedTextBlock);
                formattedTextBlockLine.ShowPlugin = true;
                return;
            }
            bool lineBreakEncountered = false;
            for (int formattedTextBlockLineIndex = 0; formattedTextBlockLineIndex < formattedTextBlockLines.Count; formattedTextBlockLineIndex++)
            {
                formattedTextBlockLineElement = formattedTextBlockLines[formattedTextBlockLineIndex];
                // A new line starts when the unit does not fit and is not the first unit, or when
                // the previous unit ended with a newline. A unit whose ShowContext is a single
                // space or newline never forces a break on width alone, so trailing whitespace can
                // overrun the line.
                if ((formattedTextBlockLineElement.BatchBuildDrive > paragraphLineWidth && formattedTextBlockLineIndex > 0 && formattedTextBlockLineElement.ShowContext != " " && formattedTextBlockLineElement.ShowContext != "\n") || lineBreakEncountered)
                {
                    // SelectLine on the current line produces the next line object. Later lines
                    // subtract a negative first-line indent and ignore a positive one, which
                    // mirrors the first-line rule above.
                    formattedTextBlockLine = formattedTextBlockLine.SelectLine();
                    paragraphLines.Add(formattedTextBlockLine);
                    formattedTextBlockLine.CleanServer = this;
                    paragraphLineWidth = totalWidth;
                    if (firstLineIndent < 0)
                    {
                        paragraphLineWidth += firstLineIndent;
                    }
                    formattedTextBlockLine.GenerateServer = paragraphLineWidth;
                }
                if (formattedTextBlockLineElement.BatchBuildDrive > paragraphLineWidth)
                {
                    // A unit that is still too wide is split only if the line has its full width
                    // and long-word wrapping is on. The pieces replace the unit at the same index,
                    // in order, so the loop goes on with the first piece and reaches the rest on
                    // later passes.
                    if (formattedTextBlockLine.GenerateServer == paragraphLineWidth && forceLongWordsWrap)
                    {
                        formattedTextBlockLines.RemoveAt(formattedTextBlockLineIndex);
                        ToolbarOptions[] splitedFormattedTextBlockLineElements = formattedTextBlockLineElement.CleanServer(paragraphLineWidth);
                        for (int splitedFormattedTextBlockLineElementIndex = splitedFormattedTextBlockLineElements.Length - 1; splitedFormattedTextBlockLineElementIndex >= 0; splitedFormattedTextBlockLineElementIndex--)
                        {
                            formattedTextBlockLines.Insert(formattedTextBlockLineIndex, splitedFormattedTextBlockLineElements[splitedFormattedTextBlockLineElementIndex]);
                        }
                        formattedTextBlockLineElement = splitedFormattedTextBlockLineElements[0];
                    }
                }
                // A unit can hold several text blocks that were glued together with no space
                // between them. The first and last blocks are the ones trimmed, and the last one
                // decides whether a line break follows.
                PdfFormattedTextBlock formattedTextBlockBegin = formattedTextBlockLineElement.InsertCommand[0];
                PdfFormattedTextBlock formattedTextBlockEnd = formattedTextBlockLineElement.InsertCommand[formattedTextBlockLineElement.InsertCommand.Count - 1];
                lineBreakEncountered = formattedTextBlockEnd.Text.EndsWith("\n");
                // The final unit of the paragraph loses any trailing CR, LF, space or tab, so the
                // last line does not end with whitespace.
                if (formattedTextBlockLineIndex == formattedTextBlockLines.Count - 1)
                {
                    formattedTextBlockEnd.ClearPlugin(new char[] { '\r', '\n', ' ', '\t' });
                }
                // isFirstBlockInTheLine is set to true only before the loop and is never reset
                // when a line breaks. Only the paragraph's very first unit therefore loses its
                // leading whitespace here.
                if (isFirstBlockInTheLine)
                {
                    formattedTextBlockBegin.Deploy(new char[] { '\r', '\n', ' ', '\t' });
                }
                paragraphLineWidth -= formattedTextBlockLineElement.BatchBuildDrive;
                isFirstBlockInTheLine = false;
                formattedTextBlockLine.CleanServer = this;
                for (int formattedTextBlockIndex = 0; formattedTextBlockIndex < formattedTextBlockLineElement.InsertCommand.Count; formattedTextBlockIndex++)
                {
                    formattedTextBlockLine.ClearStub(formattedTextBlockLineElement.InsertCommand[formattedTextBlockIndex]);
                }
                // This is rewritten for every unit added, so each line ends up flagged by whether
                // its last unit ended with a newline.
                formattedTextBlockLine.UncheckAssembly = lineBreakEncountered;
            }
            // After the loop formattedTextBlockLine is the last line created, and it alone is
            // marked here in this pass.
            formattedTextBlockLine.ShowPlugin = true;
            PdfFormattedBlockCollection lineBlocks;
            for (int paragraphLineIndex = 0; paragraphLineIndex < paragraphLines.Count; paragraphLineIndex++)
            {
                paragraphLines[paragraphLineIndex].EditToolbar();
                paragraphLines[paragraphLineIndex].SelectBitmap();
                // Each line is prepared by its own EditToolbar and SelectBitmap, then
                // LineAttribute.EnableXmlFile gets the line together with the paragraph's full
                // block list. After that the line's starting width is reloaded as the width to
                // share out.
                paragraphLines[paragraphLineIndex].BuildAction = LineAttribute.EnableXmlFile(paragraphLines[paragraphLineIndex], paragraphBlocksNo);
                paragraphLineWidth = paragraphLines[paragraphLineIndex].GenerateServer;
                lineBlocks = paragraphLines[paragraphLineIndex].BatchBuildDrive;
                // The trailing whitespace of the last block on each line is trimmed before the
                // width pass. The cast assumes that block is a text block.
                if (lineBlocks.Count > 0)
                {
                    ((PdfFormattedTextBlock)lineBlocks[lineBlocks.Count - 1]).ClearPlugin(new char[] { '\r', '\n', ' ', '\t' });
                    bool[] lineBlocksSplittable = new bool[lineBlocks.Count];
                    double spaceWidth = 0;
                    int startIndex = 0;
                    // On the line flagged earlier, a bullet is excluded from the sharing and keeps
                    // its own width. Its width was already removed from the line width, so leaving
                    // it out keeps the totals consistent.
                    if (paragraphLines[paragraphLineIndex].RebuildAssembly)
                    {
                        if (paragraphLines[paragraphLineIndex].CleanServer.Bullet != null)
                        {
                            startIndex = 1;
                            paragraphLines[paragraphLineIndex].BatchBuildDrive[0].UnregisterStub = paragraphLines[paragraphLineIndex].BatchBuildDrive[0].BatchBuildDrive;
                        }
                    }
                    // Blocks that contain a space can stretch. Every other block keeps its natural
                    // width, which is taken off the free width, and the widths of the stretchable
                    // blocks are summed into spaceWidth.
                    for (int lineBlockIndex = startIndex; lineBlockIndex < lineBlocks.Count; lineBlockIndex++)
                    {
                        lineBlocksSplittable[lineBlockIndex] = lineBlocks[lineBlockIndex].ReduceComponent;
                        if (!lineBlocksSplittable[lineBlockIndex])
                        {
                            paragraphLineWidth -= lineBlocks[lineBlockIndex].BatchBuildDrive;
                        }
                        else
                        {
                            spaceWidth += lineBlocks[lineBlockIndex].BatchBuildDrive;
                        }
                    }
                    // The remaining width is given to the stretchable blocks in proportion to
                    // their natural widths. For example, a line of 300 with 100 of fixed blocks
                    // leaves 200, and stretchable blocks of 60 and 40 (spaceWidth 100) are
                    // assigned 120 and 80.
                    for (int lineBlockIndex = startIndex; lineBlockIndex < lineBlocks.Count; lineBlockIndex++)
                    {
                        if (lineBlocksSplittable[lineBlockIndex])
                        {
                            lineBlocks[lineBlockIndex].UnregisterStub = paragraphLineWidth * (lineBlocks[lineBlockIndex].BatchBuildDrive / spaceWidth);
                        }
                        else
                        {
                            lineBlocks[lineBlockIndex].UnregisterStub = lineBlocks[lineBlockIndex].BatchBuildDrive;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds wrap units by splitting each block into words with SortWindow. Each block is
        /// treated as a text block here. A word that continues across a block boundary, meaning
        /// neither side has a space or newline at the joint, is appended to the previous unit.
        /// Formatting changes inside a word therefore never create a break point.
        /// </summary>
        internal List<ToolbarOptions> UncheckAssembly()
        {
            var formattedTextBlockLines = new List<ToolbarOptions>();
            for (int blockIndex = 0; blockIndex < paragraphBlocksNo.Count; blockIndex++)
            {
                List<PdfFormattedTextBlock> splitedFormattedTextBlocks = (paragraphBlocksNo[blockIndex] as PdfFormattedTextBlock).SortWindow(textDirection);
                if (splitedFormattedTextBlocks.Count > 0)
                {
                    int splitedFormattedTextBlockIndex = 0;
                    if (formattedTextBlockLines.Count > 0)
                    {
                        // The check looks at the last text block of the last unit built so far,
                        // whichever paragraph block it came from.
                        string lastTextBlockCharacter = formattedTextBlockLines[formattedTextBlockLines.Count - 1].InsertCommand[formattedTextBlockLines[formattedTextBlockLines.Count - 1].InsertCommand.Count - 1].Text;
                        bool lastcharIsSpaceOrLineBreak = lastTextBlockCharacter.EndsWith(" ") || lastTextBlockCharacter.EndsWith("\n");
                        string firstTextBlockCharacter = splitedFormattedTextBlocks[0].Text;
                        bool firstcharIsSpaceOrLineBreak = firstTextBlockCharacter.StartsWith(" ") || firstTextBlockCharacter.StartsWith("\n") || firstTextBlockCharacter.StartsWith("\r");
                        // For example, "bo" followed by "ld" in a different font form one unit,
                        // while "bo " followed by "ld" start a new one.
                        if (!lastcharIsSpaceOrLineBreak && !firstcharIsSpaceOrLineBreak)
                        {
                            formattedTextBlockLines[formattedTextBlockLines.Count - 1].InsertCommand.Add(splitedFormattedTextBlocks[0]);
                            splitedFormattedTextBlockIndex++;
                        }
                    }
                    while (splitedFormattedTextBlockIndex < splitedFormattedTextBlocks.Count)
                    {
                        ToolbarOptions formattedTextBlockLine = new ToolbarOptions();
                        formattedTextBlockLines.Add(formattedTextBlockLine);
                        formattedTextBlockLine.InsertCommand.Add(splitedFormattedTextBlocks[splitedFormattedTextBlockIndex]);
                        splitedFormattedTextBlockIndex++;
                    }
                }
            }
            return formattedTextBlockLines;
        }

        /// <summary>
        /// True when any paragraph block has a non-null Action. Only the first block found matters,
        /// and a paragraph with no blocks gives false.
        /// </summary>
        internal bool RebuildAssembly
        {
            get
            {
                for (int paragraphBlockIndex = 0; paragraphBlockIndex < paragraphBlocksNo.Count; paragraphBlockIndex++)
                {
                    if (paragraphBlocksNo[paragraphBlockIndex].Action != null)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The order matters. CleanServer must first fill each text block's layout elements, and
        /// only then can GenerateServer turn those elements into one wrap unit each.
        /// </summary>
        internal List<ToolbarOptions> ShowPlugin()
        {
            CleanServer();
            List<ToolbarOptions> lines = GenerateServer();
            return lines;
        }

        /// <summary>
        /// For every text block, and for the bullet when it is a text block, this computes layout
        /// elements with DriveInfo.ShowPlugin and stores the result of ExtractResource in the
        /// block's CloneProcess. Non-text blocks are left untouched.
        /// </summary>
        private void CleanServer()
        {
            PdfFormattedTextBlock formattedTextBlock;
            for (int blockIndex = 0; blockIndex < paragraphBlocksNo.Count; blockIndex++)
            {
                formattedTextBlock = paragraphBlocksNo[blockIndex] as PdfFormattedTextBlock;
                if (formattedTextBlock != null)
                {
                    DriveInfo text = DriveInfo.ShowPlugin(formattedTextBlock.Text, formattedTextBlock.Font, textDirection);
                    formattedTextBlock.CloneProcess = text.ExtractResource();
                    // For a DialogProvider result in right-to-left mode, the element order is
                    // reversed, and each run of consecutive left-to-right elements is then
                    // reversed back. Those runs keep their reading order: logical [r1, r2, L1, L2]
                    // becomes [L2, L1, r2, r1], and then [L1, L2, r2, r1].
                    if ((text is DialogProvider) && (textDirection == PdfTextDirection.RightToLeft))
                    {
                        List<DriveInfo> textElements = formattedTextBlock.CloneProcess;
                        textElements.Reverse();
                        for (int lineCharIndex = 0; lineCharIndex < textElements.Count; lineCharIndex++)
                        {
                            if (textElements[lineCharIndex].SortImage == PdfTextDirection.LeftToRight)
                            {
                                int neutralCharIndex = lineCharIndex + 1;
                                while ((neutralCharIndex < textElements.Count) && (textElements[neutralCharIndex].SortImage == PdfTextDirection.LeftToRight))
                                {
                                    neutralCharIndex++;
                                }
                                int neutralCharStringLength = neutralCharIndex - lineCharIndex;
                                if (neutralCharStringLength > 1)
                                {
                                    textElements.Reverse(lineCharIndex, neutralCharStringLength);
                                }
                                // Jumps past the run just handled, so the for loop's increment
                                // lands on the first element after it.
                                lineCharIndex += neutralCharStringLength - 1;
                            }
                        }
                    }
                }
            }
            // The bullet gets the same element building and run reordering as the paragraph
            // blocks. This repeats the loop above for a single block.
            formattedTextBlock = Bullet as PdfFormattedTextBlock;
            if (formattedTextBlock != null)
            {
                DriveInfo text = DriveInfo.ShowPlugin(formattedTextBlock.Text, formattedTextBlock.Font, textDirection);
                formattedTextBlock.CloneProcess = text.ExtractResource();
                if ((text is DialogProvider) && (textDirection == PdfTextDirection.RightToLeft))
                {
                    List<DriveInfo> textElements = formattedTextBlock.CloneProcess;
                    textElements.Reverse();
                    for (int lineCharIndex = 0; lineCharIndex < textElements.Count; lineCharIndex++)
                    {
                        if (textElements[lineCharIndex].SortImage == PdfTextDirection.LeftToRight)
                        {
                            int neutralCharIndex = lineCharIndex + 1;
                            while ((neutralCharIndex < textElements.Count) && (textElements[neutralCharIndex].SortImage == PdfTextDirection.LeftToRight))
                            {
                                neutralCharIndex++;
                            }
                            int neutralCharStringLength = neutralCharIndex - lineCharIndex;
                            if (neutralCharStringLength > 1)
                            {
                                textElements.Reverse(lineCharIndex, neutralCharStringLength);
                            }
                            lineCharIndex += neutralCharStringLength - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Concatenates the layout elements of all text blocks in paragraph order into one new
        /// list. Every text block is expected to already have CloneProcess filled, as CleanServer
        /// does.
        /// </summary>
        private List<DriveInfo> BuildAction()
        {
            List<DriveInfo> textElements = new List<DriveInfo>();
            for (int blockIndex = 0; blockIndex < paragraphBlocksNo.Count; blockIndex++)
            {
                PdfFormattedTextBlock formattedTextBlock = paragraphBlocksNo[blockIndex] as PdfFormattedTextBlock;
                if (formattedTextBlock != null)
                {
                    textElements.AddRange(formattedTextBlock.CloneProcess);
                }
            }
            return textElements;
        }

        /// <summary>
        /// Makes one wrap unit per layout element. Each unit is a copy of its source block whose
        /// text is the element's UncheckAssembly and whose CloneProcess holds only that element.
        /// Line breaking can therefore fall between any two elements.
        /// </summary>
        private List<ToolbarOptions> GenerateServer()
        {
            List<ToolbarOptions> lines = new List<ToolbarOptions>();
            for (int blockIndex = 0; blockIndex < paragraphBlocksNo.Count; blockIndex++)
            {
                PdfFormattedTextBlock formattedTextBlock = paragraphBlocksNo[blockIndex] as PdfFormattedTextBlock;
                if (formattedTextBlock != null)
                {
                    List<DriveInfo> textElements = formattedTextBlock.CloneProcess;
                    for (int textElementIndex = 0; textElementIndex < textElements.Count; textElementIndex++)
                    {
                        // The copy constructor keeps the source's superscripts and subscripts, so
                        // every single-element copy carries them too.
                        PdfFormattedTextBlock plainFormattedTextBlock = new PdfFormattedTextBlock(formattedTextBlock);
                        plainFormattedTextBlock.Text = textElements[textElementIndex].UncheckAssembly;
                        plainFormattedTextBlock.CloneProcess = new List<DriveInfo>();
                        plainFormattedTextBlock.CloneProcess.Add(textElements[textElementIndex]);
                        ToolbarOptions formattedTextBlockLine = new ToolbarOptions();
                        formattedTextBlockLine.InsertCommand.Add(plainFormattedTextBlock);
                        lines.Add(formattedTextBlockLine);
                    }
                }
            }
            return lines;
        }
    }

    /// <summary>
    /// The only constructor is internal, so instances are created inside this library. Both Add
    /// overloads build a paragraph, add it to the collection and return it, so the caller can go on
    /// setting its properties.
    /// </summary>
    public class PdfFormattedParagraphCollection : System.Collections.ObjectModel.Collection<PdfFormattedParagraph>
    {
        internal PdfFormattedParagraphCollection()
        {
        }

        public PdfFormattedParagraph Add(string content)
        {
            // The null check here rejects null content, even though the paragraph and text block
            // constructors would accept it as empty text.
            if (content == null)
                throw new ArgumentNullException("content");
            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(content);
            Add(paragraph);
            return paragraph;
        }

        public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
        {
            if (blocks == null)
                throw new ArgumentNullException("blocks");
            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(blocks);
            Add(paragraph);
            return paragraph;
        }
    }

    /// <summary>
    /// Represents a formatted content which is composed of text.
    /// </summary>
    public class PdfFormattedTextBlock : PdfFormattedBlock
    {
        protected string text;
        /// <summary>
        /// The default font is created per block, so each block has its own PdfStandardFont
        /// instance. SortImage compares fonts with ==, so two default-font blocks count as
        /// different fonts when deciding whether they can join.
        /// </summary>
        private PdfFont fontOfFormattedTextBlock = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);

/// <summary>
        /// Gets or sets the text to display.
        /// The default value is an empty string.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            // Null is stored as an empty string, so text is never null after construction or
            // assignment. Trimming, splitting and ReduceComponent depend on this.
            set
            {
                text = value ?? "";
            }
        }

        /// <summary>
        /// Gets or sets the font used to display the text.
        /// The default value is a new instance of PdfStandardFont class with Helvetica font with size 10.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when attempting to set this property to null.</exception>
        public PdfFont Font
        {
            get
            {
                return fontOfFormattedTextBlock;
            }
            set
            {
                // Once a block exists the property rejects null, although the two-argument
                // constructor can still leave the font null.
                if (value == null)
                    throw new ArgumentNullException("Font");
                fontOfFormattedTextBlock = value;
            }
        }

        private PdfBrush textColor = new PdfBrush(PdfRgbColor.Black);
/// <summary>
        /// Gets or sets the brush used to draw text
        /// The default value is a new instance of PdfBrush class initialized with PdfRgbColor.Black color.
        /// </summary>
        public PdfBrush TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
            }
        }

        private PdfBrush backgroundColor;
/// <summary>
        /// Gets or sets the brush used to draw the text background, set null to draw with no background.
        /// The default value is null.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        private double backgroundBaselineOffset;
/// <summary>
        /// Gets or sets the spacing between the text top and its background rectangle top left corner.
        /// The default value is 0.
        /// </summary>
        public double BackgroundBaselineOffset
        {
            get
            {
                return backgroundBaselineOffset;
            }
            set
            {
                backgroundBaselineOffset = value;
            }
        }

        /// <summary>
        /// Both lists are created by every constructor and only their contents change, so they are
        /// never null. SortWindow moves them onto the last word piece, and ShowPlugin clears them
        /// on copies.
        /// </summary>
        private List<PdfFormattedTextBlock> superscript;
        private List<PdfFormattedTextBlock> subscript;

        /// <summary>
        /// Gets a list of superscripted text blocks.
        /// </summary>
        public List<PdfFormattedTextBlock> Superscript
        {
            get
            {
                return superscript;
            }
        }

        /// <summary>
        /// Gets a list of subscripted text blocks.
        /// </summary>
        public List<PdfFormattedTextBlock> Subscript
        {
            get
            {
                return subscript;
            }
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormattedTextBlock class.
        /// </summary>
        public PdfFormattedTextBlock() : this("")
        {
        }


        /// <summary>
        /// Initializes a new instance of the PdfFormattedTextBlock class.
        /// </summary>
        /// <param name="text">Text to display.</param>
        public PdfFormattedTextBlock(string text)
        {
            this.text = text ?? "";
            superscript = new List<PdfFormattedTextBlock>();
            subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Initializes a new instance of the PdfFormattedTextBlock class.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="font">Font to display the text.</param>
        public PdfFormattedTextBlock(string text, PdfFont font)
        {
            this.text = text ?? "";
            fontOfFormattedTextBlock = font;
            superscript = new List<PdfFormattedTextBlock>();
            subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Used for every split or copied piece. The text, font and brushes are taken as is, while
        /// the superscript and subscript lists are new lists filled with the same entries, so later
        /// Clear calls on the copy do not empty the source. Layout elements and the assigned width
        /// are not copied.
        /// </summary>
        internal PdfFormattedTextBlock(PdfFormattedTextBlock source)
        {
            text = source.Text;
            fontOfFormattedTextBlock = source.Font;
            TextColor = source.TextColor;
            BackgroundColor = source.BackgroundColor;
            BackgroundBaselineOffset = source.BackgroundBaselineOffset;
            action = source.Action;
            this.StructureElement = source.StructureElement;
            superscript = new List<PdfFormattedTextBlock>();
            superscript.AddRange(source.Superscript);
            subscript = new List<PdfFormattedTextBlock>();
            subscript.AddRange(source.Subscript);
        }

        /// <summary>
        /// Gets a string representation of the text block.
        /// </summary>
        /// <returns>A string representation of the text block.</returns>
        public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// assignedWidth is the width given by paragraph layout through UnregisterStub.
        /// layoutElements stays null until the ShowPlugin path fills it through CloneProcess, and
        /// whether it is null decides how width, splitting and writing behave.
        /// </summary>
        double assignedWidth;
        List<DriveInfo> layoutElements;

        internal override double SelectBitmap
        {
            get
            {
                if (fontOfFormattedTextBlock == null)
                    return 0;
                // Returns 0 for a null font instead of throwing. This covers blocks built with the
                // two-argument constructor and a null font.
                return fontOfFormattedTextBlock.RebuildAssembly;
            }
        }

        internal override double SelectLine
        {
            get
            {
                if (fontOfFormattedTextBlock == null)
                    return 0;
                return fontOfFormattedTextBlock.UncheckAssembly;
            }
        }

        /// <summary>
        /// Natural width of the block. With no layout elements the text is measured with the font.
        /// Otherwise it is the sum of ClearStub(true) over elements whose UnregisterStub is not
        /// ActivatorTable.lastData. Superscripts and subscripts add only the wider of their two
        /// totals: superscripts 4 + 3 = 7 and a subscript of 5 add 7.
        /// </summary>
        internal override double BatchBuildDrive
        {
            get
            {
                double width = 0;
                if (layoutElements == null)
                {
                    if ((fontOfFormattedTextBlock != null) && (text != null))
                    {
                        width = fontOfFormattedTextBlock.DisconnectBookmark(text);
                    }
                }
                else
                {
                    for (int textElementIndex = 0; textElementIndex < layoutElements.Count; textElementIndex++)
                    {
                        if (layoutElements[textElementIndex].UnregisterStub != ActivatorTable.lastData)
                        {
                            width += layoutElements[textElementIndex].ClearStub(true);
                        }
                    }
                }
                width += Math.Max(EnableXmlFile, DisconnectBookmark);
                return width;
            }
        }

        /// <summary>
        /// Total natural width of all superscript blocks in order, which is 0 when there are none.
        /// Each entry's own superscripts and subscripts count through its BatchBuildDrive.
        /// </summary>
        internal double EnableXmlFile
        {
            get
            {
                double width = 0;
                for (int superscriptTextBlockIndex = 0; superscriptTextBlockIndex < superscript.Count; superscriptTextBlockIndex++)
                {
                    width += superscript[superscriptTextBlockIndex].BatchBuildDrive;
                }
                return width;
            }
        }

        /// <summary>
        /// SelectLine minus 0.65 times the largest SelectLine among the superscripts. For example,
        /// 10 with a largest superscript value of 6 gives 10 - 3.9 = 6.1. With no superscripts it
        /// equals SelectLine.
        /// </summary>
        internal double EditToolbar
        {
            get
            {
                double superHeigth = 0;
                for (int superscriptTextBlockIndex = 0; superscriptTextBlockIndex < superscript.Count; superscriptTextBlockIndex++)
                {
                    superHeigth = Math.Max(superscript[superscriptTextBlockIndex].SelectLine, superHeigth);
                }
                return SelectLine - (0.65 * superHeigth);
            }
        }

        internal double DisconnectBookmark
        {
            get
            {
                double width = 0;
                for (int subscriptTextBlockIndex = 0; subscriptTextBlockIndex < subscript.Count; subscriptTextBlockIndex++)
                {
                    width += subscript[subscriptTextBlockIndex].BatchBuildDrive;
                }
                return width;
            }
        }

        /// <summary>
        /// The negative of 0.30 times the largest SelectLine among the subscripts. A largest
        /// subscript value of 6 gives -1.8, and no subscripts gives 0.
        /// </summary>
        internal double PublishReference
        {
            get
            {
                double subHeigth = 0;
                for (int subscriptTextBlockIndex = 0; subscriptTextBlockIndex < subscript.Count; subscriptTextBlockIndex++)
                {
                    subHeigth = Math.Max(subscript[subscriptTextBlockIndex].SelectLine, subHeigth);
                }
                return -(0.30 * subHeigth);
            }
        }

        internal override double UnregisterStub
        {
            get
            {
                return assignedWidth;
            }
            set
            {
                assignedWidth = value;
            }
        }

        /// <summary>
        /// True when the text contains at least one ordinary space character. Tabs do not count and
        /// an empty text gives false. Paragraph layout uses this to decide which blocks may be
        /// stretched.
        /// </summary>
        internal override bool ReduceComponent
        {
            get
            {
                for (int charIndex = 0; charIndex < text.Length; charIndex++)
                {
                    if (text[charIndex] == ' ')
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal List<DriveInfo> CloneProcess
        {
            get
            {
                return layoutElements;
            }
            set
            {
                layoutElements = value;
            }
        }

        /// <summary>
        /// Returns a copy holding the given slice of the text with the superscripts and subscripts
        /// removed. A range outside the text makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        internal virtual PdfFormattedTextBlock ShowPlugin(int startIndex, int length)
        {
            PdfFormattedTextBlock textBlock = new PdfFormattedTextBlock(this);
            textBlock.Text = Text.Substring(startIndex, length);
            textBlock.Superscript.Clear();
            textBlock.Subscript.Clear();
            return textBlock;
        }

        /// <summary>
        /// Greedy split by measured characters, done only when there are no layout elements. For
        /// example, with "abcdef", characters 5 wide and a width of 17, a, b and c make 15 and d
        /// would make 20, so the result is "abc" and "def".
        /// </summary>
        internal virtual PdfFormattedTextBlock[] CleanServer(double width)
        {
            PdfFormattedTextBlock[] splittedBlocks = null;
            double splitedTextWidth = 0;
            if (layoutElements == null)
            {
                if ((fontOfFormattedTextBlock != null) && (text != null))
                {
                    int charIndex = 0;
                    for (charIndex = 0; charIndex < text.Length; charIndex++)
                    {
                        double charWidth = fontOfFormattedTextBlock.DisconnectBookmark(text[charIndex].ToString());
                        // If even the first character is wider than the limit, charIndex stays 0
                        // and the first piece has empty text while the second holds everything.
                        if (splitedTextWidth + charWidth > width)
                            break;
                        splitedTextWidth += charWidth;
                    }
                    if (charIndex < text.Length)
                    {
                        // Only the first piece loses the superscripts and subscripts. The second
                        // keeps them from the copy constructor, so they stay after the end of the
                        // word.
                        PdfFormattedTextBlock firstSplittedBlock = new PdfFormattedTextBlock(this);
                        firstSplittedBlock.Text = Text.Substring(0, charIndex);
                        firstSplittedBlock.Superscript.Clear();
                        firstSplittedBlock.Subscript.Clear();
                        PdfFormattedTextBlock secondSplittedBlock = new PdfFormattedTextBlock(this);
                        secondSplittedBlock.Text = Text.Substring(charIndex);
                        splittedBlocks = new PdfFormattedTextBlock[] { firstSplittedBlock, secondSplittedBlock };
                    }
                    else
                    {
                        // Text that fits entirely is returned as a one-element array holding this
                        // same block.
                        splittedBlocks = new PdfFormattedTextBlock[] { this };
                    }
                }
            }
            if (splittedBlocks == null)
            {
                // With layout elements, a null font or null text, no split is made. The result has
                // null first and the unchanged block second.
                splittedBlocks = new PdfFormattedTextBlock[] { null, this };
            }
            return splittedBlocks;
        }

        /// <summary>
        /// Trims the given characters from the start of the text and asks the first layout element,
        /// if there is one, to do the same with Allocate.
        /// </summary>
        internal void Deploy(char[] chars)
        {
            text = text.TrimStart(chars);
            if (layoutElements != null)
            {
                if (layoutElements.Count > 0)
                {
                    layoutElements[0].Allocate(chars);
                }
            }
        }

        /// <summary>
        /// Trims the text's end. From the layout elements it removes trailing elements for as long
        /// as their ReduceComponent is true, and the first element that is false stops the removal.
        /// </summary>
        internal void ClearPlugin(char[] chars)
        {
            text = text.TrimEnd(chars);
            if (layoutElements != null)
            {
                if (layoutElements.Count > 0)
                {
                    while (layoutElements.Count > 0)
                    {
                        if (!layoutElements[layoutElements.Count - 1].ReduceComponent)
                            break;
                        layoutElements.RemoveAt(layoutElements.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Only right-to-left blocks with layout elements have their text rebuilt. The elements are
        /// walked from last to first, and each right-to-left element is appended. A run of other
        /// elements is placed so it keeps its forward order. For example, logical [L1, L2, R1]
        /// becomes [R1, L1, L2].
        /// </summary>
        internal void SplitAssistant(PdfTextDirection textDirection)
        {
            if (layoutElements != null)
            {
                if (textDirection == PdfTextDirection.RightToLeft)
                {
                    List<string> textElements = new List<string>();
                    DriveInfo lastTextElement = null;
                    int neutralStringStartIndex = -1;
                    for (int textElementIndex = layoutElements.Count - 1; textElementIndex >= 0; textElementIndex--)
                    {
                        if (layoutElements[textElementIndex].SortImage == PdfTextDirection.RightToLeft)
                        {
                            textElements.Add(layoutElements[textElementIndex].UncheckAssembly);
                        }
                        else if (lastTextElement == null || lastTextElement.SortImage == PdfTextDirection.RightToLeft)
                        {
                            textElements.Add(layoutElements[textElementIndex].UncheckAssembly);
                            neutralStringStartIndex = textElements.Count - 1;
                        }
                        else
                        {
                            // Each earlier element of the same run is inserted at the run's start
                            // index, ahead of the ones already added from that run. This is how
                            // the run reads forwards while the overall walk goes backwards.
                            textElements.Insert(neutralStringStartIndex, layoutElements[textElementIndex].UncheckAssembly);
                        }
                        lastTextElement = layoutElements[textElementIndex];
                    }
                    StringBuilder stringBuilder = new StringBuilder();
                    for (int textElementIndex = 0; textElementIndex < textElements.Count; textElementIndex++)
                    {
                        stringBuilder.Append(textElements[textElementIndex]);
                    }
                    text = stringBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Splits the text into word pieces. Carriage returns are removed and tabs become spaces.
        /// Each piece ends after its run of trailing spaces, or at a newline, which stays in the
        /// piece, while the last piece takes the rest. "ab  cd\nef" gives "ab  ", "cd\n" and "ef".
        /// </summary>
        internal List<PdfFormattedTextBlock> SortWindow(PdfTextDirection textDirection)
        {
            List<PdfFormattedTextBlock> splitedItems = new List<PdfFormattedTextBlock>();
            PdfFormattedTextBlock splittedItem = null;
            int startIndex = 0;
            int lastChar = -1;
            string splittableText = text.Replace("\r", "");
            splittableText = splittableText.Replace("\t", " ");
            PdfFormattedTextBlock textBlock = ShowPlugin(0, Text.Length);
            textBlock.Text = splittableText;
            char[] startChars = new char[] { ' ', '\n' };
            // The loop stops when lastChar is set to startIndex, which happens only in the
            // no-separator branch. Empty text, or text ending in a separator, then yields an empty
            // final piece that is dropped below.
            while (startIndex != lastChar)
            {
                lastChar = splittableText.IndexOfAny(startChars, startIndex);
                if (lastChar == -1)
                {
                    splittedItem = textBlock.ShowPlugin(startIndex, splittableText.Length - startIndex);
                    lastChar = startIndex;
                }
                else
                {
                    // Skips the spaces after the separator. If a newline follows those spaces, the
                    // piece ends on it, so "a \nb" gives "a \n". Otherwise the index steps back to
                    // the last space.
                    for (; lastChar < splittableText.Length && splittableText[lastChar] == ' '; lastChar++) ;
                    if (lastChar >= splittableText.Length || splittableText[lastChar] != '\n')
                    {
                        lastChar--;
                    }
                    splittedItem = textBlock.ShowPlugin(startIndex, lastChar - startIndex + 1);
                    startIndex = lastChar + 1;
                }

                if (splittedItem.Text.Length > 0)
                {
                    splitedItems.Add(splittedItem);
                }
            }
            // The superscripts and subscripts of the whole block go onto the last piece only,
            // because every piece was made through ShowPlugin, which cleared them. An empty result
            // has nowhere to put them and they are dropped.
            if (splitedItems.Count > 0)
            {
                for (int superIndex = 0; superIndex < superscript.Count; superIndex++)
                {
                    splitedItems[splitedItems.Count - 1].Superscript.Add(superscript[superIndex]);
                }
                for (int subIndex = 0; subIndex < subscript.Count; subIndex++)
                {
                    splitedItems[splitedItems.Count - 1].Subscript.Add(subscript[subIndex]);
                }
            }
            return splitedItems;
        }

        /// <summary>
        /// Two text blocks may join when font, text brush, background brush and Action all compare
        /// equal with ==, and this block has no superscripts or subscripts and the other has no
        /// superscripts. A ClientOptions block never joins, even when the other checks pass.
        /// </summary>
        internal override bool SortImage(PdfFormattedBlock block)
        {
            bool canJoin = false;
            PdfFormattedTextBlock formattedTextBlock = block as PdfFormattedTextBlock;
            if (formattedTextBlock != null)
            {
                canJoin = fontOfFormattedTextBlock == formattedTextBlock.Font && textColor == formattedTextBlock.TextColor && backgroundColor == formattedTextBlock.BackgroundColor && Action == formattedTextBlock.Action;
                if (canJoin && superscript.Count == 0 && subscript.Count == 0 && formattedTextBlock.superscript.Count == 0)
                {
                    canJoin = true;
                }
                else
                {
                    canJoin = false;
                }
            }
            if (block is ClientOptions)
            {
                canJoin = false;
            }
            return canJoin;
        }

        /// <summary>
        /// Appends the other block's text and its superscripts and subscripts. Its layout elements
        /// are appended only when both blocks have element lists, so a block without elements stays
        /// without them.
        /// </summary>
        internal override void UncheckAssembly(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock formattedTextBlock = block as PdfFormattedTextBlock;
            if (formattedTextBlock != null)
            {
                if (layoutElements != null)
                {
                    if (formattedTextBlock.CloneProcess != null)
                    {
                        layoutElements.AddRange(formattedTextBlock.CloneProcess);
                    }
                }
                text += formattedTextBlock.Text;
                superscript.AddRange(formattedTextBlock.superscript);
                subscript.AddRange(formattedTextBlock.subscript);
            }
        }

        /// <summary>
        /// Writes the block's text commands to the stream. Without layout elements the font encodes
        /// the whole text, with word spacing when extraWordSpacing is positive, and the method
        /// returns false. With layout elements each element writes itself and the method returns
        /// true.
        /// </summary>
        internal override bool RebuildAssembly(System.IO.Stream stream, byte[] beginText, byte[] endText, double extraWordSpacing)
        {
            byte[] data;
            if (layoutElements == null)
            {
                if (extraWordSpacing > 0)
                {
                    data = fontOfFormattedTextBlock.BuildAction(text, extraWordSpacing, fontOfFormattedTextBlock.GenerateServer);
                }
                else
                {
                    data = fontOfFormattedTextBlock.CleanServer(text, fontOfFormattedTextBlock.GenerateServer);
                }
                SolutionCollection.EnableProject(stream, data);
                return false;
            }
            else
            {
                double neutralTextWidth = 0;
                int startIndex = 0;
                int endIndex = layoutElements.Count - 1;
                // Within the element branch, extraWordSpacing is compared with the natural width
                // of the counted elements. The difference is spread evenly over those whose
                // ReduceComponent is true. For example, 120 against a natural width of 100 with 4
                // such elements gives 5 after each of them.
                if (extraWordSpacing > 0)
                {
                    int splitTextBlockCount = 0;
                    double noNeutralTextWidth = 0;
                    for (int textElementIndex = startIndex; textElementIndex <= endIndex; textElementIndex++)
                    {
                        if (layoutElements[textElementIndex].UnregisterStub != ActivatorTable.lastData)
                        {
                            if (layoutElements[textElementIndex].ReduceComponent)
                            {
                                splitTextBlockCount++;
                            }
                            noNeutralTextWidth += layoutElements[textElementIndex].ClearStub(true);
                        }
                    }
                    if (splitTextBlockCount > 0)
                    {
                        neutralTextWidth = (extraWordSpacing - noNeutralTextWidth) / splitTextBlockCount;
                        // Cleared so that the elements do not apply the spacing again, because the
                        // space is now written separately after each stretchable element.
                        extraWordSpacing = 0;
                    }
                }
                for (int textElementIndex = startIndex; textElementIndex <= endIndex; textElementIndex++)
                {
                    if (layoutElements[textElementIndex].UnregisterStub != ActivatorTable.lastData)
                    {
                        // When an element's own SelectLine writing returns false, its width is
                        // written with SolutionCollection.JoinResource. Elements whose
                        // UnregisterStub equals ActivatorTable.lastData are skipped here as well
                        // as in the measuring.
                        if (!layoutElements[textElementIndex].SelectLine(stream, beginText, endText, extraWordSpacing))
                        {
                            SolutionCollection.JoinResource(stream, layoutElements[textElementIndex].ClearStub(true), 0);
                        }
                        if (layoutElements[textElementIndex].ReduceComponent && neutralTextWidth > 0)
                        {
                            SolutionCollection.JoinResource(stream, neutralTextWidth, 0);
                        }
                    }
                }
                return true;
            }
        }
    }
}
