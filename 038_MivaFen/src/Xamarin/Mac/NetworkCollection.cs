/*
 * Holds a list of text runs and lays them out as PDF text lines, either wrapped to a width or as
 * one unbroken line, and writes them to a content stream. The direction stored in lineMap picks
 * both the line type and the iterator. Direction 0 walks the runs in stored order. Any other
 * direction walks a reordered copy, in which the list is reversed but each stretch of
 * Normal-script runs keeps its own order.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    internal class NetworkCollection : FormTable
    {
        /// <summary>
        /// This is the caller's list itself, not a copy. NavigateBitmap and the trimming methods
        /// change it, and JoinAspect hands the same list back.
        /// </summary>
        private List<AssemblyService> items;
        internal NetworkCollection(List<AssemblyService> runs, PdfTextDirection direction): base("", null)
        {
            items = runs;
            this.lineMap = direction;
        }

        internal List<AssemblyService> JoinAspect
        {
            get { return items; }
        }

        internal override void NavigateBitmap(AssemblyService item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Removes leading runs whose UnregisterStub is 0 or nextSession. It stops at the first run
        /// with any other value, and can empty the list.
        /// </summary>
        internal override void DisableForm(char[] trimChars)
        {
            while (items.Count > 0)
            {
                if (items[0].UnregisterStub != 0 && items[0].UnregisterStub != LineSerializer.nextSession)
                {
                    break;
                }
                items.RemoveAt(0);
            }
        }

        /// <summary>
        /// This mirrors DisableForm, removing runs from the end instead.
        /// </summary>
        internal override void RebuildNode(char[] trimChars)
        {
            while (items.Count > 0)
            {
                if (items[items.Count - 1].UnregisterStub != 0 && items[items.Count - 1].UnregisterStub != LineSerializer.nextSession)
                {
                    break;
                }
                items.RemoveAt(items.Count - 1);
            }
        }

        internal override double DisconnectQueue(double[] widths, bool includeSpacing)
        {
            double total = 0;
            for (int i = 0; i < items.Count; i++)
            {
                total += items[i].PublishView(includeSpacing);
            }
            return total;
        }

        /// <summary>
        /// Greedy wrapping against options.Width, measuring each run with spacing included.
        /// </summary>
        internal override PdfTextLineCollection DisconnectDevice(PdfStringLayoutOptions options)
        {
            List<PdfTextLine> lines = new List<PdfTextLine>();
            MethodLoader line = null;
            TreeNodeResolver iterator = null;
            if (this.lineMap == 0)
            {
                line = new ActionScope();
                iterator = new AssemblySet(items);
            }
            else
            {
                line = new XmlFile();
                iterator = new TemplateCollection(items);
            }
            // The first line is added before the loop, so an empty run list still yields one empty
            // line.
            lines.Add(line);
            double remaining = options.Width;
            bool lineStart = true;
            AssemblyService run = null;
            while ((run = iterator.SplitCommand()) != null)
            {
                double runWidth = run.PublishView(true);
                // A run with InsertProject set is appended without any width check. If its
                // UnregisterStub equals nextSession, it closes the line and a new one starts with
                // the full width.
                if (run.InsertProject == true)
                {
                    lineStart = false;
                    line.ExtractProcess(run);
                    remaining -= runWidth;
                    if (run.UnregisterStub == LineSerializer.nextSession)
                    {
                        line = line.PublishView();
                        lines.Add(line);
                        remaining = options.Width;
                        lineStart = true;
                    }
                }
                else
                {
                    // A run that does not fit starts a new line, unless the current line is still
                    // empty. A run wider than the whole width therefore goes alone onto its own
                    // line instead of looping. Example with width 100 and runs of 60 and 50: after
                    // 60, 40 remains, and since 50 > 40 the second run opens a new line with 50
                    // left.
                    if (runWidth > remaining && !lineStart)
                    {
                        line = line.PublishView();
                        lines.Add(line);
                        remaining = options.Width;
                    }
                    line.ExtractProcess(run);
                    remaining -= runWidth;
                    lineStart = false;
                }
            }

            return new PdfTextLineCollection(lines);
        }

        /// <summary>
        /// This uses the same iterator choice as DisconnectDevice but never breaks, so every run
        /// ends up on one line.
        /// </summary>
        internal override PdfTextLine TestQueue()
        {
            MethodLoader line = null;
            TreeNodeResolver iterator = null;
            if (lineMap == 0)
            {
                line = new ActionScope();
                iterator = new AssemblySet(items);
            }
            else
            {
                line = new XmlFile();
                iterator = new TemplateCollection(items);
            }
            AssemblyService run = null;
            while ((run = iterator.SplitCommand()) != null)
            {
                line.ExtractProcess(run);
            }
            return line;
        }

        /// <summary>
        /// This writes the runs in stored order, without the direction reordering, and always
        /// returns false.
        /// </summary>
        internal override bool PublishView(Stream stream, byte[] firstBytes, byte[] secondBytes, double offset)
        {
            MethodLoader line = new MethodLoader();
            for (int i = 0; i < this.items.Count; i++)
            {
                line.ExtractProcess(this.items[i]);
            }

            line.TestQueue(stream, firstBytes, secondBytes, offset);
            return false;
        }

        /// <summary>
        /// Text state, font name and size come from the first run only, so the list must not be
        /// empty, or items[0] throws.
        /// </summary>
        internal override void ExtractProcess(Stream stream, byte[] firstBytes, byte[] secondBytes, string fontName, PdfTextRenderingMode renderingMode, double textRise, double[] color, double x, double y)
        {
            DatabaseSerializer.IncreaseSymbol(stream, (int)renderingMode, this.items[0].OrderFile.CharacterSpacing, this.items[0].OrderFile.HorizontalScaling, textRise, x, y);
            DatabaseSerializer.LoadView(stream, fontName, this.items[0].OrderFile.Size);
            bool written = PublishView(stream, firstBytes, secondBytes, 0);
            DatabaseSerializer.ViewLine(stream);
        }

        private class TreeNodeResolver
        {
            protected List<AssemblyService> runs;
            protected int index;

            internal TreeNodeResolver(List<AssemblyService> runs)
            {
                this.runs = runs;
                index = 0;
            }

            /// <summary>
            /// This returns runs one by one and then null once they are used up.
            /// </summary>
            internal virtual AssemblyService SplitCommand()
            {
                AssemblyService run = null;
                if (index < runs.Count)
                {
                    run = runs[index++];
                }
                return run;
            }
        }

        private class AssemblySet : TreeNodeResolver
        {
            internal AssemblySet(List<AssemblyService> runs)
                : base(runs)
            {
            }
        }

        /// <summary>
        /// Reverses a copy, leaving the collection's own list in its order. Each maximal stretch of
        /// Normal-script runs is then reversed back, and i skips past it. Example: A, B, C, D with
        /// all but C Normal becomes D, C, B, A, then D, C, A, B.
        /// </summary>
        private class TemplateCollection : TreeNodeResolver
        {
            internal TemplateCollection(List<AssemblyService> runs): base(runs)
            {
                this.runs = new List<AssemblyService>();
                this.runs.AddRange(runs);
                this.runs.Reverse();
                for (int i = 0; i < this.runs.Count; i++)
                {
                    if (this.runs[i].JoinAspect == MivaFen.Graphics.Text.PdfTextScript.Normal)
                    {
                        int j = i + 1;
                        while (j < this.runs.Count && this.runs[j].JoinAspect == MivaFen.Graphics.Text.PdfTextScript.Normal)
                        {
                            ++j;
                        }
                        int length = j - i;
                        if (length > 1)
                        {
                            this.runs.Reverse(i, length);
                        }
                        i = i + length - 1;
                    }
                }
            }
        }
    }
}
