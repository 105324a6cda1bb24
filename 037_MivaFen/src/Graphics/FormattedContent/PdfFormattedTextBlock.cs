/*
 * Holds one run of text with its font, colors, link action and attached superscript and subscript
 * blocks, and supplies the measuring, splitting, merging and writing that line layout needs. A
 * block works in one of two modes. While Tokens is null, widths come from font.ChangeEditor on the
 * text and Write emits the text through the font. Once a token list is assigned, RenderWidth,
 * TrimStart, TrimEnd, ReorderText, Merge and Write work from the tokens instead. SplitWords breaks
 * a block into per-word copies, Split cuts a token-free block at a width, and IsEquals with Merge
 * join neighbouring blocks back together, with scripts travelling to the last piece when a block
 * is divided.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Text;
using MivaFen.Wpf;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents formatted text block.
    /// </summary>
    public class PdfFormattedTextBlock : PdfFormattedBlock
    {
        /// <summary>
        /// Stored only through BaselineOffset; the copy constructor does not carry it over, so
        /// copies start at 0.
        /// </summary>
        double baselineOffset;

        /// <summary>
        /// Null until set through Tokens. Null selects font-based measuring and writing, and a list
        /// selects token-based measuring and writing.
        /// </summary>
        List<MivaFen.Wpf.TextFileToken> tokens;

        /// <summary>
        /// Kept non-null by the constructors and the Text setter, which turn null into an empty
        /// string, so CanSplit, TrimStart and SplitWords can read it directly.
        /// </summary>
        protected string text;

        /// <summary>
        /// Height and TextHeight return 0 and RenderWidth skips text measuring when this is null,
        /// which the two-argument constructor allows.
        /// </summary>
        PdfFont font;

        PdfBrush textColor;

        /// <summary>
        /// Starts null; only the copy constructor and the BackgroundColor setter assign it.
        /// </summary>
        PdfBrush backgroundColor;

        double backgroundBaselineOffset;

        /// <summary>
        /// Blocks stacked after the text above the baseline; their widths are summed into
        /// SuperscriptWidth, and their tallest text height drives SuperscriptOffset.
        /// </summary>
        List<PdfFormattedTextBlock> superscript;

        /// <summary>
        /// Blocks stacked after the text below the baseline; their widths are summed into
        /// SubscriptWidth, and their tallest text height drives SubscriptOffset.
        /// </summary>
        List<PdfFormattedTextBlock> subscript;

        /// <summary>
        /// Initializes instance of PdfFormattedTextBlock class.
        /// </summary>
        public PdfFormattedTextBlock()
            : this("")
        {
        }

        /// <summary>
        /// Initializes instance of PdfFormattedTextBlock class.
        /// </summary>
        /// <param name="text"></param>
        public PdfFormattedTextBlock(string text)
        {
            // A null text becomes empty, so the string operations in this class do not meet null.
            this.text = text ?? "";
            // Without a font argument the block defaults to 10-point standard Helvetica in black.
            this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.textColor = new PdfBrush(PdfRgbColor.Black);
            this.superscript = new List<PdfFormattedTextBlock>();
            this.subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Initializes instance of PdfFormattedTextBlock class.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        public PdfFormattedTextBlock(string text, PdfFont font)
        {
            this.text = text ?? "";
            // Unlike the Font setter, this stores the font without checking for null.
            this.font = font;
            this.textColor = new PdfBrush(PdfRgbColor.Black);
            this.superscript = new List<PdfFormattedTextBlock>();
            this.subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Creates copy of the block.
        /// </summary>
        /// <param name="copy"></param>
        internal PdfFormattedTextBlock(PdfFormattedTextBlock copy)
        {
            // Copies text, style, action and structure element but not the tokens or baseline
            // offset, so the copy starts in font-based mode at offset 0.
            this.text = copy.Text;
            this.font = copy.Font;
            this.textColor = copy.TextColor;
            this.backgroundColor = copy.BackgroundColor;
            this.backgroundBaselineOffset = copy.backgroundBaselineOffset;
            this.action = copy.Action;
            this.StructureElement = copy.StructureElement;
            // Fresh lists mean that adding to or clearing the copy's scripts leaves the source
            // block's lists intact, though the script blocks themselves are shared.
            this.superscript = new List<PdfFormattedTextBlock>();
            this.superscript.AddRange(copy.Superscript);
            this.subscript = new List<PdfFormattedTextBlock>();
            this.subscript.AddRange(copy.Subscript);
        }

        /// <summary>
        /// Gets the block height.
        /// </summary>
        internal override double Height
        {
            get
            {
                // With no font there is nothing to measure, so the height is 0.
                if (this.font == null)
                {
                    return 0;
                }
                return this.font.HideDialog;
            }
        }

        /// <summary>
        /// Gets the text height.
        /// </summary>
        internal override double TextHeight
        {
            get
            {
                if (this.font == null)
                {
                    return 0;
                }
                return this.font.ToggleAspect;
            }
        }

        /// <summary>
        /// Gets the rendered width of the block.
        /// </summary>
        internal override double RenderWidth
        {
            get
            {
                double width = 0;
                // Without tokens, the whole text is measured through the font. With tokens, the
                // width is the sum of each token's ReplaceFile(true), skipping tokens whose
                // DeletePath equals SymbolContext.timerID.
                if (this.tokens == null)
                {
                    if (this.font != null && this.text != null)
                    {
                        width = this.font.ChangeEditor(this.text);
                    }
                }
                else
                {
                    for (int i = 0; i < this.tokens.Count; i++)
                    {
                        if (this.tokens[i].DeletePath != MivaFen.Wpf.SymbolContext.timerID)
                        {
                            width += this.tokens[i].ReplaceFile(true);
                        }
                    }
                }
                // Superscript and subscript share the space after the text, so only the wider of
                // the two is added; text 40, superscript 12 and subscript 8 give 52.
                width += Math.Max(this.SuperscriptWidth, this.SubscriptWidth);
                return width;
            }
        }

        /// <summary>
        /// Gets the superscript width.
        /// </summary>
        internal double SuperscriptWidth
        {
            get
            {
                double superscriptWidth = 0;

                // Script blocks sit side by side, so their RenderWidth values, which include their
                // own scripts, are added.
                for (int i = 0; i < this.superscript.Count; i++)
                {
                    superscriptWidth += this.superscript[i].RenderWidth;
                }
                return superscriptWidth;
            }
        }

        /// <summary>
        /// Gets the superscript offset.
        /// </summary>
        internal double SuperscriptOffset
        {
            get
            {
                double superscriptHeight = 0;

                for (int i = 0; i < this.superscript.Count; i++)
                {
                    superscriptHeight = Math.Max(this.superscript[i].TextHeight, superscriptHeight);
                }

                // The tallest superscript sets the offset: TextHeight 10 and superscript height 6
                // give 10 − 0.65 × 6 = 6.1. With no superscripts the offset equals TextHeight.
                return this.TextHeight - 0.65 * superscriptHeight;
            }
        }

        /// <summary>
        /// Gets the subscript width.
        /// </summary>
        internal double SubscriptWidth
        {
            get
            {
                double subscriptWidth = 0;

                for (int i = 0; i < this.subscript.Count; i++)
                {
                    subscriptWidth += this.subscript[i].RenderWidth;
                }

                return subscriptWidth;
            }
        }

        /// <summary>
        /// Gets the subscript offset.
        /// </summary>
        internal double SubscriptOffset
        {
            get
            {
                double subscriptHeight = 0;

                for (int i = 0; i < this.subscript.Count; i++)
                {
                    subscriptHeight = Math.Max(this.subscript[i].TextHeight, subscriptHeight);
                }

                // Subscripts are lowered by 30% of the tallest subscript height; a height of 6
                // gives −1.8, and no subscripts give 0.
                return -0.3 * subscriptHeight;
            }
        }

        /// <summary>
        /// Gets or sets the block baseline offset.
        /// </summary>
        internal override double BaselineOffset
        {
            get
            {
                return this.baselineOffset;
            }
            set
            {
                this.baselineOffset = value;
            }
        }

        /// <summary>
        /// Gets boolean value indicating whether block can be shared by splitting. 
        /// </summary>
        internal override bool CanSplit
        {
            get
            {
                // Any space makes the block splittable; an empty text or one without spaces
                // returns false.
                for (int i = 0; i < this.text.Length; i++)
                {
                    if (this.text[i] == ' ')
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the block tokens.
        /// </summary>
        internal List<TextFileToken> Tokens
        {
            get
            {
                return this.tokens;
            }
            set
            {
                this.tokens = value;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // Null is stored as an empty string, matching the constructors.
                this.text = value ?? "";
            }
        }

        /// <summary>
        /// Gets or sets the font. 
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return this.font;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(89903));
                }
                this.font = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        public PdfBrush TextColor
        {
            get
            {
                return this.textColor;
            }
            set
            {
                this.textColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public PdfBrush BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                this.backgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the background baseline offset.
        /// </summary>
        public double BackgroundBaselineOffset
        {
            get
            {
                return this.backgroundBaselineOffset;
            }
            set
            {
                this.backgroundBaselineOffset = value;
            }
        }

        /// <summary>
        /// Gets the superscript.
        /// </summary>
        public List<PdfFormattedTextBlock> Superscript
        {
            get
            {
                // Returns the live list, so callers add or remove script blocks directly.
                return this.superscript;
            }
        }

        /// <summary>
        /// Gets the subscript.
        /// </summary>
        public List<PdfFormattedTextBlock> Subscript
        {
            get
            {
                return this.subscript;
            }
        }

        /// <summary>
        /// Returns the raw text only, without scripts or token data.
        /// </summary>
        public override string ToString()
        {
            return this.text;
        }

        /// <summary>
        /// Creates copy of original block set applying specified start index and length.
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        internal virtual PdfFormattedTextBlock CopyRange(int startIndex, int length)
        {
            // Substring throws ArgumentOutOfRangeException when startIndex and length fall outside
            // the text; the copy keeps the style but starts without tokens.
            PdfFormattedTextBlock block = new PdfFormattedTextBlock(this)
            {
                Text = this.Text.Substring(startIndex, length)
            };
            // Scripts are dropped from the piece so that a caller such as SplitWords can attach
            // them to one piece only.
            block.Superscript.Clear();
            block.Subscript.Clear();
            return block;
        }

        /// <summary>
        /// Splits block on fitting block and not fitting block.
        /// </summary>
        /// <param name="availableWidth"></param>
        /// <returns></returns>
        internal virtual PdfFormattedTextBlock[] Split(double availableWidth)
        {
            PdfFormattedTextBlock[] splittedTextBlock = null;

            double textWidth = 0;
            // Only a token-free block with a font is cut here; a block with tokens falls through
            // to the {null, this} result.
            if (this.tokens == null)
            {
                if (this.font != null && this.text != null)
                {
                    int index = 0;
                    // Character widths are added one at a time until the next one would exceed
                    // availableWidth; with 10 per character, text "abcd" and availableWidth 25,
                    // the loop stops at index 2.
                    for (; index < text.Length; index++)
                    {
                        double charWidth = font.ChangeEditor(text[index].ToString());
                        if (textWidth + charWidth > availableWidth)
                        {
                            break;
                        }
                        textWidth += charWidth;
                    }

                    // A cut inside the text gives the fitting prefix and the remaining suffix, so
                    // "abcd" above yields "ab" and "cd".
                    if (index > 0 && index < text.Length)
                    {
                        PdfFormattedTextBlock fittingBlock = new PdfFormattedTextBlock(this);
                        fittingBlock.Text = this.Text.Substring(0, index);
                        // Scripts stay only on the not-fitting part, which ends the original text
                        // and keeps the copied script lists.
                        fittingBlock.Superscript.Clear();
                        fittingBlock.Subscript.Clear();
                        PdfFormattedTextBlock notFittingBlock = new PdfFormattedTextBlock(this);
                        notFittingBlock.Text = this.Text.Substring(index);

                        splittedTextBlock = new PdfFormattedTextBlock[2] { fittingBlock, notFittingBlock };
                    }
                    else if (index == text.Length)
                    {
                        // Every character fits, so the block is returned whole as the only
                        // element.
                        splittedTextBlock = new PdfFormattedTextBlock[1] { this };
                    }
                }
            }

            // Covers a first character that does not fit, a null font and any block with tokens:
            // nothing is placed in the first element and the whole block goes to the second.
            if (splittedTextBlock == null)
            {
                splittedTextBlock = new PdfFormattedTextBlock[2] { null, this };
            }

            return splittedTextBlock;

        }

        /// <summary>
        /// Trims the start of the block text and tokens.
        /// </summary>
        /// <param name="trimChars"></param>
        internal void TrimStart(char[] trimChars)
        {
            // The text and the first token are trimmed separately; later tokens are left as they
            // are.
            text = text.TrimStart(trimChars);
            if (this.tokens != null)
            {
                if (this.tokens.Count > 0)
                {
                    this.tokens[0].CloseConnection(trimChars);
                }
            }
        }

        internal void TrimEnd(char[] trimChars)
        {
            text = text.TrimEnd(trimChars);
            if (this.tokens != null)
            {
                if (this.tokens.Count > 0)
                {
                    // Trailing tokens are removed while OpenDevice is true, stopping at the first
                    // token from the end where it is false; the text itself was trimmed on its own
                    // above.
                    while (this.tokens.Count > 0)
                    {
                        if (!this.tokens[this.tokens.Count - 1].OpenDevice)
                        {
                            break;
                        }
                        this.tokens.RemoveAt(this.tokens.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses text based on tokens.
        /// </summary>
        internal void ReorderText(PdfTextDirection textDirection)
        {
            // Only a block with tokens and a right-to-left direction is changed, and only its text
            // is rebuilt; the token list keeps its order.
            if (this.tokens != null)
            {
                if (textDirection == PdfTextDirection.RightToLeft)
                {
                    List<string> list = new List<string>();
                    TextFileToken previousToken = null;
                    int currentTextIndex = -1;
                    // Walks the tokens from last to first, so right-to-left tokens come out
                    // reversed. Each run of other tokens keeps its original order because earlier
                    // tokens are inserted at the run's first slot. Tokens A(RTL), B, C, D(RTL)
                    // give D, then D C, then D B C, then D B C A.
                    for (int i = this.tokens.Count - 1; i >= 0; i--)
                    {
                        if (this.tokens[i].OpenToolbar == PdfTextDirection.RightToLeft)
                        {
                            list.Add(this.tokens[i].SaveQueue);
                        }
                        else
                        {
                            // The first token visited, or a non-right-to-left token following a
                            // right-to-left one, starts a new run and records where that run
                            // begins.
                            if (previousToken == null || previousToken.OpenToolbar == PdfTextDirection.RightToLeft)
                            {
                                list.Add(this.tokens[i].SaveQueue);
                                currentTextIndex = list.Count - 1;
                            }
                            else
                            {
                                // Inserting at the run's start places this earlier token before
                                // the later ones already in the run.
                                list.Insert(currentTextIndex, this.tokens[i].SaveQueue);
                            }
                        }
                        previousToken = this.tokens[i];
                    }

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    for (int i = 0; i < list.Count; i++)
                    {
                        sb.Append(list[i]);
                    }

                    // The text becomes the SaveQueue strings of the tokens joined in the new
                    // order.
                    this.text = sb.ToString();
                }
            }
        }

        /// <summary>
        /// Splits the block by space and new line characters.
        /// </summary>
        internal List<PdfFormattedTextBlock> SplitWords(PdfTextDirection textDirection)
        {
            List<PdfFormattedTextBlock> result = new List<PdfFormattedTextBlock>();

            PdfFormattedTextBlock textBlock = null;

            int startIndex = 0;
            int subStrLength = -1;

            // The text is cleaned with two string replacements before splitting; this block's own
            // Text is left unchanged.
            string str = this.text.Replace(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(71733), "");
            str = str.Replace(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(25062), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(18305));

            // A script-free working copy carries the block's style into every word piece.
            PdfFormattedTextBlock formattedTextBlock = CopyRange(0, this.Text.Length);
            formattedTextBlock.Text = str;

            char[] spaceChar = { ' ', '\n' };

            // The loop ends only when the no-separator branch sets subStrLength equal to
            // startIndex; the other branch always moves startIndex past subStrLength.
            while (startIndex != subStrLength)
            {
                subStrLength = str.IndexOfAny(spaceChar, startIndex);
                if (subStrLength == -1)
                {
                    // With no separator left, the rest of the text becomes the last piece. That
                    // piece is empty when the text ends with a separator.
                    textBlock = formattedTextBlock.CopyRange(startIndex, str.Length - startIndex);
                    subStrLength = startIndex;
                }
                else
                {
                    // Each piece keeps its trailing run of spaces. If that run is followed by a
                    // newline, the newline is included; otherwise the index steps back to the last
                    // space. For "ab  cd\nef" the pieces are "ab  ", "cd\n" and "ef".
                    while (subStrLength < str.Length && str[subStrLength] == ' ')
                    {
                        subStrLength++;
                    }

                    if (subStrLength >= str.Length || str[subStrLength] != '\n')
                    {
                        subStrLength--;
                    }

                    textBlock = formattedTextBlock.CopyRange(startIndex, subStrLength - startIndex + 1);
                    startIndex = subStrLength + 1;
                }

                // Empty pieces, such as those from an empty text or a trailing separator, are
                // skipped.
                if (textBlock.Text.Length > 0)
                {
                    result.Add(textBlock);
                }
            }

            // Scripts follow the end of the original text, so they are attached to the last word
            // only.
            if (result.Count > 0)
            {
                for (int i = 0; i < this.superscript.Count; i++)
                {
                    result[result.Count - 1].Superscript.Add(this.superscript[i]);
                }

                for (int i = 0; i < this.subscript.Count; i++)
                {
                    result[result.Count - 1].Subscript.Add(this.subscript[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified block is equals to current block.
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        internal override bool IsEquals(PdfFormattedBlock block)
        {
            bool result = false;

            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;
            if (textBlock != null)
            {
                // Font, colors and action are compared with ==, so the blocks must hold equal
                // references unless those types overload the operator.
                result = this.font == textBlock.Font &&
                    this.textColor == textBlock.TextColor &&
                    this.backgroundColor == textBlock.BackgroundColor &&
                    this.action == textBlock.Action;

                // This block must have no scripts and the other block no superscripts; otherwise
                // the result is false.
                if (result && this.superscript.Count == 0 && this.subscript.Count == 0)
                {
                    result = textBlock.superscript.Count == 0;
                }
                else
                {
                    result = false;
                }
            }

            // A block that is an IconProvider never counts as equal, whatever the checks above
            // decided.
            if (block is MivaFen.Wpf.IconProvider)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Merges specified block with current block.
        /// </summary>
        /// <param name="block"></param>
        internal override void Merge(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;
            if (textBlock != null)
            {
                // Tokens are appended only when both blocks have them. If this block has none, the
                // other block's tokens are not kept, while its text is still appended.
                if (this.tokens != null)
                {
                    if (textBlock.Tokens != null)
                    {
                        this.tokens.AddRange(textBlock.Tokens);
                    }
                }
                this.text += textBlock.Text;
                // The merged block's scripts are added after this block's own, and all of them are
                // measured in the space after the joined text.
                this.superscript.AddRange(textBlock.superscript);
                this.subscript.AddRange(textBlock.subscript);
            }
        }

        /// <summary>
        /// Writes block to specified content stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="resources"></param>
        /// <param name="resourceManager"></param>
        /// <param name="blockWidth"></param>
        /// <returns></returns>
        internal override bool Write(Stream stream, byte[] resources, byte[] resourceManager, double blockWidth)
        {
            byte[] byteText;

            // Without tokens, the whole text goes out in one call through the font, using the
            // blockWidth overload when it is positive. This path returns false, and the token path
            // returns true.
            if (this.tokens == null)
            {
                byteText = blockWidth > 0 ? this.font.CloneDevice(this.text, blockWidth, this.font.BuildPartition) : this.font.ToggleQueue(this.text, this.font.BuildPartition);
                MivaFen.Wpf.PathManager.QuoteSymbol(stream, byteText);
                return false;
            }
            
            double extraSpaceWidth = 0;

            int startTokenIndex = 0;

            int endTokenIndex = this.tokens.Count - 1;

            // With a positive blockWidth, the width left after the counted tokens is divided
            // evenly among tokens whose OpenDevice is true; blockWidth 100, token width 88 and
            // three such tokens give 4 extra each.
            if (blockWidth > 0)
            {
                int whiteSpaceCount = 0;

                double tokenWidth = 0;

                for (int i = startTokenIndex; i <= endTokenIndex; i++)
                {
                    if (tokens[i].DeletePath != MivaFen.Wpf.SymbolContext.timerID)
                    {
                        if (tokens[i].OpenDevice)
                        {
                            whiteSpaceCount++;
                        }
                        tokenWidth += tokens[i].ReplaceFile(true);
                    }
                }

                if (whiteSpaceCount > 0)
                {
                    extraSpaceWidth = (blockWidth - tokenWidth) / whiteSpaceCount;
                    // blockWidth is reset so the tokens are not also given it once the extra
                    // spacing applies. With no such tokens, blockWidth passes through to
                    // GenerateMenuItem unchanged.
                    blockWidth = 0;
                }
            }

            for (int i = startTokenIndex; i <= endTokenIndex; i++)
            {
                if (tokens[i].DeletePath != MivaFen.Wpf.SymbolContext.timerID)
                {
                    // When GenerateMenuItem returns false, PathManager.CloseFunction is called
                    // with the token's width instead.
                    if (!tokens[i].GenerateMenuItem(stream, resources, resourceManager, blockWidth))
                    {
                        MivaFen.Wpf.PathManager.CloseFunction(stream, tokens[i].ReplaceFile(true), 0);
                    }

                    if (tokens[i].OpenDevice)
                    {
                        // Extra width is written after each OpenDevice token only when it is
                        // positive, so tokens wider than blockWidth get no negative spacing.
                        if (extraSpaceWidth > 0)
                        {
                            MivaFen.Wpf.PathManager.CloseFunction(stream, extraSpaceWidth, 0);
                        }
                    }
                }
            }

            return true;
        }
    }
}
