/*
 * Parses and applies a chained context rule built from coverage tables. ListTemplate reads a
 * format value, then the backtrack, input and lookahead coverage offsets and the lookup records,
 * and only afterwards seeks to each offset to load the coverages. ToggleConnection scans a glyph
 * array. Wherever the input, backtrack and lookahead coverages all match, it rewrites the matched
 * glyphs through the referenced lookups. TestIcon checks a glyph against the first input coverage
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    internal class PaneOptions : SolutionService
    {
        private StoreList[] backtrackCoverages;
        private StoreList[] inputCoverages;
        private StoreList[] lookaheadCoverages;
        /// <summary>
        /// Holds pairs of values: even indices are input sequence indices, odd indices are lookup
        /// indices, so its length is twice the record count.
        /// </summary>
        private int[] lookupRecords;

        internal PaneOptions()
            : base()
        {
        }

        internal StoreList[] ViewDeployment
        {
            get
            {
                return backtrackCoverages;
            }
        }

        internal StoreList[] DeployDevice
        {
            get
            {
                return inputCoverages;
            }
        }

        internal StoreList[] CopyDrive
        {
            get
            {
                return lookaheadCoverages;
            }
        }

        internal int[] ListPlugin
        {
            get
            {
                return lookupRecords;
            }
        }

        internal static PaneOptions ListTemplate(Stream stream)
        {
            // Coverage offsets in the table are relative to this start position.
            long start = stream.Position;
            PaneOptions table = new PaneOptions();
            table.activeUrl = BatchBuildEditor(stream, ref table.isValid);

            // All three offset arrays are read before any coverage, because the coverages lie
            // elsewhere in the table and are only reached by seeking afterwards.
            UInt16 backtrackCount = BatchBuildEditor(stream, ref table.isValid);
            UInt16[] backtrackOffsets = new UInt16[backtrackCount];
            ChangeToolbox(stream, backtrackOffsets, ref table.isValid);
            table.backtrackCoverages = new StoreList[backtrackCount];

            UInt16 inputCount = BatchBuildEditor(stream, ref table.isValid);
            UInt16[] inputOffsets = new UInt16[inputCount];
            ChangeToolbox(stream, inputOffsets, ref table.isValid);
            table.inputCoverages = new StoreList[inputCount];

            UInt16 lookaheadCount = BatchBuildEditor(stream, ref table.isValid);
            UInt16[] lookaheadOffsets = new UInt16[lookaheadCount];
            ChangeToolbox(stream, lookaheadOffsets, ref table.isValid);
            table.lookaheadCoverages = new StoreList[lookaheadCount];

            UInt16 recordCount = BatchBuildEditor(stream, ref table.isValid);
            // Two values per record, so three records fill six entries.
            table.lookupRecords = new int[recordCount * 2];
            BatchBuildToolbox(stream, table.lookupRecords, ref table.isValid);

            for (int j = 0; j < backtrackCount; j++)
            {
                // A zero offset is treated as absent and leaves that coverage entry null.
                if (backtrackOffsets[j] > 0)
                {
                    long position = stream.Seek(start + backtrackOffsets[j], SeekOrigin.Begin);
                    table.backtrackCoverages[j] = StoreList.EditVector(stream);
                }
            }

            for (int k = 0; k < inputCount; k++)
            {
                if (inputOffsets[k] > 0)
                {
                    long position = stream.Seek(start + inputOffsets[k], SeekOrigin.Begin);
                    table.inputCoverages[k] = StoreList.EditVector(stream);
                }
            }

            for (int l = 0; l < lookaheadCount; l++)
            {
                if (lookaheadOffsets[l] > 0)
                {
                    long position = stream.Seek(start + lookaheadOffsets[l], SeekOrigin.Begin);
                    table.lookaheadCoverages[l] = StoreList.EditVector(stream);
                }
            }
            return table;
        }

        /// <summary>
        /// Performs substitution of glyphs
        /// </summary>
        /// <param name="glyphs">source glyphs</param>
        /// <returns>substituted glyphs</returns>
        internal override UInt16[] ToggleConnection(params UInt16[] glyphs)
        {
            List<UInt16> result = new List<UInt16>(glyphs.Length);

            bool matched;
            int coverage;
            int index;

            for (int position = 0; position < glyphs.Length; position++)
            {
                matched = false;

                coverage = 0;
                // Checks glyphs forward from position against each input coverage in turn; if the
                // array ends first, coverage stays below the input count and there is no match.
                for (index = position; index < glyphs.Length && coverage < inputCoverages.Length; index++, coverage++)
                {
                    if (inputCoverages[coverage].CloseAddin(glyphs[index]) == -1)
                    {
                        break;
                    }
                }

                if (coverage == inputCoverages.Length) //match
                {
                    coverage = 0;
                    // Backtrack coverages are checked moving leftward, so backtrack[0] tests the
                    // glyph just before position and backtrack[1] the one before that.
                    for (index = position - 1; index >= 0 && coverage < backtrackCoverages.Length; index--, coverage++)
                    {
                        if (backtrackCoverages[coverage].CloseAddin(glyphs[index]) == -1)
                        {
                            break;
                        }
                    }

                    if (coverage == backtrackCoverages.Length)//match
                    {
                        coverage = 0;
                        // Lookahead starts at the first glyph after the input run.
                        for (index = position + inputCoverages.Length; index < glyphs.Length && coverage < lookaheadCoverages.Length; index++, coverage++)
                        {
                            if (lookaheadCoverages[coverage].CloseAddin(glyphs[index]) == -1)
                            {
                                break;
                            }
                        }

                        if (coverage == lookaheadCoverages.Length)//match
                        {
                            coverage = 0;
                            // Substitutions act on a copy of the matched input run, so later
                            // lookup records see glyphs changed by earlier ones.
                            UInt16[] sequence = new UInt16[inputCoverages.Length];
                            Array.Copy(glyphs, position, sequence, 0, inputCoverages.Length);
                            for (; coverage < lookupRecords.Length; coverage += 2)
                            {
                                // Each value is masked to its low 16 bits before use.
                                int sequenceIndex = lookupRecords[coverage] & 0xFFFF;
                                int lookupIndex = lookupRecords[coverage + 1] & 0xFFFF;

                                if (sequenceIndex >= inputCoverages.Length)
                                {
                                    continue;
                                }

                                int glyph = sequence[sequenceIndex];
                                // The lookup is taken by index from the shared lookup list; an
                                // index out of range or a lookup of another type leaves the glyph
                                // unchanged.
                                CommandInfo lookup = CheckNode.DeployDialog.ResolveDatabase.ElementAtOrDefault(lookupIndex) as CommandInfo;
                                if (lookup != null)
                                {
                                    glyph = (ushort)(lookup.FormatFile(glyph));
                                }
                                sequence[sequenceIndex] = (ushort)glyph;
                            }
                            result.AddRange(sequence);
                            matched = true;
                            // Skips past the consumed run; with an input of 3 at position 4,
                            // position becomes 6 and the loop's increment resumes at 7.
                            position = position + inputCoverages.Length - 1;
                        }
                    }
                }

                if (!matched)
                {
                    // Output always has the same length as the input, since a matched run is
                    // replaced by a sequence of the same length.
                    result.Add(glyphs[position]);
                }
            }
            return result.ToArray();
        }

        internal override bool TestIcon(int glyph)
        {
            // Tests only the first input coverage; MethodType.ClearSymbol uses it to reject a
            // glyph before full matching.
            return inputCoverages[0].TestIcon(glyph);
        }

        public override string ToString()
        {
            return TeltanexType.OrderToolbar(130636);
        }
    }
}
