/*
 * Reads a subtable whose backtrack, input and lookahead positions each have their own coverage,
 * and applies it to a glyph run. Load reads the counts and offset arrays first, then seeks to each
 * non-zero offset from the subtable start to load each VectorSettings. At every position,
 * OrderPage tests input coverage, then backtrack, then lookahead. On a full match it rewrites the
 * input glyphs through lookup records that index the shared
 * AllocateView.SaveToolbox.RegisterDirectory. Load must run before OrderPage or FormatConnection,
 * because both use the loaded arrays.
 */
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// ChainingContextSubtable
    /// </summary>
    internal class ConfigLayout : StubInfo
    {
        /// <summary>
        /// One coverage per input position, in order; an entry stays null where its offset was
        /// zero.
        /// </summary>
        private VectorSettings[] inputCoverages;
        /// <summary>
        /// Index 0 is tested against the glyph just before the input run, and higher indexes go
        /// further back.
        /// </summary>
        private VectorSettings[] backtrackCoverages;
        private VectorSettings[] lookaheadCoverages;
        /// <summary>
        /// Flat pairs: even slots hold a position within the input run and odd slots hold an index
        /// into the shared lookup list.
        /// </summary>
        private int[] lookupRecords;

        /// <summary>
        /// Chaining3SubCoverageTable
        /// </summary>
        internal ConfigLayout()
        { }

        internal VectorSettings[] BacktrackCoverages
        { get { return this.backtrackCoverages; } }

        internal VectorSettings[] InputCoverages
        { get { return this.inputCoverages; } }

        internal VectorSettings[] LookaheadCoverages
        { get { return this.lookaheadCoverages; } }

        internal int[] LookupRecords
        { get { return this.lookupRecords; } }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        internal static ConfigLayout Load(System.IO.Stream stream)
        {
            // Every coverage offset is relative to this position, so it is captured before any
            // header field is read.
            long currentPosition = stream.Position;

            ConfigLayout subtable = new ConfigLayout();

            // isValid goes by reference into every read so the helpers can update it; reading
            // continues either way.
            subtable.rootLog = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort backtrackGlyphCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort[] backtrackCoverageOffsets = new ushort[backtrackGlyphCount];

            OtfTable.UncheckNode(stream, backtrackCoverageOffsets, ref subtable.isValid);

            subtable.backtrackCoverages = new VectorSettings[backtrackGlyphCount];

            ushort inputGlyphCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort[] inputCoverageOffsets = new ushort[inputGlyphCount];

            OtfTable.UncheckNode(stream, inputCoverageOffsets, ref subtable.isValid);

            subtable.inputCoverages = new VectorSettings[inputGlyphCount];

            ushort lookaheadGlyphCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort[] lookaheadCoverageOffsets = new ushort[lookaheadGlyphCount];

            OtfTable.UncheckNode(stream, lookaheadCoverageOffsets, ref subtable.isValid);

            subtable.lookaheadCoverages = new VectorSettings[lookaheadGlyphCount];

            ushort lookupCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            // Two ints per record, so 3 records give a 6-slot array.
            subtable.lookupRecords = new int[(int)lookupCount * 2];

            OtfTable.UnregisterPackage(stream, subtable.lookupRecords, ref subtable.isValid);

            // The coverages are loaded only after the whole header is read, because each seek
            // moves the stream away from it.
            for (int i = 0; i < backtrackGlyphCount; i++)
            {
                if (backtrackCoverageOffsets[i] > 0)
                {
                    long seekResult = stream.Seek(currentPosition + backtrackCoverageOffsets[i], System.IO.SeekOrigin.Begin);

                    subtable.backtrackCoverages[i] = VectorSettings.LoadGroup(stream);
                }
            }

            for (int i = 0; i < inputGlyphCount; i++)
            {
                if (inputCoverageOffsets[i] > 0)
                {
                    long seekResult = stream.Seek(currentPosition + inputCoverageOffsets[i], System.IO.SeekOrigin.Begin);

                    subtable.inputCoverages[i] = VectorSettings.LoadGroup(stream);
                }
            }

            for (int i = 0; i < lookaheadGlyphCount; i++)
            {
                if (lookaheadCoverageOffsets[i] > 0)
                {
                    long seekResult = stream.Seek(currentPosition + lookaheadCoverageOffsets[i], System.IO.SeekOrigin.Begin);

                    subtable.lookaheadCoverages[i] = VectorSettings.LoadGroup(stream);
                }
            }

            return subtable;
        } // Chaining3SubCoverageTable

        /// <summary>
        /// Substitute
        /// </summary>
        /// <param name="glyphs"></param>
        /// <returns></returns>
        internal override ushort[] OrderPage(params ushort[] glyphs)
        {
            // Each input glyph yields exactly one output glyph, itself or a rewritten copy, so the
            // result has the same length as glyphs.
            List<ushort> substitutes = new List<ushort>(glyphs.Length);

            bool match;

            for (int i = 0; i < glyphs.Length; i++)
            {
                match = false;

                int matchCount = 0;

                // input covarage
                int index = i;

                // Walk forward from i, testing each glyph against the coverage for its position; a
                // -1 from SortPage counts as not covered and ends the walk.
                while (index < glyphs.Length && matchCount < this.inputCoverages.Length)
                {
                    int coverageIndex = this.inputCoverages[matchCount].SortPage(glyphs[index]);

                    if (coverageIndex == -1)
                    {
                        break;
                    }

                    index += 1;
                    matchCount += 1;
                }

                // The matchCount > 0 test means a subtable with no input coverages never matches.
                if (matchCount == this.inputCoverages.Length && matchCount > 0)
                {
                    matchCount = 0;

                    // backtrack covarage
                    index = i - 1;

                    // Backtrack walks leftward from i - 1. Reaching the start of the run before
                    // every coverage is tested leaves matchCount short, so the rule fails. Tests
                    // read the original glyphs, not substitutes already produced.
                    while (index >= 0 && matchCount < this.backtrackCoverages.Length)
                    {
                        int coverageIndex = this.backtrackCoverages[matchCount].SortPage(glyphs[index]);

                        if (coverageIndex == -1)
                        {
                            break;
                        }

                        index -= 1;
                        matchCount += 1;
                    }

                    if (matchCount == this.backtrackCoverages.Length)
                    {
                        matchCount = 0;

                        // lookahead covarage
                        index = i + this.inputCoverages.Length;

                        // Lookahead starts just after the input span; with 2 input coverages and i
                        // = 1 it starts at index 3.
                        while (index < glyphs.Length && matchCount < this.lookaheadCoverages.Length)
                        {
                            int coverageIndex = this.lookaheadCoverages[matchCount].SortPage(glyphs[index]);

                            if (coverageIndex == -1)
                            {
                                break;
                            }

                            index += 1;
                            matchCount += 1;
                        }

                        if (matchCount == this.lookaheadCoverages.Length)
                        {
                            matchCount = 0;

                            // Records act on a copy of the matched span, so the caller's array is
                            // not changed.
                            ushort[] inputGlyphs = new ushort[this.inputCoverages.Length];

                            System.Array.Copy(glyphs, i, inputGlyphs, 0, inputGlyphs.Length);

                            while (matchCount < this.lookupRecords.Length)
                            {
                                // Both halves of the record are masked to their low 16 bits.
                                int sequenceIndex = this.lookupRecords[matchCount] & 0xffff;

                                int lookupListIndex = this.lookupRecords[matchCount + 1] & 0xffff;

                                // Records that point outside the input span are skipped.
                                if (sequenceIndex < this.inputCoverages.Length && i + sequenceIndex < glyphs.Length)
                                {
                                    int glyphIndex = inputGlyphs[sequenceIndex];

                                    // The lookup entry is cast to PartitionScope, and its
                                    // PrintDevice result, narrowed to ushort, replaces the glyph.
                                    glyphIndex = (ushort)((AllocateView.SaveToolbox.RegisterDirectory[lookupListIndex] as PartitionScope).PrintDevice(glyphIndex));

                                    inputGlyphs[sequenceIndex] = (ushort)glyphIndex;
                                }

                                matchCount += 2;
                            }

                            substitutes.AddRange(inputGlyphs);

                            match = true;

                            // Skip the rest of the span. With 2 input coverages at i = 1, this
                            // sets i to 2 and the loop increment moves on to 3.
                            i = i + this.inputCoverages.Length - 1;
                        }
                    }
                }

                if (!match)
                {
                    // Unmatched glyphs pass through unchanged.
                    substitutes.Add(glyphs[i]);
                }
            } // for

            return substitutes.ToArray();
        } // Substitute

        /// <summary>
        /// IsMatch
        /// </summary>
        /// <param name="glyph"></param>
        /// <returns></returns>
        internal override bool FormatConnection(int glyph)
        {
            // Only the first input coverage decides whether a glyph can start this rule.
            return this.inputCoverages[0].FormatConnection(glyph);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(130952);
        }
    } // Chaining3SubCoverageTable
}
