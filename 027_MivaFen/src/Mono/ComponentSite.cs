/*
 * Parses a chained context subtable keyed by glyph classes and applies it to a glyph run.
 * SplitTextFile reads the header offsets, then seeks to and parses the coverage table, the
 * backtrack, input and lookahead class definitions, and each rule set, all relative to the
 * subtable start. UnregisterNode then walks the glyphs. A covered glyph selects the rule set for
 * its input class, and the first rule whose input, backtrack and lookahead classes all match
 * rewrites the matched run through the lookups its records name. AddCondition answers coverage
 * questions from the same coverage table.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class ComponentSite : StoreManager
    {
        /// <summary>
        /// Decides which glyphs may start a match; UnregisterNode passes through any glyph it
        /// reports as -1.
        /// </summary>
        private DockingPaneLoader coverage;

        private TeltanexSerializer backtrackClasses;

        private TeltanexSerializer inputClasses;

        private TeltanexSerializer lookaheadClasses;

        /// <summary>
        /// Indexed by input class. An entry stays null when its set offset is zero, and each inner
        /// array holds that set's rules in file order, which is the order they are tried.
        /// </summary>
        private ProcessStream[][] ruleSets;

        internal ComponentSite()
        {
        }

        internal DockingPaneLoader CleanXmlFile
        {
            get
            {
                return this.coverage;
            }
        }

        internal TeltanexSerializer IncreaseOptions
        {
            get
            {
                return this.backtrackClasses;
            }
        }

        internal TeltanexSerializer SortActivator
        {
            get
            {
                return this.inputClasses;
            }
        }

        internal TeltanexSerializer SavePane
        {
            get
            {
                return this.lookaheadClasses;
            }
        }

        internal ProcessStream[][] ClearBitmap
        {
            get
            {
                return this.ruleSets;
            }
        }

        internal static ComponentSite SplitTextFile(Stream stream)
        {
            long position = stream.Position;
            ComponentSite result = new ComponentSite();
            result.currentUri = OtfTable.PrintView(stream, ref result.isValid);
            ushort coverageOffset = OtfTable.PrintView(stream, ref result.isValid);
            ushort backtrackOffset = OtfTable.PrintView(stream, ref result.isValid);
            ushort inputOffset = OtfTable.PrintView(stream, ref result.isValid);
            ushort lookaheadOffset = OtfTable.PrintView(stream, ref result.isValid);
            ushort setCount = OtfTable.PrintView(stream, ref result.isValid);
            // All set offsets are read right after the header, before any seek moves the stream
            // elsewhere.
            ushort[] setOffsets = new ushort[(int) setCount];
            OtfTable.SearchSolution(stream, setOffsets, ref result.isValid);
            // A zero offset means the piece is absent and leaves its field null.
            if (coverageOffset > 0) {
                stream.Seek(position + coverageOffset, SeekOrigin.Begin);
                result.coverage = DockingPaneLoader.QuoteActivator(stream);
            }
            if (backtrackOffset > 0) {
                stream.Seek(position + backtrackOffset, SeekOrigin.Begin);
                result.backtrackClasses = TeltanexSerializer.QuoteActivator(stream);
            }
            if (inputOffset > 0) {
                long realPos = stream.Seek(position + inputOffset, SeekOrigin.Begin);
                result.inputClasses = TeltanexSerializer.QuoteActivator(stream);
            }
            if (lookaheadOffset > 0) {
                stream.Seek(position + lookaheadOffset, SeekOrigin.Begin);
                result.lookaheadClasses = TeltanexSerializer.QuoteActivator(stream);
            }
            result.ruleSets = new ProcessStream[(int) setCount][];
            ushort ruleCount;
            for (int i = 0; i < setCount; i++) {
                if (setOffsets[i] != 0) {
                    stream.Seek(position + setOffsets[i], SeekOrigin.Begin);
                    // Each rule set begins with its own count and offset list. Rule offsets are
                    // relative to the rule set, which is why the seek below adds both offsets to
                    // position.
                    ruleCount = OtfTable.PrintView(stream, ref result.isValid);
                    ushort[] ruleOffsets = new ushort[(int) ruleCount];
                    OtfTable.SearchSolution(stream, ruleOffsets, ref result.isValid);
                    result.ruleSets[i] = new ProcessStream[(int) ruleCount];
                    int j;
                    for (j = 0; j < ruleCount; j++) {
                        stream.Seek(position + setOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
                        result.ruleSets[i][j] = ProcessStream.QuoteActivator(stream);
                    }
                }
            }
            return
                result;
        }

        /// <summary>
        /// Returns an array the same length as the input. Every position emits exactly one glyph,
        /// either unchanged or substituted, and a match consumes its whole input run so those
        /// glyphs are not revisited.
        /// </summary>
        internal override ushort[] UnregisterNode(params ushort[] glyphs)
        {
            List<ushort> result = new List<ushort>(glyphs.Length);
            bool substituted;
            for (int i = 0; i < glyphs.Length; i++) {
                substituted = false;
                int coverageIndex = this.coverage.FindXmlFile(glyphs[i]);
                if (coverageIndex != -1) {
                    int glyphClass = this.inputClasses.AttachAddin(glyphs[i]);
                    // Classes beyond the rule set array have no rules, so the glyph passes
                    // through.
                    if (glyphClass != -1 && glyphClass < this.ruleSets.Length) {
                        ProcessStream[] rules = this.ruleSets[glyphClass];
                        // Rules are tried in order, and the break after a substitution makes the
                        // first full match win.
                        for (int j = 0; rules != null && j < rules.Length; j++) {
                            ProcessStream rule = rules[j];
                            int matched = 0;
                            // JoinNode lists the classes of the glyphs after the covered one, so
                            // its length excludes glyph i. Running out of glyphs leaves matched
                            // short, and the rule fails.
                            for (int k = i + 1; k < glyphs.Length; k++) {
                                if (matched >= rule.JoinNode.Length) {
                                    break;
                                }
                                glyphClass = this.inputClasses.AttachAddin(glyphs[k]);
                                if (glyphClass != rule.JoinNode[matched]) {
                                    break;
                                }
                                matched++;
                            }
                            if (matched == rule.JoinNode.Length) {
                                matched = 0;
                                // Backtrack classes are compared walking leftward from the glyph
                                // before i, against the original input rather than already
                                // substituted output.
                                for (int k = i - 1; k >= 0; k--) {
                                    if (matched >= rule.IncreaseLine.Length) {
                                        break;
                                    }
                                    glyphClass = this.backtrackClasses.AttachAddin(glyphs[k]);
                                    if (glyphClass != rule.IncreaseLine[matched]) {
                                        break;
                                    }
                                    matched++;
                                }
                                if (matched == rule.IncreaseLine.Length) {
                                    matched = 0;
                                    // Lookahead begins just past the input run: for i = 2 and a
                                    // JoinNode of length 1, input covers positions 2 and 3 and
                                    // lookahead starts at 4.
                                    for (int k = i + rule.JoinNode.Length + 1; k < glyphs.Length; k++) {
                                        if (matched >= rule.NavigateImage.Length) {
                                            break;
                                        }
                                        glyphClass = this.lookaheadClasses.AttachAddin(glyphs[k]);
                                        if (glyphClass != rule.NavigateImage[matched]) {
                                            break;
                                        }
                                        matched++;
                                    }
                                    if (matched == rule.NavigateImage.Length) {
                                        // ReplaceActivity holds flat pairs: a sequence position
                                        // followed by a lookup index.
                                        int[] records = rule.ReplaceActivity;
                                        matched = 0;
                                        for (int p = 0; p <= rule.JoinNode.Length; p++)
                                        {
                                            int glyph = glyphs[i + p];
                                            matched = 0;
                                            // Every pair naming position p applies its lookup in
                                            // record order, each feeding on the previous result.
                                            // The value is narrowed to ushort when added.
                                            while (matched < records.Length)
                                            {
                                                int sequenceIndex = records[matched];
                                                int lookupIndex = records[matched + 1];
                                                if (sequenceIndex == p) {
                                                    glyph = (ushort)((MenuItemInfo)ShowCondition.DisableActivity.UncheckIcon[lookupIndex]).RebuildDirectory(glyph);
                                                }
                                                matched += 2;
                                            }
                                            result.Add((ushort) glyph);
                                        }
                                        substituted = true;
                                        // Skips the rest of the run; with the loop increment, i
                                        // lands on the first glyph after it, such as 4 in the
                                        // example above.
                                        i += rule.JoinNode.Length;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Uncovered glyphs and glyphs that no rule matched are copied through as they are.
                if (!substituted) {
                    result.Add(glyphs[i]);
                }
            }
            return
                result.ToArray();
        }

        /// <summary>
        /// Only coverage decides this, regardless of whether any rule would match.
        /// </summary>
        internal override bool AddCondition(int glyph)
        {
            return
                this.coverage.AddCondition(glyph);
        }

        public override string ToString()
        {
            return OutlineManager.ExitXmlFile(130567);
        }
    }
}
