/*
 * Groups text runs with one paragraph direction so they can be trimmed, measured, broken into
 * lines and written to a PDF content stream. Runs are kept in logical order. Layout walks them
 * through an iterator that yields display order: unchanged for left-to-right text, reversed for
 * right-to-left text, with blocks of left-to-right runs keeping their own order. Writing takes its
 * text state from the first run's font.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class XmlFileProvider : BookmarkEventArgs
    {
        /// <summary>
        /// The list passed in is stored as is, so OpenCondition and the trims also change the
        /// caller's list.
        /// </summary>
        private List<ContextManager> runs;
        internal XmlFileProvider(List<ContextManager> runList, PdfTextDirection direction)
            : base("", null)
        {
            runs = runList;
            this.parentLine = direction;
        }

        internal List<ContextManager> SortConfig
        {
            get
            {
                return runs;
            }
        }

        internal override void OpenCondition(ContextManager run)
        {
            runs.Add(run);
        }

        /// <summary>
        /// Removes leading runs of kind normal or childLock and stops at the first run of any other
        /// kind; an empty list stays empty.
        /// </summary>
        internal override void RegisterMemory(char[] trimChars)
        {
            while (runs.Count > 0)
            {
                if (runs[0].BatchBuildBitmap != ViewEventArgs.normal)
                {
                    if (runs[0].BatchBuildBitmap != ViewEventArgs.childLock)
                    {
                        break;
                    }
                }
                runs.RemoveAt(0);
            }
        }

        /// <summary>
        /// Mirrors RegisterMemory, trimming from the end of the list.
        /// </summary>
        internal override void ReduceOptions(char[] trimChars)
        {
            while (runs.Count > 0)
            {
                if (runs[runs.Count - 1].BatchBuildBitmap != ViewEventArgs.normal && runs[runs.Count - 1].BatchBuildBitmap != ViewEventArgs.childLock)
                {
                    break;
                }

                runs.RemoveAt(runs.Count - 1);
            }
        }

        /// <summary>
        /// Sums each run's width; the widths array is not read, and an empty list gives 0.
        /// </summary>
        internal override double DisposeOutline(double[] widths, bool applySpacing)
        {
            double num = 0;

            for (int i = 0; i < runs.Count; i++)
            {
                num += runs[i].AddContext(applySpacing);
            }

            return num;
        }

        /// <summary>
        /// Greedy wrapping against options.Width. For example, with width 100 and runs word 60,
        /// normal 5, word 50: the first word leaves 40 and the normal run leaves 35. The second
        /// word needs 50 &gt; 35, so it starts a new line, which then has 50 left.
        /// </summary>
        internal override PdfTextLineCollection RegisterConnection(PdfStringLayoutOptions options)
        {
            List<PdfTextLine> lines = new List<PdfTextLine>();

            ReferenceCollection line = null;
            RunIterator manager = null;

            if (this.parentLine == PdfTextDirection.LeftToRight)
            {
                line = new DeploymentSite();
                manager = new LeftToRightRunIterator(runs);
            }
            else
            {
                line = new Selection();
                manager = new RightToLeftRunIterator(runs);
            }

            lines.Add(line);

            double availableWidth = options.Width;
            // True while the current line is fresh, so a run wider than the full width is still
            // placed and does not open empty line after empty line.
            bool lineAInitPosition = true;

            ContextManager run = null;

            while ((run = manager.CloseEmulator()) != null)
            {
                double runWidth = run.AddContext(true);

                // Normal and childLock runs are never wrapped and may overflow the remaining
                // width; once one is added, the line is no longer fresh.
                if (run.SortConfig)
                {
                    lineAInitPosition = false;

                    line.OpenDrive(run);

                    availableWidth -= runWidth;

                    // A childLock run forces a break after itself, and the next line starts fresh
                    // with the full width.
                    if (run.BatchBuildBitmap == ViewEventArgs.childLock)
                    {
                        line = (ReferenceCollection)line.AddContext();
                        lines.Add(line);
                        availableWidth = options.Width;
                        lineAInitPosition = true;
                    }

                    continue;                    
                }

                if (runWidth > availableWidth && !lineAInitPosition)
                {
                    line = (ReferenceCollection)line.AddContext();
                    lines.Add(line);
                    availableWidth = options.Width;
                }

                line.OpenDrive(run);

                availableWidth -= runWidth;

                lineAInitPosition = false;
            }

            return new PdfTextLineCollection(lines);
        }

        /// <summary>
        /// Puts every run on one line in display order, with no width limit.
        /// </summary>
        internal override PdfTextLine DetachActivator()
        {
            ReferenceCollection line = null;
            RunIterator manager = null;

            if (this.parentLine == PdfTextDirection.LeftToRight)
            {
                line = new DeploymentSite();
                manager = new LeftToRightRunIterator(runs);
            }
            else
            {
                line = new Selection();
                manager = new RightToLeftRunIterator(runs);
            }

            ContextManager run = null;

            while ((run = manager.CloseEmulator()) != null)
            {
                line.OpenDrive(run);
            }

            return line;
        }

        /// <summary>
        /// Writes the runs in logical order through a plain ReferenceCollection and returns false
        /// whatever that write does.
        /// </summary>
        internal override bool IncreaseStub(Stream stream, byte[] firstBuffer, byte[] secondBuffer, double offset)
        {
            ReferenceCollection line = new ReferenceCollection();

            for (int i = 0; i < this.runs.Count; i++)
            {
                line.OpenDrive(this.runs[i]);
            }

            line.IncreaseStub(stream, firstBuffer, secondBuffer, offset);

            return false;
        }

        /// <summary>
        /// Sets text state from the first run's font and the given values, selects fontName at that
        /// font's size, writes the runs, then closes with JoinDatabase. An empty run list makes
        /// runs[0] throw.
        /// </summary>
        internal override void AddContext(Stream stream, byte[] firstBuffer, byte[] secondBuffer, string fontName, PdfTextRenderingMode renderingMode, double value, double[] matrix, double x, double y)
        {
            AssistantScope.EnableVector(stream, (int)renderingMode, this.runs[0].FreeReference.CharacterSpacing, this.runs[0].FreeReference.HorizontalScaling, value, x, y);

            AssistantScope.RemoveConnection(stream, fontName, this.runs[0].FreeReference.Size);

            bool spaceMatch = IncreaseStub(stream, firstBuffer, secondBuffer, 0.0);

            AssistantScope.JoinDatabase(stream);
        }

        /// <summary>
        /// Returns runs one at a time; CloseEmulator gives null after the last item and never
        /// resets.
        /// </summary>
        private class RunIterator
        {
            protected List<ContextManager> items;
            protected int index;
            internal RunIterator(List<ContextManager> runList)
            {
                this.items = runList;
                index = 0;
            }

            internal virtual ContextManager CloseEmulator()
            {
                ContextManager manager = null;

                if (index < items.Count)
                {
                    manager = items[index++];
                }

                return manager;
            }
        }

        private class LeftToRightRunIterator : RunIterator
        {
            internal LeftToRightRunIterator(List<ContextManager> runList)
                : base(runList)
            {
            }
        }

        private class RightToLeftRunIterator : RunIterator
        {
            internal RightToLeftRunIterator(List<ContextManager> runList)
                : base(runList)
            {
                // Swaps in a reversed copy, so the caller's list keeps its order.
                this.items = new List<ContextManager>();
                this.items.AddRange(runList);
                this.items.Reverse();

                // Re-reverses each maximal block of consecutive LeftToRight runs. For example,
                // A(rtl) B(ltr) C(ltr) D(rtl) reverses to D C B A; the block C B at i=1 with count
                // 2 becomes B C, giving D B C A.
                for (int i = 0; i < this.items.Count; i++)
                {
                    if (this.items[i].SplitCondition == PdfTextDirection.LeftToRight)
                    {
                        int j = i + 1;

                        while (j < this.items.Count && this.items[j].SplitCondition == PdfTextDirection.LeftToRight)
                        {
                            j++;
                        }

                        int count = j - i;

                        if (count > 1)
                        {
                            this.items.Reverse(i, count);
                        }

                        // Puts i on the block's last item so the loop continues after the block; a
                        // single LeftToRight run needs no reversal.
                        i = i + count - 1;
                    }
                }
            }
        }
    }
}
