using System;
using System.Collections.Generic;
using MivaFen.NetCore;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents the formatted text block.
    /// </summary>
    public class PdfFormattedTextBlock : PdfFormattedBlock
    {
        /// <summary>
        /// Horizontal position of the block, exposed through LayoutWidth; nothing in this class
        /// derives it.
        /// </summary>
        private double originToken;

        /// <summary>
        /// Holds the text string.
        /// </summary>
        protected string text;

        private PdfFont fontModel;
        private PdfBrush textObject;
        private PdfBrush backgroundColorValue;
        private double backgroundBaselineOffsetToken;
        private List<PdfFormattedTextBlock> superscriptFont;
        private List<PdfFormattedTextBlock> subscriptPool;

        /// <summary>
        ///     Creates PdfFormattedTextBlock instance.
        /// </summary>
        public PdfFormattedTextBlock()
            : this("")
        {
        }

        /// <summary>
        /// Creates PdfFormattedTextBlock instance.
        /// </summary>
        /// <param name="text">
        /// Text.
        /// </param>
        public PdfFormattedTextBlock(string text)
        {
            // Null text is stored as an empty string so Length and Substring never see null; the
            // Text setter keeps the same rule.
            this.text = text ?? "";
            fontModel = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            textObject = new PdfBrush(PdfRgbColor.Black);

            superscriptFont = new List<PdfFormattedTextBlock>();
            subscriptPool = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Creates PdfFormattedTextBlock instance.
        /// </summary>
        /// <param name="text">
        /// Text.
        /// </param>
        /// <param name="font">
        /// Font.
        /// </param>
        public PdfFormattedTextBlock(string text, PdfFont font)
        {
            this.text = text ?? "";
            fontModel = font;
            textObject = new PdfBrush(PdfRgbColor.Black);

            superscriptFont = new List<PdfFormattedTextBlock>();
            subscriptPool = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Copy constructor used when splitting a block. The superscript and subscript lists are
        /// new lists holding the same child blocks, so adding to or clearing the copy leaves the
        /// source's lists unchanged.
        /// </summary>
        internal PdfFormattedTextBlock(PdfFormattedTextBlock source)
        {
            text = source.Text;
            fontModel = source.Font;
            textObject = source.TextColor;
            backgroundColorValue = source.BackgroundColor;
            backgroundBaselineOffsetToken = source.backgroundBaselineOffsetToken;
            action = source.Action;
            StructureElement = source.StructureElement;

            superscriptFont = new List<PdfFormattedTextBlock>();
            superscriptFont.AddRange(source.Superscript);

            subscriptPool = new List<PdfFormattedTextBlock>();
            subscriptPool.AddRange(source.Subscript);
        }

        internal override double LineHeight
        {
            get
            {
                if (fontModel == null)
                {
                    return 0;
                }
                return fontModel.LineHeight;
            }
        }

        internal override double CapHeight
        {
            get
            {
                if (fontModel == null)
                {
                    return 0;
                }
                return fontModel.CapHeight;
            }
        }

        /// <summary>
        /// Width of the block: the text measured with the font, plus the wider of the superscript
        /// run and the subscript run, since both sit after the text at the same x.
        /// </summary>
        internal override double Width
        {
            get
            {
                double result = 0;
                if (fontModel != null && text != null)
                {
                    result = fontModel.CalculateTextWidth(text);
                }
                // Superscript and subscript children each sum their own width, including any
                // nested children.
                result += Math.Max(SuperscriptWidth, SubscriptWidth);
                return result;
            }
        }

        internal double SuperscriptWidth
        {
            get
            {
                double result = 0;
                for (int i = 0; i < superscriptFont.Count; i++)
                {
                    result += superscriptFont[i].Width;
                }
                return result;
            }
        }

        /// <summary>
        /// Vertical position for superscripts: this block's CapHeight value minus 0.65 times the
        /// largest such value among the superscripts. With 10 and 6 the result is 10 - 3.9 = 6.1;
        /// with no superscripts it is CapHeight unchanged.
        /// </summary>
        internal double SuperscriptOffset
        {
            get
            {
                double result = 0;
                for (int i = 0; i < superscriptFont.Count; i++)
                {
                    result = Math.Max(superscriptFont[i].CapHeight, result);
                }
                return CapHeight - 0.65 * result;
            }
        }

        internal double SubscriptWidth
        {
            get
            {
                double result = 0;
                for (int i = 0; i < subscriptPool.Count; i++)
                {
                    result += subscriptPool[i].Width;
                }
                return result;
            }
        }

        /// <summary>
        /// Vertical offset for subscripts: -0.3 times the largest CapHeight among them, so 6 gives
        /// -1.8. With no subscripts it is 0.
        /// </summary>
        internal double SubscriptOffset
        {
            get
            {
                double result = 0;
                for (int i = 0; i < subscriptPool.Count; i++)
                {
                    result = Math.Max(subscriptPool[i].CapHeight, result);
                }
                return -0.3 * result;
            }
        }

        internal override double LayoutWidth
        {
            get
            {
                return originToken;
            }
            set
            {
                originToken = value;
            }
        }

        /// <summary>
        /// True when the text holds at least one space; only the space character counts, not tabs
        /// or newlines.
        /// </summary>
        internal override bool ContainsSpace
        {
            get
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == ' ')
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        ///     Gets or sets the text string.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value ?? "";
            }
        }

        /// <summary>
        ///     Gets or sets the font.
        /// </summary>
		/// <exception cref="System.ArgumentNullException"> In case of null font.</exception>
        public PdfFont Font
        {
            get
            {
                return fontModel;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Font");
                }
                fontModel = value;
            }
        }

        /// <summary>
        ///     Gets or sets the foreground color.
        /// </summary>
        public PdfBrush TextColor
        {
            get
            {
                return textObject;
            }
            set
            {
                textObject = value;
            }
        }

        /// <summary>
        ///     Gets or sets the background brush.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get
            {
                return backgroundColorValue;
            }
            set
            {
                backgroundColorValue = value;
            }
        }

        /// <summary>
        ///     Gets or sets the value that is added to the font descent line and used for background extension.
        /// </summary>
        public double BackgroundBaselineOffset
        {
            get
            {
                return backgroundBaselineOffsetToken;
            }
            set
            {
                backgroundBaselineOffsetToken = value;
            }
        }

        /// <summary>
        ///     Gets a collection of superscript text blocks.
        /// </summary>
        public List<PdfFormattedTextBlock> Superscript
        {
            get
            {
                return superscriptFont;
            }
        }

        /// <summary>
        ///     Gets a collection of subscript text blocks.
        /// </summary>
        public List<PdfFormattedTextBlock> Subscript
        {
            get
            {
                return subscriptPool;
            }
        }

        /// <summary>
        ///     Get the text string.
        /// </summary>
        public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// Makes a copy holding only part of the text. Substring throws if the range falls outside
        /// the text. The copy drops superscripts and subscripts so that pieces of a split block do
        /// not each carry them.
        /// </summary>
        internal virtual PdfFormattedTextBlock CreatePart(int startIndex, int length)
        {
            var result = new PdfFormattedTextBlock(this) { Text = Text.Substring(startIndex, length) };
            result.Superscript.Clear();
            result.Subscript.Clear();
            return result;
        }

        /// <summary>
        /// Splits the text into word pieces for line wrapping. Each piece keeps the spaces that
        /// follow its word, and a newline ends the piece it belongs to. Carriage returns are
        /// removed and tabs become spaces first. For "ab  cd\nx" the pieces are "ab  ", "cd\n" and
        /// "x". Empty text gives an empty list.
        /// </summary>
        internal List<PdfFormattedTextBlock> SplitWords()
        {
            List<PdfFormattedTextBlock> result = new List<PdfFormattedTextBlock>();
            PdfFormattedTextBlock textBlock = null;

            int startIndex = 0;
            int index = -1;

            var txt = text.Replace("\r", "");
            txt = txt.Replace("\t", " ");

            // The copy built here takes the cleaned text and drops the children, so later
            // substrings index into the cleaned string.
            PdfFormattedTextBlock source = CreatePart(0, Text.Length);
            source.Text = txt;

            char[] delimiter = { ' ', '\n' };

            // The loop ends when the last piece sets index back to startIndex. It also ends when
            // text finishing in a delimiter makes startIndex equal to the length, since the next
            // search then returns -1.
            while (startIndex != index)
            {
                index = txt.IndexOfAny(delimiter, startIndex);

                if (index == -1)
                {
                    textBlock = source.CreatePart(startIndex, txt.Length - startIndex);
                    index = startIndex;
                }
                else
                {
                    // Takes in the run of spaces after the word so the spaces stay with that word.
                    while (index < txt.Length && txt[index] == ' ')
                    {
                        index++;
                    }

                    if (index < txt.Length && txt[index] == '\n')
                    {
                        //newline symbol should be in line
                    }
                    else
                    {
                        // Steps back so index points at the last space rather than at the next
                        // word.
                        index--;
                    }

                    textBlock = source.CreatePart(startIndex, index - startIndex + 1);
                    startIndex = index + 1;
                }

                // A text that ends with a delimiter leaves an empty final piece; empty pieces are
                // skipped.
                if (textBlock.Text.Length > 0)
                {
                    result.Add(textBlock);
                }
            }

            // Superscripts and subscripts go to the last word only, so they are drawn after the
            // whole text as in the unsplit block.
            if (result.Count > 0)
            {
                result[result.Count - 1].Superscript.AddRange(superscriptFont);
                result[result.Count - 1].Subscript.AddRange(subscriptPool);
            }

            return result;
        }

        /// <summary>
        /// Two blocks can be merged only when font, colour, background and action are the same
        /// instances, compared by reference. Neither block may have superscripts, and this block
        /// may also have no subscripts. A block of type CharacterTextBlock is never merged.
        /// </summary>
        internal override bool CanMergeWith(PdfFormattedBlock formattedBlock)
        {
            bool result = false;
            var ftb = formattedBlock as PdfFormattedTextBlock;

            if (ftb != null)
            {
                if (fontModel == ftb.Font && textObject == ftb.TextColor &&
                    backgroundColorValue == ftb.BackgroundColor && action == ftb.Action)
                {
                    result = superscriptFont.Count == 0 && subscriptPool.Count == 0 && ftb.superscriptFont.Count == 0;

                    result = result && ftb.superscriptFont.Count == 0;
                }
            }

            if (formattedBlock is CharacterTextBlock)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Adds the other block's text to the end of this one and takes over its children. Style is
        /// not compared here; CanMergeWith decides whether a merge is allowed.
        /// </summary>
        internal override void MergeWith(PdfFormattedBlock formattedBlock)
        {
            var ftb = formattedBlock as PdfFormattedTextBlock;

            if (ftb != null)
            {
                text = text + ftb.Text;
                superscriptFont.AddRange(ftb.superscriptFont);
                subscriptPool.AddRange(ftb.subscriptPool);
            }
        }
    }
}
