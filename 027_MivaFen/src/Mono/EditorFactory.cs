/*
 * Loads and applies a subtable whose rules are written in glyph classes rather than glyph ids.
 * Load reads a coverage, three class definitions for backtrack, input and lookahead, and rule sets
 * indexed by input class, each holding GroupEditor rules at offsets relative to the set. In
 * OrderPage, a covered glyph picks the rule set for its input class, and each rule's input,
 * backtrack and lookahead class sequences are checked in that order. The first full match emits
 * one glyph per valid lookup record, resolved through AllocateView.SaveToolbox.RegisterDirectory,
 * and skips the matched span.
 */
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Mono;

namespace MivaFen.Mono
{
    /// <summary>
    /// ChainingSubtable
    /// </summary>
    internal class EditorFactory : StubInfo
    {
        private VectorSettings coverage;
        private StubManager backtrackClassDef;
        private StubManager inputClassDef;
        private StubManager lookaheadClassDef;
        /// <summary>
        /// The outer index is the input class of the first glyph; an inner array is null where that
        /// class has no set.
        /// </summary>
        private GroupEditor[][] chainSubRuleSets;

        /// <summary>
        /// Chaining3SubClassTable
        /// </summary>
        internal EditorFactory()
        { }

        internal VectorSettings Coverage
        { get { return this.coverage; } }

        internal StubManager BacktrackClasses
        { get { return this.backtrackClassDef; } }

        internal StubManager InputClasses
        { get { return this.inputClassDef; } }

        internal StubManager LookaheadClasses
        { get { return this.lookaheadClassDef; } }

        internal GroupEditor[][] ChainSubClassSets
        { get { return this.chainSubRuleSets; } }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        internal static EditorFactory Load(System.IO.Stream stream)
        {
            // Every header offset and every set offset is relative to this position.
            long currentPosition = stream.Position;

            EditorFactory subtable = new EditorFactory();

            subtable.rootLog = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort coverageOffset = OtfTable.ExitBitmap(stream, ref subtable.isValid);
            ushort backtrackClassDefOffset = OtfTable.ExitBitmap(stream, ref subtable.isValid);
            ushort inputClassDefOffset = OtfTable.ExitBitmap(stream, ref subtable.isValid);
            ushort lookaheadClassDefOffset = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            // A class at or above this count has no rules.
            ushort chainSubClassSetCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

            ushort[] chainSubClassSetOffsets = new ushort[chainSubClassSetCount];

            OtfTable.UncheckNode(stream, chainSubClassSetOffsets, ref subtable.isValid);

            // A zero offset leaves the matching table null.
            if (coverageOffset > 0)
            {
                long seekResult = stream.Seek(currentPosition + coverageOffset, System.IO.SeekOrigin.Begin);

                subtable.coverage = VectorSettings.LoadGroup(stream);
            }

            if (backtrackClassDefOffset > 0)
            {
                long seekResult = stream.Seek(currentPosition + backtrackClassDefOffset, System.IO.SeekOrigin.Begin);

                subtable.backtrackClassDef = StubManager.LoadGroup(stream);
            }

            if (inputClassDefOffset > 0)
            {
                long seekResult = stream.Seek(currentPosition + inputClassDefOffset, System.IO.SeekOrigin.Begin);

                subtable.inputClassDef = StubManager.LoadGroup(stream);
            }

            if (lookaheadClassDefOffset > 0)
            {
                long seekResult = stream.Seek(currentPosition + lookaheadClassDefOffset, System.IO.SeekOrigin.Begin);

                subtable.lookaheadClassDef = StubManager.LoadGroup(stream);
            }

            subtable.chainSubRuleSets = new GroupEditor[chainSubClassSetCount][];

            for (int i = 0; i < chainSubClassSetCount; i++)
            {
                if (chainSubClassSetOffsets[i] != 0)
                {
                    long seekResult = stream.Seek(currentPosition + chainSubClassSetOffsets[i], System.IO.SeekOrigin.Begin);

                    ushort chainSubClassRuleCount = OtfTable.ExitBitmap(stream, ref subtable.isValid);

                    ushort[] chainSubClassRuleOffsets = new ushort[chainSubClassRuleCount];

                    OtfTable.UncheckNode(stream, chainSubClassRuleOffsets, ref subtable.isValid);

                    subtable.chainSubRuleSets[i] = new GroupEditor[chainSubClassRuleCount];

                    for (int j = 0; j < chainSubClassRuleCount; j++)
                    {
                        // Rule offsets are relative to their set, so both are added to the
                        // subtable start: a set at 20 with a rule at 6 is read 26 bytes past the
                        // start.
                        seekResult = stream.Seek(currentPosition + chainSubClassSetOffsets[i] + chainSubClassRuleOffsets[j], System.IO.SeekOrigin.Begin);

                        subtable.chainSubRuleSets[i][j] = GroupEditor.LoadGroup(stream);
                    }
                }
            }

            return subtable;
        } // Chaining3SubClassTable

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

                if (coverageIndex != -1 && coverageIndex < this.chainSubRuleSets.Length)
                {
                    // The set is chosen by the first glyph's input class, not by its coverage
                    // index.
                    int classID = this.inputClassDef.ExitFile(glyphs[i]);

                    if (classID != -1 && classID < this.chainSubRuleSets.Length && this.chainSubRuleSets[classID] != null)
                    {
                        // The collection is fixed when the foreach starts, so overwriting classID
                        // in the loops below does not change which rules are tried.
                        foreach (GroupEditor chainInClassSubRule in this.chainSubRuleSets[classID])
                        {
                            int matchCount = 0;

                            // OpenMemory holds the classes of the input glyphs after the first,
                            // because the first was already used to select the set.
                            int index = i + 1;

                            while (index < glyphs.Length && matchCount < chainInClassSubRule.OpenMemory.Length)
                            {
                                classID = this.inputClassDef.ExitFile(glyphs[index]);

                                if (classID != (chainInClassSubRule.OpenMemory)[matchCount])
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

                                // Backtrack classes are tested leftward from i - 1 against
                                // backtrackClassDef; reaching the start early fails the rule.
                                while (index >= 0 && matchCount < chainInClassSubRule.SelectAssembly.Length)
                                {
                                    classID = this.backtrackClassDef.ExitFile(glyphs[index]);

                                    if (classID != (chainInClassSubRule.SelectAssembly)[matchCount])
                                    {
                                        break;
                                    }

                                    index -= 1;
                                    matchCount += 1;
                                }

                                if (matchCount == chainInClassSubRule.SelectAssembly.Length)
                                {
                                    matchCount = 0;

                                    // Lookahead starts after the first glyph and its
                                    // OpenMemory.Length followers; i = 1 with one follower gives
                                    // index 3.
                                    index = i + chainInClassSubRule.OpenMemory.Length + 1;

                                    while (index < glyphs.Length && matchCount < chainInClassSubRule.ReduceGroup.Length)
                                    {
                                        classID = this.lookaheadClassDef.ExitFile(glyphs[index]);

                                        if (classID != (chainInClassSubRule.ReduceGroup)[matchCount])
                                        {
                                            break;
                                        }

                                        index += 1;
                                        matchCount += 1;
                                    }

                                    if (matchCount == chainInClassSubRule.ReduceGroup.Length)
                                    {
                                        // Show holds flat pairs of input position and lookup list
                                        // index.
                                        int[] lookupRecords = chainInClassSubRule.Show;

                                        for (matchCount = 0; matchCount < lookupRecords.Length; matchCount += 2)
                                        {
                                            int sequenceIndex = lookupRecords[matchCount];
                                            int lookupListIndex = lookupRecords[matchCount + 1];

                                            // Valid positions run from 0, the first glyph, to
                                            // OpenMemory.Length, the last input glyph; other
                                            // positions are skipped.
                                            if (sequenceIndex < 0 || sequenceIndex > chainInClassSubRule.OpenMemory.Length)
                                            {
                                                continue;
                                            }

                                            // Positions read the original run, so each record sees
                                            // the glyph as it was before this rule's other
                                            // records.
                                            int glyphIndex = (sequenceIndex == 0) ? glyphs[i] : glyphs[i + sequenceIndex];

                                            glyphIndex = (ushort)((AllocateView.SaveToolbox.RegisterDirectory[lookupListIndex] as PartitionScope).PrintDevice(glyphIndex));

                                            // Only glyphs named by a record are appended for the
                                            // span, so a 3-glyph span with records for positions 0
                                            // and 2 yields 2 glyphs.
                                            substitutes.Add((ushort)glyphIndex);
                                        }

                                        match = true;

                                        // Skip the input followers; the loop increment then moves
                                        // past the span.
                                        i += chainInClassSubRule.OpenMemory.Length;

                                        // The first matching rule wins, and later rules in the set
                                        // are not tried.
                                        break;
                                    }
                                }
                            } // MATCH
                        }
                    } // if (classID != -1 && classID < chainSubRuleSets.Length)
                } // if (coverageIndex != -1 && coverageIndex < chainSubRuleSets.Length)

                if (!match)
                {
                    // Glyphs that start no matching rule pass through unchanged.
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
            // Only the coverage decides whether a glyph can begin a match; the class tests happen
            // later, in OrderPage.
            return this.coverage.FormatConnection(glyph);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(130883);
        }
    } // Chaining3SubClassTable
}
