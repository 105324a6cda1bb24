using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents a PDF formatted paragraph.
    /// </summary>
    public class PdfFormattedParagraph
    {
        /// <summary>
        /// Initializes a new instance of PdfFormattedParagraph class.
        /// </summary>
        public PdfFormattedParagraph()
        {
            this.blocks = new PdfFormattedBlockCollection();
            this.horizontalAlign = PdfStringHorizontalAlign.Left;
            this.lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedParagraph class with specified text.
        /// </summary>
        /// <param name="text">The text of paragraph.</param>
        public PdfFormattedParagraph(string text) : this()
        {
            this.blocks.Add(new PdfFormattedTextBlock(text));
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedParagraph class specified text and font.
        /// </summary>
        /// <param name="text">The text of paragraph.</param>
        /// <param name="font">The font of paragraph.</param>
        public PdfFormattedParagraph(string text, PdfFont font) : this()
        {
            this.blocks.Add(new PdfFormattedTextBlock(text, font));
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedParagraph class with specified PdfFormattedBlock blocks.
        /// </summary>
        /// <param name="blocks">The PdfFormattedBlock blocks of paragraph.</param>
        public PdfFormattedParagraph(params PdfFormattedBlock[] blocks) : this()
        {
            if (blocks == null) { throw new ArgumentNullException("blocks"); }

            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i] != null)
                {
                    this.blocks.Add(blocks[i]);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of PdfFormattedParagraph class with specified PdfFormattedParagraph source object.
        /// </summary>
        /// <param name="source">Source PdfFormattedParagraph object to be copied.</param>
        public PdfFormattedParagraph(PdfFormattedParagraph source) : this()
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            this.horizontalAlign = source.horizontalAlign;
            this.lineSpacingMode = source.lineSpacingMode;
            this.lineSpacing = source.lineSpacing;
            this.spacingBefore = source.spacingBefore;
            this.spacingAfter = source.spacingAfter;
            this.firstLineIndent = source.firstLineIndent;
            this.leftIndentation = source.leftIndentation;
            this.rightIndentation = source.rightIndentation;
            // The bullet object is shared with the source, not copied.
            this.bullet = source.bullet;
            this.backgroundColor = source.backgroundColor;
            this.backgroundBaselineOffset = source.backgroundBaselineOffset;

            for (int i = 0; i < source.Blocks.Count; i++)
            {
                if (source.Blocks[i] != null)
                {
                    // The blocks are shared with the source, so wrapping and splitting either
                    // paragraph changes text the other one also holds.
                    this.blocks.Add(source.Blocks[i]);
                }
            }
        }

        private PdfFormattedBlockCollection blocks;
        /// <summary>
        /// Gets text blocks of PdfFormattedParagraph.
        /// </summary>
        public PdfFormattedBlockCollection Blocks
        {
            get { return blocks; }
        }

        private PdfStringHorizontalAlign horizontalAlign;
        /// <summary>
        /// Gets or sets the horizontal align of PdfFormattedParagraph.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get { return horizontalAlign; }
            set { horizontalAlign = value; }
        }

        private PdfFormattedParagraphLineSpacing lineSpacingMode;
        /// <summary>
        /// Gets or sets the line spacing mode of PdfFormattedParagraph.
        /// </summary>
        public PdfFormattedParagraphLineSpacing LineSpacingMode
        {
            get { return lineSpacingMode; }
            set { lineSpacingMode = value; }
        }

        private double lineSpacing;
        /// <summary>
        /// Gets or sets the line spacing value of PdfFormattedParagraph.
        /// </summary>
        public double LineSpacing
        {
            get { return lineSpacing; }
            set { lineSpacing = value; }
        }

        private double spacingBefore;
        /// <summary>
        /// Gets or sets the space that comes before PdfFormattedParagraph.
        /// </summary>
        public double SpacingBefore
        {
            get { return spacingBefore; }
            set { spacingBefore = value; }
        }

        private double spacingAfter;
        /// <summary>
        /// Gets or sets the space that comes after PdfFormattedParagraph.
        /// </summary>
        public double SpacingAfter
        {
            get { return spacingAfter; }
            set { spacingAfter = value; }
        }

        private double firstLineIndent;
        /// <summary>
        /// Gets or sets the indentation of first line of PdfFormattedParagraph, if indentation is positive value, line will be indented from left, if negative, line will be indented from right.
        /// </summary>
        public double FirstLineIndent
        {
            get { return firstLineIndent; }
            set { firstLineIndent = value; }
        }

        private double leftIndentation;
        /// <summary>
        /// Gets or sets the left indentation of PdfFormattedParagraph.
        /// </summary>
        public double LeftIndentation
        {
            get { return leftIndentation; }
            set { leftIndentation = value; }
        }

        private double rightIndentation;
        /// <summary>
        /// Gets or sets the right indentation of PdfFormattedParagraph.
        /// </summary>
        public double RightIndentation
        {
            get { return rightIndentation; }
            set { rightIndentation = value; }
        }

        private PdfFormattedBlock bullet;
        /// <summary>
        /// Gets or sets the bullet of PdfFormattedParagraph.
        /// </summary>
        public PdfFormattedBlock Bullet
        {
            get { return bullet; }
            set
            {
                // With a bullet set, the IncludeInParagraphWidth flag ends up true.
                if (value != null) { value.IsMarked = false; }

                bullet = value;

                if (bullet != null) { bullet.IsMarked = true; }
            }
        }

        private PdfStructureElement structureElement;
        /// <summary>
        /// Gets or sets the PdfStructureElement of PdfFormattedParagraph.
        /// </summary>
        public PdfStructureElement StructureElement
        {
            get { return structureElement; }
            set { structureElement = value; }
        }

        private PdfBrush backgroundColor;
        /// <summary>
        /// Gets or sets the background PdfBrush of PdfFormattedParagraph.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        private double backgroundBaselineOffset;
        /// <summary>
        /// Gets or sets the baseline offset of paragraph background, if negative value, background will be smaller than paragraph height else background will be bigger than paragraph, offset value will be added to top and subtracted from height of background.
        /// </summary>
        public double BackgroundBaselineOffset
        {
            get { return backgroundBaselineOffset; }
            set { backgroundBaselineOffset = value; }
        }

        /// <summary>
        /// Returns a string that represents PdfFormattedParagraph.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < blocks.Count; i++)
            {
                result.Append(blocks[i].ToString());
            }
            return result.ToString();
        }

        /// <summary>
        /// The paragraph is split into word blocks that can be placed; each entry is a unit that
        /// wrapping will not break.
        /// </summary>
        internal List<PdfFormattedParagraphLine> Lines
        {
            get
            {
                List<PdfFormattedParagraphLine> result = new List<PdfFormattedParagraphLine>();

                if (blocks.Count > 0)
                {
                    for (int i = 0; i < blocks.Count; i++)
                    {
                        // A block that is not a text block has no words and is skipped.
                        PdfFormattedTextBlock textBlock = blocks[i] as PdfFormattedTextBlock;
                        if (textBlock == null)
                        {
                            continue;
                        }

                        List<PdfFormattedTextBlock> wordBlocks = textBlock.SplitWords();

                        if (wordBlocks.Count > 0)
                        {
                            int j = 0;

                            if (result.Count > 0)
                            {
                                PdfFormattedParagraphLine lastLine = result[result.Count - 1];
                                string lastText = lastLine.Blocks[lastLine.Blocks.Count - 1].Text;
                                bool endsWithSeparator = lastText.EndsWith(" ") || lastText.EndsWith("\n");
                                string firstText = wordBlocks[0].Text;
                                bool startsWithSeparator = firstText.StartsWith(" ") || firstText.StartsWith("\n") || firstText.StartsWith("\r");

                                // A word split across two blocks, for example a change of font in
                                // the middle of a word, stays together as one unit so it is never
                                // broken there.
                                if (!endsWithSeparator && !startsWithSeparator)
                                {
                                    lastLine.Blocks.Add(wordBlocks[0]);
                                    j++;
                                }
                            }

                            while (j < wordBlocks.Count)
                            {
                                PdfFormattedParagraphLine line = new PdfFormattedParagraphLine();
                                result.Add(line);
                                line.Blocks.Add(wordBlocks[j]);
                                j++;
                            }
                        }
                    }
                }

                return result;
            }
        }

        internal bool HasActions
        {
            get
            {
                for (int i = 0; i < blocks.Count; i++)
                {
                    if (blocks[i].Action != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Represents a collection of PdfFormattedParagraph objects.
    /// </summary>
    public class PdfFormattedParagraphCollection : Collection<PdfFormattedParagraph>
    {
        /// <summary>
        /// The internal constructor means only this library creates these collections.
        /// </summary>
        internal PdfFormattedParagraphCollection() { }

        /// <summary>
        /// Adds new PdfFormattedParagraph object to collection and returns newly created PdfFormattedParagraph object.
        /// </summary>
        /// <param name="content">A Text content of paragraph.</param>
        /// <returns>A new PdfFormattedParagraph object.</returns>
        public PdfFormattedParagraph Add(string content)
        {
            if (content == null) { throw new ArgumentNullException("content"); }

            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(content);
            base.Add(paragraph);
            return paragraph;
        }

        /// <summary>
        /// Adds new PdfFormattedParagraph object to collection and returns newly created PdfFormattedParagraph object.
        /// </summary>
        /// <param name="blocks">PdfFormattedBlock blocks of new paragraph.</param>
        /// <returns>A new PdfFormattedParagraph object.</returns>
        public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
        {
            if (blocks == null) { throw new ArgumentNullException("blocks"); }

            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(blocks);
            base.Add(paragraph);
            return paragraph;
        }
    }
}
