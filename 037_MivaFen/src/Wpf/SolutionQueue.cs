/*
 * Plain text span measured and encoded by its font. It can trim itself, wrap itself into lines,
 * write itself, and split itself into word, space and newline spans, which are the pieces
 * FormStream's line breaking works on.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class SolutionQueue : MenuItemContext
    {
        internal SolutionQueue(string value, PdfFont cleanContext) : base(value, cleanContext)
        {
            // Kind LineBreak marks ordinary text; PublishComponent overrides it for spaces and
            // newlines.
            firstWindow = ActivityResolver.LineBreak;
        }

        internal override void BatchBuildPage (char[] value)
        {
            this.generatorDisposed = this.generatorDisposed.TrimStart(value);
        }

        internal override void SelectControl(char[] value)
        {
            this.generatorDisposed = this.generatorDisposed.TrimEnd (value);
        }

        /// <summary>
        /// format is ignored; the width is the font's measure of the whole text.
        /// </summary>
        internal override double PrintDisk(bool format)
        {
            return this.nextPath.ReduceMenuItem(this.generatorDisposed);
        }

        /// <summary>
        /// Same line splitting as ReferenceEventArgs.BatchBuildPage, applied to this span's text
        /// and font.
        /// </summary>
        internal override PdfTextLineCollection DeployOutline(PdfStringLayoutOptions language)
        {
            if (language == null)
            {
                throw new System.ArgumentNullException(FunctionContext.SearchEditor(81741));
            }

            if (language.Width <= 0)
            {
                throw new System.ArgumentOutOfRangeException(FunctionContext.SearchEditor(81800));
            }

            System.Collections.Generic.List<PdfTextLine> textLines = new System.Collections.Generic.List<PdfTextLine>();

            System.Collections.Generic.List<string> chunks = ConfigLayout.ProcessSelection(generatorDisposed, nextPath, language);

            for (int i = 0; i < chunks.Count; i++)
            {
                PdfTextLine textLine = new TextFileTree(chunks[i], nextPath, new PdfVisualRectangle(0, 0, nextPath.ReduceMenuItem(chunks[i]), nextPath.CleanContext));
                textLines.Add(textLine);
            }

            return new PdfTextLineCollection(textLines);
        }

        internal override bool TestAssembly(System.IO.Stream contentStream, byte[] operator_acSend, byte[] operands, double width)
        {
            byte[] operator2 = null;
            // Only the end is trimmed, so leading spaces are written. A positive width takes the
            // width-aware encoding, otherwise the plain one.
            string trimmedText = this.generatorDisposed.TrimEnd();

            if (width > 0)
            {
                operator2 = nextPath.BuildResource(trimmedText, width, nextPath.FindPage);
            }
            else
            {
                operator2 = nextPath.CleanBuilder(trimmedText, nextPath.FindPage);
            }

            AssistantDictionary.ConnectMemory(contentStream, operator2);
            return false;
        }

        /// <summary>
        /// Each space becomes its own FontSize span and each newline its own LineHeight span; runs
        /// of any other characters, tabs and carriage returns included, become LineBreak spans.
        /// Example: "ab", two spaces, "c" and a newline yield five spans: "ab", a space, a space,
        /// "c" and the newline. Empty text yields an empty list. Every piece shares this font and
        /// is left-to-right.
        /// </summary>
        internal override List<MenuItemContext> PublishComponent()
        {
            List<MenuItemContext> textSpanList = new List<MenuItemContext>();

            int textstart = 0;
            int chunkLength = 0;
            // split into words, spaces and line breaks.
            for (int pos = 0; pos < this.generatorDisposed.Length; pos++)
            {
                if (this.generatorDisposed[pos] == ' ' || this.generatorDisposed[pos] == '\n')
                {
                    // Flushes the word gathered so far before the separator itself is added.
                    if (chunkLength > 0)
                    {
                        SolutionQueue chunkSpan = new SolutionQueue (this.generatorDisposed.Substring(textstart, chunkLength), this.nextPath);
                        chunkSpan.ListCondition = ActivityResolver.LineBreak;
                        textSpanList.Add(chunkSpan);
                        chunkLength = 0;
                    }
                    SolutionQueue spaceSpan = new SolutionQueue(this.generatorDisposed.Substring(pos, 1), this.nextPath);
                    spaceSpan.ListCondition = this.generatorDisposed[pos] == ' ' ? ActivityResolver.FontSize : ActivityResolver.LineHeight;
                    textSpanList.Add(spaceSpan);
                }
                else
                {
                    if (chunkLength == 0)
                    {
                        textstart = pos;
                    }
                    chunkLength++;
                }
            }
            // Text that does not end in a separator leaves its last word here.
            if (chunkLength > 0)
            {
                SolutionQueue chunkSpan = new SolutionQueue(this.generatorDisposed.Substring(textstart, chunkLength), this.nextPath);
                chunkSpan.ListCondition = ActivityResolver.LineBreak;
                textSpanList.Add(chunkSpan);
            }

            return textSpanList;
        }
    }
}
