/*
 * Parses a coverage-based chained substitution table and applies it to a glyph run. SelectVector
 * reads three offset arrays for the backtrack, input and lookahead coverages, then the
 * substitution records, and then seeks to each coverage relative to the table start. ShowGroup
 * tests each position against the input coverages, then walks backward through the backtrack
 * coverages and forward through the lookahead coverages. On a full match it applies the recorded
 * lookups to the input run.
 */
namespace MivaFen.Xamarin.iOS {
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class DiskList : TeltanexSite {
        private RegistryOptions[] backtrackCoverages;
        private RegistryOptions[] inputCoverages;
        private RegistryOptions[] lookaheadCoverages;
        private int[] substitutions;

        internal DiskList() {
        }

        internal RegistryOptions[] ReduceDisk {
            get { return backtrackCoverages; }
        }

        internal RegistryOptions[] ExtractMemory {
            get { return inputCoverages; }
        }

        internal RegistryOptions[] AllocateProcess {
            get { return lookaheadCoverages; }
        }

        internal int[] AttachResource {
            get { return substitutions; }
        }

        /// <summary>
        /// The stream must be positioned at the table start, because all coverage offsets are
        /// relative to it. The substitution records are read before any seek because they follow
        /// the offset arrays directly.
        /// </summary>
        internal static DiskList SelectVector(Stream stream) {
            long start = stream.Position;
            DiskList table = new DiskList();

            table.managerList = ClearAssistant(stream, ref table.isValid);

            ushort backtrackCount = ClearAssistant(stream, ref table.isValid);
            ushort[] backtrackOffsets = new ushort[backtrackCount];
            ListToolbar(stream, backtrackOffsets, ref table.isValid);

            table.backtrackCoverages = new RegistryOptions[backtrackCount];

            ushort inputCount = ClearAssistant(stream, ref table.isValid);
            ushort[] inputOffsets = new ushort[inputCount];
            ListToolbar(stream, inputOffsets, ref table.isValid);

            table.inputCoverages = new RegistryOptions[inputCount];

            ushort lookaheadCount = ClearAssistant(stream, ref table.isValid);
            ushort[] lookaheadOffsets = new ushort[lookaheadCount];
            ListToolbar(stream, lookaheadOffsets, ref table.isValid);

            table.lookaheadCoverages = new RegistryOptions[lookaheadCount];

            ushort substitutionCount = ClearAssistant(stream, ref table.isValid);

            table.substitutions = new int[substitutionCount * 2];
            // Two values are read per record, a sequence index followed by a lookup index.
            InsertToolbox(stream, table.substitutions, ref table.isValid);

            for (int j = 0; j < backtrackCount; j++) {
                if (backtrackOffsets[j] > 0) {
                    stream.Seek(start + backtrackOffsets[j], SeekOrigin.Begin);
                    table.backtrackCoverages[j] = RegistryOptions.AttachView(stream);
                }
            }

            for (int k = 0; k < inputCount; k++) {
                if (inputOffsets[k] > 0) {
                    stream.Seek(start + inputOffsets[k], SeekOrigin.Begin);
                    table.inputCoverages[k] = RegistryOptions.AttachView(stream);
                }
            }

            for (int l = 0; l < lookaheadCount; l++) {
                if (lookaheadOffsets[l] > 0) {
                    stream.Seek(start + lookaheadOffsets[l], SeekOrigin.Begin);
                    table.lookaheadCoverages[l] = RegistryOptions.AttachView(stream);
                }
            }

            return table;
        }

        internal override ushort[] ShowGroup(params ushort[] glyphs) {
            List<ushort> result = new List<ushort>(glyphs.Length);

            for (int position = 0; position < glyphs.Length; position++) {
                bool substituted = false;
                int matched = 0;
                int index = position;

                // Each input position has its own coverage, tried in order from the current glyph.
                // matched equals inputCoverages.Length only if every coverage accepts its glyph.
                for (; index < glyphs.Length && matched < inputCoverages.Length; index++, matched++) {
                    if (inputCoverages[matched].FormatGroup(glyphs[index]) == -1)
                        break;
                }

                if (matched == inputCoverages.Length) {
                    matched = 0;
                    // Backtrack coverages are matched walking backward: the first tests the glyph
                    // just before position, the second the one before that.
                    index = position - 1;

                    // Context checks read the original glyphs array, not result, so earlier
                    // substitutions don't change later matches.
                    for (; index >= 0 && matched < backtrackCoverages.Length; index--, matched++) {
                        if (backtrackCoverages[matched].FormatGroup(glyphs[index]) == -1)
                            break;
                    }

                    if (matched == backtrackCoverages.Length) {
                        matched = 0;
                        // Lookahead begins right after the input run; for example, position 3 with
                        // two input coverages starts at glyph 5.
                        index = position + inputCoverages.Length;

                        for (; index < glyphs.Length && matched < lookaheadCoverages.Length; index++, matched++) {
                            if (lookaheadCoverages[matched].FormatGroup(glyphs[index]) == -1)
                                break;
                        }

                        if (matched == lookaheadCoverages.Length) {
                            ushort[] sequence = new ushort[inputCoverages.Length];
                            System.Array.Copy(glyphs, position, sequence, 0, sequence.Length);

                            for (int k = 0; k < substitutions.Length; k += 2) {
                                // Masking keeps only the low 16 bits of each stored value.
                                int sequenceIndex = substitutions[k] & 0xffff;
                                int lookupIndex = substitutions[k + 1] & 0xffff;

                                // Records that index past the input run are skipped.
                                if (sequenceIndex >= sequence.Length)
                                    continue;

                                int glyph = sequence[sequenceIndex];

                                glyph = (ushort) (BatchBuildSymbol.UncheckConfig.BatchBuildWindow[lookupIndex] as CommandStack).GenerateDeployment(glyph);
                                sequence[sequenceIndex] = (ushort) glyph;
                            }

                            result.AddRange(sequence);

                            substituted = true;
                            // Moves to the last input glyph, and the loop's increment then steps
                            // past the run, so the output length equals the input length.
                            position += inputCoverages.Length - 1;
                        }
                    }
                }

                if (!substituted) {
                    result.Add(glyphs[position]);
                }
            }

            return result.ToArray();
        }

        internal override bool BatchBuildImage(int glyph) {
            // Only the first input coverage decides whether this table can start at a glyph.
            return inputCoverages[0].BatchBuildImage(glyph);
        }

        public override string ToString() {
            return PaneToken.SplitClient(130856);
        }
    }
}
