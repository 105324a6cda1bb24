/*
 * Loads and applies a subtable whose rules list backtrack, input and lookahead glyph ids directly,
 * grouped into sets chosen by the first glyph's coverage index. Load reads the coverage and set
 * offsets, then loads each OutlineList rule at its set start plus the rule offset. For each
 * covered glyph, OrderPage tests the following input ids, the preceding backtrack ids and the ids
 * after the input span, in that order. The first full match emits one glyph per valid lookup
 * record through AllocateView.SaveToolbox.RegisterDirectory and skips the span.
 */
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// ChainingSubtable
    /// </summary>
    internal class PathService : StubInfo
    {
        private VectorSettings coverage;
        /// <summary>
        /// Indexed by coverage index; an entry stays null where its set offset was zero.
        /// </summary>
        private OutlineList[][] chainSubRuleSets;

        /// <summary>
        /// Chaining2SubClassTable
        /// </summary>
        internal PathService()
        { }

        internal VectorSettings Coverage
        { get { return this.coverage; } }

        internal OutlineList[][] ChainSubClassSets
        { get { return this.chainSubRuleSets; } }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        internal static PathService Load(System.IO.Stream stream)
        {
            // Every offset below is relative to this start.
            long currentPosition = stream.Position;

            PathService subtable = new PathService();

            subtable.rootLog = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort coverageOffset = OtfTable.ExitBitmap(stream, ref subtable.isValid);
            ushort chainSubClassSetCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort[] chainSubClassSetOffsets = new ushort[chainSubClassSetCount];

            OtfTable.UncheckNode(stream, chainSubClassSetOffsets, ref subtable.isValid);

            // A zero coverage offset leaves coverage null.
            if (coverageOffset > 0)
            {
                stream.Seek(currentPosition + coverageOffset, System.IO.SeekOrigin.Begin);

                subtable.coverage = VectorSettings.LoadGroup(stream);
            }

            subtable.chainSubRuleSets = new OutlineList[chainSubClassSetCount][];

            for (int i = 0; i < chainSubClassSetCount; i++)
            {
                if (chainSubClassSetOffsets[i] != 0)
                {
                    stream.Seek(currentPosition + chainSubClassSetOffsets[i], System.IO.SeekOrigin.Begin);

                    ushort chainSubClassRuleCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

                    ushort[] chainSubClassRuleOffsets = new ushort[chainSubClassRuleCount];

                    OtfTable.UncheckNode(stream, chainSubClassRuleOffsets, ref subtable.isValid);

                    subtable.chainSubRuleSets[i] = new OutlineList[chainSubClassRuleCount];

                    for (int j = 0; j < chainSubClassRuleCount; j++)
                    {
                        // A set at offset 40 with a rule at offset 8 is read 48 bytes past the
                        // subtable start.
                        stream.Seek(currentPosition + chainSubClassSetOffsets[i] + chainSubClassRuleOffsets[j], System.IO.SeekOrigin.Begin);

                        subtable.chainSubRuleSets[i][j] = OutlineList.LoadGroup(stream);
                    }
                }
            }

            return subtable;
        } // Chaining2SubClassTable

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

                // A -1 from SortPage counts as not covered.
                int coverageIndex = this.coverage.SortPage(glyphs[i]);

                // Sets with a zero offset are null, and this test keeps them from being iterated.
                if (coverageIndex != -1 && coverageIndex < this.chainSubRuleSets.Length && this.chainSubRuleSets[coverageIndex] != null)
                {
                    foreach (OutlineList chainInClassSubRule in this.chainSubRuleSets[coverageIndex])
                    {
                        int matchCount = 0;

                        int index = i + 1;

                        // OpenMemory lists the ids that must follow glyphs[i], which the coverage
                        // has already matched.
                        while (index < glyphs.Length && matchCount < chainInClassSubRule.OpenMemory.Length)
                        {
                            if (glyphs[index] != (chainInClassSubRule.OpenMemory)[matchCount])
                            {
                                break;
                            }

                            index += 1;
                            matchCount += 1;
                        }

                        if (matchCount == chainInClassSubRule.OpenMemory.Length)
                        {
                            matchCount = 0;

                            index = i - 1;

                            // Backtrack ids are compared leftward, with SelectAssembly[0] against
                            // the glyph at i - 1; reaching the start of the run early fails the
                            // rule.
                            while (index >= 0 && matchCount < chainInClassSubRule.SelectAssembly.Length)
                            {
                                if (glyphs[index] != (chainInClassSubRule.SelectAssembly)[matchCount])
                                {
                                    break;
                                }

                                index -= 1;
                                matchCount += 1;
                            }

                            if (matchCount == chainInClassSubRule.SelectAssembly.Length)
                            {
                                matchCount = 0;

                                // Lookahead starts after glyphs[i] and its OpenMemory.Length
                                // followers; i = 2 with two followers gives index 5.
                                index = i + chainInClassSubRule.OpenMemory.Length + 1;

                                // Running off the end of the run before every lookahead id is seen
                                // fails the rule.
                                while (index < glyphs.Length && matchCount < chainInClassSubRule.ReduceGroup.Length)
                                {
                                    if (glyphs[index] != (chainInClassSubRule.ReduceGroup)[matchCount])
                                    {
                                        break;
                                    }

                                    index += 1;
                                    matchCount += 1;
                                }

                                if (matchCount == chainInClassSubRule.ReduceGroup.Length)
                                {
                                    int[] lookupRecords = chainInClassSubRule.Show;

                                    for (matchCount = 0; matchCount < lookupRecords.Length; matchCount += 2)
                                    {
                                        int sequenceIndex = lookupRecords[matchCount];
                                        int lookupListIndex = lookupRecords[matchCount + 1];

                                        // Valid positions run from 0 to OpenMemory.Length; other
                                        // positions are skipped.
                                        if (sequenceIndex < 0 || sequenceIndex > chainInClassSubRule.OpenMemory.Length)
                                        {
                                            continue;
                                        }

                                        // After a full match, OpenMemory[k - 1] equals glyphs[i +
                                        // k], so this is the run's glyph at that position.
                                        int glyphIndex = (sequenceIndex == 0) ? glyphs[i] : (chainInClassSubRule.OpenMemory)[sequenceIndex - 1];

                                        // The entry is cast to PartitionScope, and its PrintDevice
                                        // result, narrowed to ushort, becomes the output glyph.
                                        glyphIndex = (ushort)((AllocateView.SaveToolbox.RegisterDirectory[lookupListIndex] as PartitionScope).PrintDevice(glyphIndex));

                                        // Only positions named by records are appended for the
                                        // span, so the output length for the span follows the
                                        // record count.
                                        substitutes.Add((ushort)glyphIndex);
                                    }

                                    match = true;

                                    // Jump over the matched followers; the loop increment then
                                    // moves past the span.
                                    i += chainInClassSubRule.OpenMemory.Length;

                                    break;
                                }
                            }
                        }
                    }
                } // if (coverageIndex != -1 && coverageIndex < chainSubRuleSets.Length)

                if (!match)
                {
                    // Uncovered or unmatched glyphs pass through unchanged.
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
            return this.coverage.FormatConnection(glyph);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(130814);
        }
    } // Chaining2SubClassTable
}
