/*
 * Holds one styled run of PDF text: its font, text and background brushes, an optional list of
 * text runs, and nested superscript and subscript blocks. It measures the width and vertical
 * offsets, splits the text to fit a width or into word pieces, merges with a compatible neighbour,
 * and writes the encoded text to a stream. When textRuns (AttachConfig) is set, measuring,
 * trimming, bidi reordering and output go through those runs instead of the font and text. Pieces
 * made by splitting drop their superscripts and subscripts, so those stay attached only to the
 * last piece.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics.FormattedContent
{
    public class PdfFormattedTextBlock : PdfFormattedBlock
    {

        /// <summary>
        /// Backing value for ResolveActivity; this class only stores and returns it.
        /// </summary>
        private double layoutOffset;
        /// <summary>
        /// Null until assigned through AttachConfig; a non-null list switches ReplaceGroup,
        /// NavigateLine and CloneReference away from plain font measurement of text.
        /// </summary>
        private List<MivaFen.Mono.PackageSet> textRuns;

        protected string text;
        private PdfFont font;
        private PdfBrush textColor;
        private PdfBrush backgroundColor;
        private double backgroundBaselineOffset;
        /// <summary>
        /// Child blocks placed after this text; ReplaceGroup adds whichever of the superscript or
        /// subscript totals is wider, not both.
        /// </summary>
        private List<PdfFormattedTextBlock> superscript;
        private List<PdfFormattedTextBlock> subscript;

        public PdfFormattedTextBlock()
            : this("")
        {
        }

        public PdfFormattedTextBlock(string text)
        {
            // Null is normalised to empty so later Length, Substring and Trim calls on text cannot
            // hit null.
            this.text = text ?? "";
            this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.textColor = new PdfBrush(PdfRgbColor.Black);
            this.superscript = new List<PdfFormattedTextBlock>();
            this.subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Unlike the Font setter, this constructor does not reject a null font, which is why the
        /// measuring properties check for a null font.
        /// </summary>
        public PdfFormattedTextBlock(string text, PdfFont font)
        {
            this.text = text ?? "";
            this.font = font;
            this.textColor = new PdfBrush(PdfRgbColor.Black);
            this.superscript = new List<PdfFormattedTextBlock>();
            this.subscript = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Copies references for font, brushes, action and structure element, and builds new
        /// superscript and subscript lists holding the same child block objects, so a change to a
        /// child shows in both blocks; textRuns and layoutOffset are not copied.
        /// </summary>
        internal PdfFormattedTextBlock(PdfFormattedTextBlock block)
        {
            this.text = block.Text;
            this.font = block.Font;
            this.textColor = block.TextColor;
            this.backgroundColor = block.BackgroundColor;
            this.backgroundBaselineOffset = block.backgroundBaselineOffset;
            this.action = block.Action;
            this.StructureElement = block.StructureElement;

            this.superscript = new List<PdfFormattedTextBlock>();

            foreach (PdfFormattedTextBlock block2 in block.Superscript)
            {
                this.superscript.Add(block2);
            }

            this.subscript = new List<PdfFormattedTextBlock>();

            foreach (PdfFormattedTextBlock block3 in block.Subscript)
            {
                this.subscript.Add(block3);
            }
        }

        /// <summary>
        /// Gives the font's NavigateLine value, or 0 when there is no font.
        /// </summary>
        internal override double DeleteNode
        {
            get
            {
                if (this.font == null)
                {
                    return 0;
                }

                return this.font.NavigateLine;
            }
        }

        /// <summary>
        /// Gives the font's DisableDevice value, or 0 when there is no font; CleanSolution and
        /// ClearServer use it as a block's height.
        /// </summary>
        internal override double CloneTextFile
        {
            get
            {
                if (this.font == null)
                {
                    return 0;
                }

                return this.font.DisableDevice;
            }
        }

        /// <summary>
        /// Without runs the font measures the whole text at once; with runs, the UncheckNode(true)
        /// widths of the runs are summed, skipping runs whose ResolveActivity equals
        /// Mono.DatabaseLayout.firstNode. For example, text 50 wide with superscripts 6 and 4 and
        /// one subscript 8 gives 50 + max(10, 8) = 60.
        /// </summary>
        internal override double ReplaceGroup
        {
            get
            {
                double width = 0;

                if (this.textRuns == null)
                {
                    if (this.font != null && this.text != null)
                    {
                        width = this.font.NavigatePage(this.text);
                    }
                }
                else
                {
                    for (int i = 0; i < this.textRuns.Count; i++)
                    {
                        if (this.textRuns[i].ResolveActivity != Mono.DatabaseLayout.firstNode)
                        {
                            width += this.textRuns[i].UncheckNode(true);
                        }
                    }
                }

                width += Math.Max(this.NavigatePage, this.SortBuilder);

                return width;
            }
        }

        /// <summary>
        /// Total width of the superscripts; each child's ReplaceGroup already includes its own
        /// nested children.
        /// </summary>
        internal double NavigatePage
        {
            get
            {
                double width = 0;

                for (int i = 0; i < this.superscript.Count; i++)
                {
                    width += this.superscript[i].ReplaceGroup;
                }

                return width;
            }
        }

        /// <summary>
        /// Own height minus 0.65 of the tallest superscript's height; with no superscripts it is
        /// the block's own height. For example, 10 and a tallest superscript of 6 give 10 - 3.9 =
        /// 6.1.
        /// </summary>
        internal double CleanSolution
        {
            get
            {
                double height = 0;

                for (int i = 0; i < this.superscript.Count; i++)
                {
                   height = Math.Max(this.superscript[i].CloneTextFile, height);
                }

                return this.CloneTextFile - 0.65 * height;
            }
        }

        internal double SortBuilder
        {
            get
            {
                double width = 0;

                for (int i = 0; i < this.subscript.Count; i++)
                {
                    width += this.subscript[i].ReplaceGroup;
                }

                return width;
            }
        }

        /// <summary>
        /// Negative offset of 0.3 times the tallest subscript's height; 0 with no subscripts, and a
        /// tallest subscript of 6 gives -1.8.
        /// </summary>
        internal double ClearServer
        {
            get
            {
                double height = 0;

                for (int i = 0; i < this.subscript.Count; i++)
                {
                    height = Math.Max(this.subscript[i].CloneTextFile, height);
                }

                return -0.3 * height;
            }
        }

        internal override double ResolveActivity
        {
            get { return this.layoutOffset; }
            set { this.layoutOffset = value; }
        }

        /// <summary>
        /// True only if text holds the ordinary space character; tabs and other whitespace do not
        /// count.
        /// </summary>
        internal override bool UncheckGroup
        {
            get
            {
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
        /// Returns the list itself, so DisableDevice and Enable change the same list that callers
        /// hold.
        /// </summary>
        internal List<MivaFen.Mono.PackageSet> AttachConfig
        {
            get { return this.textRuns; }
            set { this.textRuns = value; }
        }

        public string Text
        {
            get { return this.text; }
            set { this.text = value ?? ""; }
        }

        public PdfFont Font
        {
            get { return this.font; }
            set
            {
                // Null is rejected here, so a font set through this property is never null.
                if (value == null)
                {
                    throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(89746));
                }

                this.font = value;
            }
        }

        public PdfBrush TextColor
        {
            get { return this.textColor; }
            set { this.textColor = value; }
        }

        public PdfBrush BackgroundColor
        {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; }
        }

        public double BackgroundBaselineOffset
        {
            get { return this.backgroundBaselineOffset; }
            set { this.backgroundBaselineOffset = value; }
        }

        public List<PdfFormattedTextBlock> Superscript
        {
            get { return this.superscript; }
        }

        public List<PdfFormattedTextBlock> Subscript
        {
            get { return this.subscript; }
        }

        public override string ToString()
        {
            return this.text;
        }

        /// <summary>
        /// Makes a piece that keeps this block's formatting but has no superscripts or subscripts;
        /// Substring throws ArgumentOutOfRangeException if the range goes past the text.
        /// </summary>
        internal virtual PdfFormattedTextBlock ExitActivity(int startIndex, int length)
        {
            PdfFormattedTextBlock textBlock = new PdfFormattedTextBlock(this)
            {
                Text = this.Text.Substring(startIndex, length)
            };

            textBlock.Superscript.Clear();
            textBlock.Subscript.Clear();

            return textBlock;
        }

        /// <summary>
        /// Result shapes: [head, tail] when the text had to be cut, [this] when all of it fits, and
        /// [null, this] when runs are set or there is no font.
        /// </summary>
        internal virtual PdfFormattedTextBlock[] CloneReference(double maxWidth)
        {
            PdfFormattedTextBlock[] result = null;

            double width = 0;

            if (this.textRuns == null)
            {
                if (this.font != null)
                {
                    if (this.text != null)
                    {
                        int index = 0;

                        for (int i = 0; i < this.text.Length; i++)
                        {
                            // Each character is measured alone, so the fitted width is a sum of
                            // single-character widths and can differ from measuring the whole
                            // string.
                            double w = this.font.NavigatePage(this.text[i].ToString());

                            // Stops at the first character that would overflow; a later, narrower
                            // character is not tried. Example: characters 5 wide each and maxWidth
                            // 12 give index 2, so the head is the first two characters.
                            if (width + w > maxWidth)
                            {
                                break;
                            }

                            width += w;

                            index = i + 1;
                        }

                        // If even the first character does not fit, index stays 0 and the head is
                        // a block with empty text, not null.
                        if (index < this.text.Length)
                        {
                            PdfFormattedTextBlock textBlock1 = new PdfFormattedTextBlock(this)
                            {
                                Text = this.Text.Substring(0, index)
                            };

                            // The head loses its superscripts and subscripts while the tail made
                            // below keeps them through the copy constructor, so they stay after
                            // the end of the text.
                            textBlock1.Superscript.Clear();
                            textBlock1.Subscript.Clear();

                            PdfFormattedTextBlock textBlock2 = new PdfFormattedTextBlock(this)
                            {
                                Text = this.Text.Substring(index)
                            };

                            result = new PdfFormattedTextBlock[2];
                            result[0] = textBlock1;
                            result[1] = textBlock2;
                        }
                        else
                        {
                            result = new PdfFormattedTextBlock[1];
                            result[0] = this;
                        }
                    }
                }
            }

            // With runs or no font nothing is measured here, and the whole block is handed back as
            // the part that did not fit.
            if (result == null)
            {
                result = new PdfFormattedTextBlock[2];
                result[0] = null;
                result[1] = this;
            }

            return result;
        }

        /// <summary>
        /// Trims leading characters from text and from the first run only, through its
        /// DisposeMethod.
        /// </summary>
        internal void ReduceResource(char[] trimChars)
        {
            this.text = this.text.TrimStart(trimChars);

            if (this.textRuns != null)
            {
                if (this.textRuns.Count > 0)
                {
                    this.textRuns[0].DisposeMethod(trimChars);
                }
            }
        }

        /// <summary>
        /// Trims trailing characters from text only; the runs themselves are not trimmed.
        /// </summary>
        internal void Enable(char[] trimChars)
        {
            this.text = this.text.TrimEnd(trimChars);

            if (this.textRuns != null)
            {
                if (this.textRuns.Count > 0)
                {
                    // Drops runs from the end for as long as the last run's UncheckGroup is true,
                    // stopping at the first run where it is false; the list can end up empty.
                    while (this.textRuns.Count > 0)
                    {
                        if (!this.textRuns[this.textRuns.Count - 1].UncheckGroup)
                        {
                            break;
                        }

                        this.textRuns.RemoveAt(this.textRuns.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// For right-to-left direction with runs set, rebuilds text from the runs' DisableDevice
        /// strings in visual order; in every other case text is left unchanged.
        /// </summary>
        internal void ResolveAspect(PdfTextDirection direction)
        {
            if (this.textRuns != null)
            {
                if (direction == PdfTextDirection.RightToLeft)
                {
                    List<string> list = new List<string>();

                    MivaFen.Mono.PackageSet previousHandler = null;
                    int bidiLevel = -1;

                    // Walks runs from last to first. A group of consecutive runs that are not
                    // right-to-left keeps its own order by inserting each earlier run before the
                    // group's first entry. For example, runs L1, L2, R1 give R1, then L2
                    // (bidiLevel 1), then L1 inserted at 1, so the result is R1 L1 L2.
                    for (int i = this.textRuns.Count - 1; i >= 0; i--)
                    {
                        if (this.textRuns[i].FindPlugin == PdfTextDirection.RightToLeft)
                        {
                            list.Add(this.textRuns[i].DisableDevice);
                        }
                        else if (previousHandler == null || previousHandler.FindPlugin == PdfTextDirection.RightToLeft)
                        {
                            list.Add(this.textRuns[i].DisableDevice);

                            bidiLevel = list.Count - 1;
                        }
                        else
                        {
                            list.Insert(bidiLevel, this.textRuns[i].DisableDevice);
                        }

                        previousHandler = this.textRuns[i];
                    }

                    System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();

                    for (int i = 0; i < list.Count; i++)
                    {
                        textBuilder.Append(list[i]);
                    }

                    this.text = textBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Cuts the text into pieces ending at spaces or newlines. First it applies two
        /// replacements whose strings come from ClientSettings.CloneDirectory.
        /// </summary>
        internal List<PdfFormattedTextBlock> CloseDockingPane(PdfTextDirection direction)
        {
            List<PdfFormattedTextBlock> lines = new List<PdfFormattedTextBlock>();
            PdfFormattedTextBlock line = null;
            int begin = 0;
            int end = -1;
            string tmp = this.text.Replace(MivaFen.Mono.ClientSettings.CloneDirectory(74510), "");
            tmp = tmp.Replace(MivaFen.Mono.ClientSettings.CloneDirectory(25534), MivaFen.Mono.ClientSettings.CloneDirectory(18831));

            // Template copy with no superscripts or subscripts, cut repeatedly by ExitActivity;
            // its text is then replaced with the modified string.
            PdfFormattedTextBlock textBlock = this.ExitActivity(0, this.Text.Length);
            textBlock.Text = tmp;

            char[] chars = new char[] { ' ', '\n' };
            // The loop ends only in the branch with no separator left, which sets end equal to
            // begin; the other branch always leaves begin one past end.
            while (begin != end)
            {
                end = tmp.IndexOfAny(chars, begin);
                if (end == -1)
                {
                    line = textBlock.ExitActivity(begin, tmp.Length - begin);
                    end = begin;
                }
                else
                {
                    // A piece keeps its run of trailing spaces, and it also takes a newline that
                    // directly follows them; otherwise end steps back onto the last space. For
                    // example, "ab  cd\nef" gives "ab  ", "cd\n", "ef".
                    while (end < tmp.Length)
                    {
                        if (tmp[end] != ' ')
                        {
                            break;
                        }

                        end++;
                    }

                    if (end >= tmp.Length || tmp[end] != '\n')
                    {
                        end--;
                    }

                    line = textBlock.ExitActivity(begin, end - begin + 1);
                    begin = end + 1;
                }

                // Empty pieces are dropped, for example the one that follows a separator at the
                // very end of the text.
                if (line.Text.Length > 0)
                {
                    lines.Add(line);
                }
            }

            // Superscripts and subscripts go on the last piece so they follow the final word; with
            // no pieces they are not in the result.
            if (lines.Count > 0)
            {
                for (int i = 0; i < this.superscript.Count; i++)
                {
                    lines[lines.Count - 1].Superscript.Add(this.superscript[i]);
                }

                for (int i = 0; i < this.subscript.Count; i++)
                {
                    lines[lines.Count - 1].Subscript.Add(this.subscript[i]);
                }
            }

            return lines;
        }

        /// <summary>
        /// Merging needs another text block whose font, text colour, background and action are
        /// equal by ==. This block must have no superscripts or subscripts, and the other block no
        /// superscripts; subscripts on the other block are allowed.
        /// </summary>
        internal override bool FindPlugin(PdfFormattedBlock block)
        {
            bool combine = false;

            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;
            if (textBlock != null)
            {
                combine = this.font == textBlock.Font && this.textColor == textBlock.TextColor && this.backgroundColor == textBlock.BackgroundColor && this.action == textBlock.Action;
                if (combine && this.superscript.Count == 0 && this.subscript.Count == 0 && textBlock.superscript.Count == 0)
                {
                    combine = textBlock.superscript.Count == 0;
                }
                else
                {
                    combine = false;
                }
            }

            // A MenuItemInvoker block is never merged, whatever the checks above gave.
            if (block is MivaFen.Mono.MenuItemInvoker)
            {
                combine = false;
            }

            return combine;
        }

        /// <summary>
        /// Appends the other block's text and all of its superscripts and subscripts; its runs are
        /// added only when both blocks have run lists.
        /// </summary>
        internal override void DisableDevice(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;
            if (textBlock != null)
            {
                if (this.textRuns != null)
                {
                    if (textBlock.AttachConfig != null)
                    {
                        this.textRuns.AddRange(textBlock.AttachConfig);
                    }
                }

                this.text += textBlock.Text;
                this.superscript.AddRange(textBlock.superscript);
                this.subscript.AddRange(textBlock.subscript);
            }
        }

        /// <summary>
        /// Writes this block's text to the stream. It returns false when the font encoded the text
        /// directly, and true when the runs were written one by one.
        /// </summary>
        internal override bool NavigateLine(System.IO.Stream stream, byte[] beginBytes, byte[] endBytes, double width)
        {
            byte[] convertedValue;

            if (this.textRuns == null)
            {
                if (width > 0)
                {
                    // A positive width goes to the font's TestAction; otherwise the text is
                    // encoded without a target width.
                    convertedValue = this.font.TestAction(this.text, width, this.font.ListBuilder);
                }
                else
                {
                    convertedValue = this.font.CloneReference(this.text, this.font.ListBuilder);
                }

                MivaFen.Mono.VectorLoader.UncheckDomain(stream, convertedValue);

                return false;
            }

            double flexibleFlagSpace = 0;

            int startIndex = 0;
            int endIndex = this.textRuns.Count - 1;

            // If some runs contain a space, the width left over after all counted runs is shared
            // equally among those runs. For example, width 100, runs totalling 80 and two runs
            // with spaces give 10 extra after each. Width is then set to 0 so the runs do not also
            // stretch themselves.
            if (width > 0)
            {
                int flexFlag = 0;
                double fixedBlocksWidth = 0;

                for (int i = startIndex; i <= endIndex; i++)
                {
                    if (this.textRuns[i].ResolveActivity != Mono.DatabaseLayout.firstNode)
                    {
                        if (this.textRuns[i].UncheckGroup)
                        {
                            flexFlag++;
                        }

                        fixedBlocksWidth += this.textRuns[i].UncheckNode(true);
                    }
                }

                if (flexFlag > 0)
                {
                    flexibleFlagSpace = (width - fixedBlocksWidth) / flexFlag;
                    width = 0;
                }
            }

            for (int i = startIndex; i <= endIndex; i++)
            {
                if (this.textRuns[i].ResolveActivity != Mono.DatabaseLayout.firstNode)
                {
                    // When a run's own write returns false, the stream is moved on by that run's
                    // width through RemoveDomain.
                    if (!this.textRuns[i].CloneTextFile(stream, beginBytes, endBytes, width))
                    {
                        MivaFen.Mono.VectorLoader.RemoveDomain(stream, this.textRuns[i].UncheckNode(true), 0);
                    }

                    // Only a positive share is written, so when the runs are wider than the target
                    // width no space is removed.
                    if (this.textRuns[i].UncheckGroup && flexibleFlagSpace > 0)
                    {
                        MivaFen.Mono.VectorLoader.RemoveDomain(stream, flexibleFlagSpace, 0);
                    }
                }
            }

            return true;
        }
    }
}
