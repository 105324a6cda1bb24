/*
 * Lays out and writes a compound run made of spans kept in logical order. Callers append spans and
 * may strip space and newline spans from either end. The run can then be measured, broken into
 * lines against a width, built as one unbroken line, or written to a content stream. Line building
 * walks the spans through an enumerator chosen by the inherited text direction: logical order for
 * left-to-right, or reversed with left-to-right runs restored for right-to-left. Writing always
 * goes through a plain line filled in list order.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class FormStream : FileStream
    {
        /// <summary>
        /// Spans in logical order; the list passed in is kept and changed in place, not copied, so
        /// the caller sees appends and trims.
        /// </summary>
        private List<MenuItemContext> context;

        internal FormStream(List<MenuItemContext> context, PdfTextDirection textDirection) : base ("", null)
        {
            this.context = context;
            this.logPosition = textDirection;
        }

        //// Accessors
        internal List<MenuItemContext> UpdateWindow
        {
            get { return this.context; }
        }

        internal override void ProcessAssistant(MenuItemContext span)
        {
            this.context.Add(span);
        }

        /// <summary>
        /// Drops leading spans of the FontSize and LineHeight kinds (the single-space and newline
        /// spans SolutionQueue produces) up to the first other span; value is not used. A list
        /// holding only such spans ends empty.
        /// </summary>
        internal override void ProcessSelection(char[] value)
        {
            while (this.context.Count > 0)
            {
                if (this.context[0].ListCondition != ActivityResolver.FontSize && this.context[0].ListCondition != ActivityResolver.LineHeight)
                {
                    break;
                }
                this.context.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same as ProcessSelection but from the end, so trailing spaces and newlines go while
        /// inner ones stay.
        /// </summary>
        internal override void ShowCondition(char[] value)
        {
            while (this.context.Count > 0)
            {
                if (this.context[this.context.Count-1].ListCondition != ActivityResolver.FontSize && this.context[this.context.Count - 1].ListCondition != ActivityResolver.LineHeight)
                {
                    break;
                }
                this.context.RemoveAt(this.context.Count - 1);
            }
        }

        /// <summary>
        /// Sum of each span's own width; characterAdvance is not used here.
        /// </summary>
        internal override double PublishComponent(double[] characterAdvance, bool format)
        {
            double width = 0;

            for (int i = 0; i < this.context.Count; i++)
            {
                width += this.context[i].PrintDisk(format);
            }

            return width;
        }

        internal override PdfTextLineCollection BatchBuildPage(PdfStringLayoutOptions language)
        {
            List<PdfTextLine> textLines = new List<PdfTextLine>();

            ConfigResolver currentLine = null;
            ComponentOptions itemsEnumerator = null;

            if (this.logPosition == PdfTextDirection.LeftToRight)
            {
                currentLine = new DiskStack();
                itemsEnumerator = new DriveInfo(this.context);
            }
            else
            {
                currentLine = new EditorLayout();
                itemsEnumerator = new PluginConverter(this.context);
            }

            textLines.Add(currentLine);

            // width is the room left on the current line. wrapByWord is true only while the
            // current line has no span yet, so a word wider than the whole line is still placed
            // rather than leaving an empty line.
            double width = language.Width;
            bool wrapByWord = true;
            MenuItemContext span = null;

            while ((span = itemsEnumerator.SortAddin()) != null)
            {
                double addressInstance = span.PrintDisk(true);

                // Space and newline spans never move to a new line, so trailing spaces stay on the
                // line they end; a newline span is added first and then closes that line.
                if (span.ClearDisk == true)
                {
                    wrapByWord = false;
                    currentLine.DeployOutline(span);
                    width = width - addressInstance;
                    if (span.ListCondition == ActivityResolver.LineHeight)
                    {
                        // The line's PrintDisk returns the line to continue on, which joins the
                        // result at once.
                        currentLine = currentLine.PrintDisk();
                        textLines.Add(currentLine);
                        width = language.Width;
                        wrapByWord = true;
                    }
                }
                else
                {
                    // Example with Width 100: "hello" (40) leaves 60 and a space (5) leaves 55.
                    // "world" (60) then exceeds 55 on a non-empty line, so it starts a new line
                    // with 100 and leaves 40.
                    if (addressInstance > width && wrapByWord == false)
                    {
                        currentLine = currentLine.PrintDisk();
                        textLines.Add(currentLine);
                        width = language.Width;
                    }

                    currentLine.DeployOutline(span);
                    width = width - addressInstance;
                    wrapByWord = false;
                }
            }

            return (new PdfTextLineCollection(textLines));
        }

        /// <summary>
        /// Places every span on one line in the same visual order as BatchBuildPage, with no width
        /// limit.
        /// </summary>
        internal override PdfTextLine SelectControl()
        {
            ConfigResolver currentLine = null;
            ComponentOptions itemsEnumerator = null;

            if (this.logPosition == PdfTextDirection.LeftToRight)
            {
                currentLine = new DiskStack();
                itemsEnumerator = new DriveInfo(this.context);
            }
            else
            {
                currentLine = new EditorLayout();
                itemsEnumerator = new PluginConverter(this.context);
            }

            MenuItemContext span = null;
            while ((span = itemsEnumerator.SortAddin()) != null)
            {
                currentLine.DeployOutline(span);
            }

            return currentLine;
        }

        /// <summary>
        /// Writes through a plain ConfigResolver filled in list order, whatever the direction, and
        /// passes width on unchanged; the result is false.
        /// </summary>
        internal override bool PrintDisk(System.IO.Stream contentStream, byte[] operatorUncheck, byte[] operands, double width)
        {
            ConfigResolver line = new ConfigResolver();

            for (int i = 0; i < this.context.Count; i++)
			{
                line.DeployOutline(this.context[i]);
			}

            line.SelectControl(contentStream, operatorUncheck, operands, width);

            return false;
        }

        /// <summary>
        /// Needs at least one span: spacing, scaling and size come from the first span's font only,
        /// and an empty list makes the indexer throw ArgumentOutOfRangeException. matrix is not
        /// used.
        /// </summary>
        internal override void DeployOutline(System.IO.Stream contentStream, byte[] operator2, byte[] operands, string textRun, PdfTextRenderingMode textRenderingMode, double wordSpacing, double[] matrix, double x, double y)
        {
            AssistantDictionary.UpdateStub(contentStream, (int)textRenderingMode, this.context[0].CleanContext.CharacterSpacing, this.context[0].CleanContext.HorizontalScaling, wordSpacing, x, y);

            AssistantDictionary.FormatDrive(contentStream, textRun, this.context[0].CleanContext.Size);

            this.PrintDisk(contentStream, operator2, operands, 0);

            AssistantDictionary.RebuildTextFile(contentStream);
        }

        /// <summary>
        /// Forward cursor over a span list; SortAddin returns null once past the end, which ends
        /// the while loops above.
        /// </summary>
        private class ComponentOptions
        {
            protected List<MenuItemContext> context;
            protected int currentSpan;

            internal ComponentOptions (List<MenuItemContext> context)
            {
                this.context = context;
                this.currentSpan = 0;
            }

            internal virtual MenuItemContext SortAddin()
            {
                MenuItemContext enumerator = null;

                if (this.currentSpan < this.context.Count)
                {
                    enumerator = this.context[this.currentSpan++];
                }

                return enumerator;
            }
        }

        private class DriveInfo : ComponentOptions
        {
            internal DriveInfo (List<MenuItemContext> context) : base (context)
            {
            }
        }

        /// <summary>
        /// Works on its own copy, so the caller's list keeps logical order. After the whole copy is
        /// reversed, each run of two or more adjacent left-to-right spans is reversed back.
        /// Example: A(rtl) B(ltr) C(ltr) D(rtl) becomes D C B A, then the run C B turns into B C,
        /// giving D B C A.
        /// </summary>
        private class PluginConverter : ComponentOptions
        {
            internal PluginConverter (List<MenuItemContext> context) : base (context)
            {
                this.context = new List<MenuItemContext>();
                this.context.AddRange(context);
                this.context.Reverse();

                // reverse words
                int startOfDirectiveSpans = 0;
                while (startOfDirectiveSpans < this.context.Count)
                {
                    // find group of spans with left to right text direction.
                    if (this.context[startOfDirectiveSpans].UpdateWindow == PdfTextDirection.LeftToRight)
                    {
                        int endOfDirectiveSpans = startOfDirectiveSpans + 1;
                        while (endOfDirectiveSpans < this.context.Count && this.context[endOfDirectiveSpans].UpdateWindow == PdfTextDirection.LeftToRight)
                        {
                            endOfDirectiveSpans++;
                        }

                        int countOfDirectiveSpans = endOfDirectiveSpans - startOfDirectiveSpans;
                        if (countOfDirectiveSpans > 1)
                        {
                            this.context.Reverse(startOfDirectiveSpans, countOfDirectiveSpans);
                        }

                        // Moves to the run's last index; the increment below then lands on the
                        // first span after the run.
                        startOfDirectiveSpans = startOfDirectiveSpans + countOfDirectiveSpans - 1;
                    }

                    startOfDirectiveSpans++;
                }
            }
        }

    }
}
