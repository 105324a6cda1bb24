/*
 * Loads and applies a subtable whose rules match literal glyph ids over the input sequence only,
 * with no backtrack or lookahead checks. Load reads the coverage and the rule sets; NetworkLoader
 * reads each rule from an offset relative to its set. OrderPage picks the rule set by each glyph's
 * coverage index and takes the first rule whose remaining input glyphs follow exactly. It then
 * emits one glyph per valid lookup record through AllocateView.SaveToolbox.RegisterDirectory.
 */
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// ChainingContextSubtable
    /// </summary>
    internal class LineSerializer : MenuItemResolver
    {
        private VectorSettings coverage;
        /// <summary>
        /// Indexed by coverage index; a set stays null where its offset was zero.
        /// </summary>
        private NetworkLoader[][] chainSubRuleSets;

        /// <summary>
        /// Chaining1SubRuleSetTable
        /// </summary>
        internal LineSerializer()
        { }

        internal VectorSettings Coverage
        { get { return this.coverage; } }

        internal NetworkLoader[][] ChainSubRuleSets
        { get { return this.chainSubRuleSets; } }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        internal static LineSerializer Load(System.IO.Stream stream)
        {
            // The coverage and set offsets are relative to this position.
            long currentPosition = stream.Position;

            LineSerializer subtable = new LineSerializer();

            subtable.rootLog = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort coverageOffset = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort chainSubRuleSetCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort[] chainSubRuleSetOffsets = new ushort[chainSubRuleSetCount];

            OtfTable.UncheckNode(stream, chainSubRuleSetOffsets, ref subtable.isValid);

            if (coverageOffset > 0)
            {
                long seekResult = stream.Seek(currentPosition + coverageOffset, System.IO.SeekOrigin.Begin);

                subtable.coverage = VectorSettings.LoadGroup(stream);
            }

            subtable.chainSubRuleSets = new NetworkLoader[chainSubRuleSetCount][];

            for (int i = 0; i < chainSubRuleSetCount; i++)
            {
                if (chainSubRuleSetOffsets[i] != 0)
                {
                    long seekResult = stream.Seek(currentPosition + chainSubRuleSetOffsets[i], System.IO.SeekOrigin.Begin);

                    ushort chainSubRuleCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

                    ushort[] chainSubRuleOffsets = new ushort[chainSubRuleCount];

                    OtfTable.UncheckNode(stream, chainSubRuleOffsets, ref subtable.isValid);

                    subtable.chainSubRuleSets[i] = new NetworkLoader[chainSubRuleCount];

                    for (int j = 0; j < chainSubRuleCount; j++)
                    {
                        // A rule's offset is relative to its set, so both offsets are added to the
                        // subtable start.
                        seekResult = stream.Seek(currentPosition + chainSubRuleSetOffsets[i] + chainSubRuleOffsets[j], System.IO.SeekOrigin.Begin);

                        subtable.chainSubRuleSets[i][j] = NetworkLoader.LoadGroup(stream);
                    }
                }
            }

            return subtable;
        } // Chaining1SubRuleSetTable

        /// <summary>
        /// IsMatch
        /// </summary>
        /// <param name="glyph"></param>
        /// <returns></returns>
        internal override bool FormatConnection(int glyph)
        {
            return this.coverage.FormatConnection(glyph);
        }

        /// <summary>
        /// Substitute
        /// </summary>
        /// <param name="glyphs"></param>
        /// <returns></returns>
        internal override ushort[] OrderPage(params ushort[] glyphs)
        {
            List<ushort> substitutes = new List<ushort>(glyphs.Length);

            bool match;

            for (int i = 0; i < glyphs.Length; i++)
            {
                match = false;

                // A -1 counts as not covered, and an index past the set count is ignored.
                int coverageIndex = coverage.SortPage(glyphs[i]);

                if (coverageIndex != -1 && coverageIndex < this.chainSubRuleSets.Length)
                {
                    // Here the coverage index itself selects the rule set.
                    foreach (NetworkLoader chainInRuleSubRule in this.chainSubRuleSets[coverageIndex])
                    {
                        int matchCount = 0;

                        int index = i + 1;

                        // OpenMemory holds the glyph ids that must follow glyphs[i]; the coverage
                        // has already matched the first input glyph.
                        while (index < glyphs.Length && matchCount < chainInRuleSubRule.OpenMemory.Length)
                        {
                            if (glyphs[index] != (chainInRuleSubRule.OpenMemory)[matchCount])
                            {
                                break;
                            }

                            index += 1;
                            matchCount += 1;
                        }

                        if (matchCount == chainInRuleSubRule.OpenMemory.Length)
                        {
                            int[] lookupRecords = chainInRuleSubRule.Show;

                            for (matchCount = 0; matchCount < lookupRecords.Length; matchCount += 2)
                            {
                                int sequenceIndex = lookupRecords[matchCount];
                                int lookupListIndex = lookupRecords[matchCount + 1];

                                // Position 0 is the covered glyph and 1 to OpenMemory.Length are
                                // its followers; other positions are skipped.
                                if (sequenceIndex < 0 || sequenceIndex > chainInRuleSubRule.OpenMemory.Length)
                                {
                                    continue;
                                }

                                // After a full match, OpenMemory[k - 1] equals glyphs[i + k], so
                                // reading the rule gives the run's glyph. With OpenMemory [7, 9]
                                // and position 2, the glyph is 9.
                                int glyphIndex = (sequenceIndex == 0) ? glyphs[i] : (chainInRuleSubRule.OpenMemory)[sequenceIndex - 1];

                                glyphIndex = (ushort)((AllocateView.SaveToolbox.RegisterDirectory[lookupListIndex] as PartitionScope).PrintDevice(glyphIndex));

                                substitutes.Add((ushort)glyphIndex);
                            }

                            match = true;

                            // Skip the matched followers; the loop increment then steps past the
                            // span.
                            i += chainInRuleSubRule.OpenMemory.Length;

                            // The first matching rule in the set ends the search.
                            break;
                        }
                    }
                } // if (coverageIndex != -1 && coverageIndex < chainSubRuleSets.Length)

                if (!match)
                {
                    substitutes.Add(glyphs[i]);
                }
            } // for

            return substitutes.ToArray();
        } // Substitute

        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(131050);
        }
    } // Chaining1SubRuleSetTable
}
