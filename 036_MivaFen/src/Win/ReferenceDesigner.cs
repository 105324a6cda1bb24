/*
 * Represents text split into runs under one paragraph direction. DetachPane wraps the runs into
 * lines by width, ReplaceEmulator puts them all on one line, and the two writers emit them to a
 * stream. Left-to-right paragraphs use ComponentSite lines fed by a forward iterator.
 * Right-to-left ones use DeploymentDictionary lines fed by ReverseRunIterator, which reverses the
 * run order while keeping each left-to-right stretch in its original order.
 */
namespace MivaFen.Win {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    // internal class
    internal class ReferenceDesigner : TreeNodeAttribute {
        private List<BitmapList> textRuns;
        /// <summary>
        /// The base gets empty text and no font. The runs list is kept by reference, so
        /// IncreaseStream adds to the caller's list.
        /// </summary>
        internal ReferenceDesigner(List<BitmapList> runs, PdfTextDirection direction) : base("", null) {
            textRuns = runs;
            this.reasonSet = direction;
        }
        internal List<BitmapList> ExtractConfig {
            get {
                return textRuns;
            }
        }
        internal override void IncreaseStream(BitmapList run) {
            textRuns.Add(run);
        }
        /// <summary>
        /// Drops runs from the front while their DisconnectView is 0 or the
        /// TreeNodeDictionary.wrapperSet marker, stopping at the first other run. InsertOutline
        /// does the same from the end.
        /// </summary>
        internal override void SearchQueue(char[] trimChars) {
            while (textRuns.Count > 0) {
                if (textRuns[0].DisconnectView != 0 && textRuns[0].DisconnectView != TreeNodeDictionary.wrapperSet) {
                    break;
                }
                textRuns.RemoveAt(0);
            }
        }
        internal override void InsertOutline(char[] trimChars) {
            while (textRuns.Count > 0) {
                if (textRuns[textRuns.Count - 1].DisconnectView != 0 && textRuns[textRuns.Count - 1].DisconnectView != TreeNodeDictionary.wrapperSet) {
                    break;
                }
                textRuns.RemoveAt(textRuns.Count - 1);
            }
        }
        internal override double ProcessResource(double[] widths, bool includeSpacing) {
            double width = 0;
            for (int index = 0; index < textRuns.Count; index++) {
                width += textRuns[index].ReplaceMenuItem(includeSpacing);
            }
            return width;
        }
        internal override PdfTextLineCollection DetachPane(PdfStringLayoutOptions layoutOptions) {
            List<PdfTextLine> lines = new List<PdfTextLine>();
            SymbolService line = null;
            RunIterator iterator = null;
            if (this.reasonSet == PdfTextDirection.LeftToRight) {
                line = new ComponentSite();
                iterator = new ForwardRunIterator(textRuns);
            } else {
                line = new DeploymentDictionary();
                iterator = new ReverseRunIterator(textRuns);
            }
            lines.Add(line);
            // Greedy fill: runs with DisconnectClient set always go on the current line, and one
            // carrying the wrapperSet marker forces a new line after it. Other runs move to a new
            // line when wider than the remaining width, unless the line is still empty, so a run
            // wider than the whole width is still placed. Example: width 100 with runs 40, 50 and
            // 30 gives lines [40, 50] and [30].
            double remainingWidth = layoutOptions.Width;
            bool lineStart = true;
            BitmapList run = null;
            while ((run = iterator.Next()) != null) {
                double runWidth = run.ReplaceMenuItem(true);
                if (run.DisconnectClient) {
                    lineStart = false;
                    line.ProcessResource(run);
                    remainingWidth -= runWidth;
                    if (run.DisconnectView == TreeNodeDictionary.wrapperSet) {
                        // A forced break on the final run leaves an empty last line in the
                        // collection.
                        line = line.IncreaseStream();
                        lines.Add(line);
                        remainingWidth = layoutOptions.Width;
                        lineStart = true;
                    }
                } else {
                    if (runWidth > remainingWidth && !lineStart) {
                        line = line.IncreaseStream();
                        lines.Add(line);
                        remainingWidth = layoutOptions.Width;
                    }
                    line.ProcessResource(run);
                    remainingWidth -= runWidth;
                    lineStart = false;
                }
            }
            return new PdfTextLineCollection(lines);
        }
        internal override PdfTextLine ReplaceEmulator() {
            SymbolService line = null;
            RunIterator iterator = null;
            if (reasonSet == PdfTextDirection.LeftToRight) {
                line = new ComponentSite();
                iterator = new ForwardRunIterator(textRuns);
            } else {
                line = new DeploymentDictionary();
                iterator = new ReverseRunIterator(textRuns);
            }
            BitmapList run = null;
            while ((run = iterator.Next()) != null) {
                line.ProcessResource(run);
            }
            return line;
        }
        internal override bool ReplaceMenuItem(Stream stream, byte[] leadBytes, byte[] trailBytes, double offset) {
            // Uses a plain SymbolService fed in stored order, with no direction handling, then
            // writes it; the method always returns false.
            SymbolService line = new SymbolService();
            for (int index = 0; index < this.textRuns.Count; index++) {
                line.ProcessResource(this.textRuns[index]);
            }
            line.ShowStore(stream, leadBytes, trailBytes, offset);
            return false;
        }
        internal override void PublishDatabase(Stream stream, byte[] leadBytes, byte[] trailBytes, string fontName, PdfTextRenderingMode renderingMode, double spacing, double[] widths, double offsetX, double offsetY) {
            // Text state and font size come from the first run, so at least one run must exist.
            // The order is text state, font, run content, then DisconnectTemplate.
            DockingPaneResolver.TestNetwork(stream, (int)renderingMode, this.textRuns[0].IncreaseControl.CharacterSpacing, this.textRuns[0].IncreaseControl.HorizontalScaling, spacing, offsetX, offsetY);
            DockingPaneResolver.ConnectClient(stream, fontName, this.textRuns[0].IncreaseControl.Size);
            ReplaceMenuItem(stream, leadBytes, trailBytes, 0);
            DockingPaneResolver.DisconnectTemplate(stream);
        }
        private class RunIterator {
            protected List<BitmapList> runs;
            protected int position;
            internal RunIterator(List<BitmapList> runs) {
                this.runs = runs;
                position = 0;
            }
            /// <summary>
            /// Returns runs in order and null once all are used; an exhausted iterator is not
            /// reset.
            /// </summary>
            internal virtual BitmapList Next() {
                BitmapList run = null;
                if (position < runs.Count) {
                    run = runs[position++];
                }
                return run;
            }
        }
        private class ForwardRunIterator : RunIterator {
            internal ForwardRunIterator(List<BitmapList> runs) : base(runs) { }
        }
        private class ReverseRunIterator : RunIterator {
            /// <summary>
            /// Reverses a copy, then re-reverses each block of consecutive left-to-right runs. [L1,
            /// L2, R1, R2, L3] becomes [L3, R2, R1, L2, L1] and then [L3, R2, R1, L1, L2]. The
            /// caller's list is left as it was.
            /// </summary>
            internal ReverseRunIterator(List<BitmapList> runs) : base(runs) {
                this.runs = new List<BitmapList>(); this.runs.AddRange(runs); this.runs.Reverse();
                int index = 0;
                while (index < this.runs.Count) {
                    if (this.runs[index].ExtractConfig == PdfTextDirection.LeftToRight) {
                        int end = index + 1;
                        while (end < this.runs.Count && this.runs[end].ExtractConfig == PdfTextDirection.LeftToRight) {
                            end++;
                        }
                        int count = end - index;
                        if (count > 1) { this.runs.Reverse(index, count); }
                        // Jumps to the block's last index so the index++ below lands on the first
                        // run after the block.
                        index = index + count - 1;
                    } index++;
                }
            }
        }
    }
}
