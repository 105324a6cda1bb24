/*
 * Parses a chained substitution table whose rule sets are chosen by coverage index, and applies it
 * to a glyph run. ReplaceBuilder reads the header and offset arrays, then seeks to the coverage
 * and to each rule set relative to the table start. ShowGroup walks the glyphs and picks a rule
 * set through the coverage. It then matches each rule's remaining input glyphs and replaces the
 * matched run after applying every recorded lookup to its chosen glyph.
 */
namespace MivaFen.Xamarin.iOS {
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class DiskAttribute : Drive {
        private RegistryOptions coverage;
        private SelectionResolver[][] ruleSets;

        internal DiskAttribute() {
        }

        internal RegistryOptions ShowVector {
            get { return coverage; }
        }

        internal SelectionResolver[][] UpdateIcon {
            get { return ruleSets; }
        }

        /// <summary>
        /// The stream must sit at the table's start, because every offset is relative to the
        /// position captured before the first read.
        /// </summary>
        internal static DiskAttribute ReplaceBuilder(Stream stream) {
            long start = stream.Position;
            DiskAttribute table = new DiskAttribute();

            table.managerList = ClearAssistant(stream, ref table.isValid);

            ushort coverageOffset = ClearAssistant(stream, ref table.isValid);

            ushort ruleSetCount = ClearAssistant(stream, ref table.isValid);
            ushort[] ruleSetOffsets = new ushort[ruleSetCount];
            ListToolbar(stream, ruleSetOffsets, ref table.isValid);

            // A zero coverage offset leaves coverage null.
            if (coverageOffset > 0) {
                stream.Seek(start + coverageOffset, SeekOrigin.Begin);
                table.coverage = RegistryOptions.AttachView(stream);
            }

            table.ruleSets = new SelectionResolver[ruleSetCount][];

            for (int i = 0; i < ruleSetCount; i++) {
                // Rule sets with a zero offset stay null, and ShowGroup skips null entries.
                if (ruleSetOffsets[i] != 0) {
                    ushort ruleCount;
                    stream.Seek(start + ruleSetOffsets[i], SeekOrigin.Begin);
                    ruleCount = ClearAssistant(stream, ref table.isValid);
                    ushort[] ruleOffsets = new ushort[ruleCount];
                    ListToolbar(stream, ruleOffsets, ref table.isValid);
                    table.ruleSets[i] = new SelectionResolver[ruleCount];

                    for (int j = 0; j < ruleCount; j++) {
                        // Rule offsets are relative to their rule set rather than to the table, so
                        // both offsets are added to start.
                        stream.Seek(start + ruleSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
                        table.ruleSets[i][j] = SelectionResolver.AttachView(stream);
                    }
                }
            }

            return table;
        }

        internal override bool BatchBuildImage(int glyph) {
            return coverage.BatchBuildImage(glyph);
        }

        /// <summary>
        /// Each matched run is replaced by a sequence of the same length, so the result always has
        /// as many glyphs as the input.
        /// </summary>
        internal override ushort[] ShowGroup(params ushort[] glyphs) {
            List<ushort> result = new List<ushort>(glyphs.Length);

            for (int position = 0; position < glyphs.Length; position++) {
                bool substituted = false;
                int ruleSetIndex = coverage.FormatGroup(glyphs[position]);

                // The coverage index doubles as the rule-set index. An index past the parsed sets,
                // or one that points to a null set, falls back to copying the glyph.
                if (ruleSetIndex != -1 && ruleSetIndex < ruleSets.Length && ruleSets[ruleSetIndex] != null) {
                    foreach (SelectionResolver rule in ruleSets[ruleSetIndex]) {
                        int matched = 0;

                        // Matching starts after the current glyph because the coverage already
                        // accepted it. A rule that reaches past the end of the run never matches
                        // fully.
                        for (int index = position + 1; index < glyphs.Length && matched < rule.DisconnectAction.Length; index++, matched++) {
                            if (glyphs[index] != rule.DisconnectAction[matched])
                                break;
                        }

                        if (matched == rule.DisconnectAction.Length) {
                            int[] records = rule.AttachResource;
                            ushort[] sequence = new ushort[rule.DisconnectAction.Length + 1];
                            // Example: at position 2, with a rule of two input glyphs, glyphs 2 to
                            // 4 are copied into sequence.
                            System.Array.Copy(glyphs, position, sequence, 0, sequence.Length);

                            for (int k = 0; k < records.Length; k += 2) {
                                int sequenceIndex = records[k];
                                int lookupIndex = records[k + 1];

                                if (sequenceIndex < 0 || sequenceIndex > rule.DisconnectAction.Length)
                                    continue;

                                int glyph = sequence[sequenceIndex];
                                // lookupIndex selects an entry of BatchBuildWindow, cast to
                                // CommandStack, whose result is truncated to 16 bits.
                                glyph = (ushort) (BatchBuildSymbol.UncheckConfig.BatchBuildWindow[lookupIndex] as CommandStack).GenerateDeployment(glyph);
                                sequence[sequenceIndex] = (ushort) glyph;
                            }

                            result.AddRange(sequence);

                            substituted = true;
                            // Skipping the input glyphs here, plus the loop's own increment,
                            // consumes the whole run. The first matching rule in the set wins.
                            position += rule.DisconnectAction.Length;
                            break;
                        }
                    }
                }

                if (!substituted)
                    result.Add(glyphs[position]);
            }

            return result.ToArray();
        }

        public override string ToString() {
            return PaneToken.SplitClient(130954);
        }
    }
}
