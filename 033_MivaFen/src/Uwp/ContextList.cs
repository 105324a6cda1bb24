/*
 * Reads a class-based chaining context subtable (format 2) from a stream and applies it to a glyph
 * run. UnregisterImage records the subtable start and reads the header and offset arrays. It then
 * seeks to each offset, relative to that start, to parse the coverage, the three class definitions
 * and the rule sets, so the stream ends wherever the last child parse stopped. AllocateDomain
 * walks the glyph array and uses the coverage and the input class definition to pick a rule set.
 * It checks each rule's input, backtrack and lookahead class sequences before substituting through
 * the referenced lookups, while EditDatabase answers from the coverage alone.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class ContextList : ProjectStream {
        /// <summary>
        /// Coverage table of the first input glyph.
        /// </summary>
        NetworkFactory coverage;
        /// <summary>
        /// ClassDef table for the backtrack sequence.
        /// </summary>
        EmulatorSerializer classDef;
        /// <summary>
        /// ClassDef table for the input sequence.
        /// </summary>
        EmulatorSerializer classDefI;
        /// <summary>
        /// ClassDef table for the lookahead sequence.
        /// </summary>
        EmulatorSerializer classDefL;
        /// <summary>
        /// ChainSubClassSet tables, each holding the rules of one input class.
        /// </summary>
        ProjectContext[][] chainSubClassSets;
        internal ContextList() {
        }
        internal NetworkFactory Coverage {
            get {
                return coverage;
            }
        }
        internal EmulatorSerializer ClassDef {
            get {
                return classDef;
            }
        }
        internal EmulatorSerializer ClassDefI {
            get {
                return classDefI;
            }
        }
        internal EmulatorSerializer ClassDefL {
            get {
                return classDefL;
            }
        }
        internal ProjectContext[][] ChainSubClassSets {
            get {
                return chainSubClassSets;
            }
        }
        /// <summary>
        /// Every offset is relative to beginPosition, the subtable start. A zero offset for the
        /// coverage or a class definition leaves that field null, and AllocateDomain needs coverage
        /// and classDefI to be present. A failed read only clears isValid, and parsing carries on.
        /// </summary>
        internal static ContextList UnregisterImage(System.IO.Stream parent) {
            long beginPosition = parent.Position;
            ContextList subtable = new ContextList();
            subtable.substFormat = ReadUInt16(parent, ref subtable.isValid);
            ushort coverageOffset = ReadUInt16(parent, ref subtable.isValid);
            ushort classDefOffset = ReadUInt16(parent, ref subtable.isValid);
            ushort classDefIOffset = ReadUInt16(parent, ref subtable.isValid);
            ushort classDefLOffset = ReadUInt16(parent, ref subtable.isValid);
            ushort chainSubClassSetCount = ReadUInt16(parent, ref subtable.isValid);
            // A count of zero gives an empty offset array and no rule sets.
            ushort[] chainSubClassSetOffsets = new ushort[chainSubClassSetCount];
            ReadUIn16Array(parent, chainSubClassSetOffsets, ref subtable.isValid);
            if (coverageOffset > 0) {
                parent.Seek(beginPosition + coverageOffset, SeekOrigin.Begin);
                subtable.coverage = NetworkFactory.Parse(parent);
            }
            if (classDefOffset > 0) {
                parent.Seek(beginPosition + classDefOffset, SeekOrigin.Begin);
                subtable.classDef = EmulatorSerializer.Parse(parent);
            }
            if (classDefIOffset > 0) {
                parent.Seek(beginPosition + classDefIOffset, SeekOrigin.Begin);
                subtable.classDefI = EmulatorSerializer.Parse(parent);
            }
            if (classDefLOffset > 0) {
                parent.Seek(beginPosition + classDefLOffset, SeekOrigin.Begin);
                subtable.classDefL = EmulatorSerializer.Parse(parent);
            }
            // A set whose offset is zero stays null, and AllocateDomain skips null sets.
            subtable.chainSubClassSets = new ProjectContext[chainSubClassSetCount][];
            for (int sc = 0; sc < chainSubClassSetCount; sc++) {
                if (chainSubClassSetOffsets[sc] != 0) {
                    parent.Seek(beginPosition + chainSubClassSetOffsets[sc], SeekOrigin.Begin);
                    ushort chainSubClassRuleCount = ReadUInt16(parent, ref subtable.isValid);
                    ushort[] chainSubClassRuleOffsets = new ushort[chainSubClassRuleCount];
                    ReadUIn16Array(parent, chainSubClassRuleOffsets, ref subtable.isValid);
                    subtable.chainSubClassSets[sc] = new ProjectContext[chainSubClassRuleCount];
                    for (int r = 0; r < chainSubClassRuleCount; r++) {
                        // Rule offsets are relative to their own rule set, so both the set offset
                        // and the rule offset are added to the subtable start; e.g. a subtable at
                        // 100 with a set at 40 and a rule at 6 gives position 146.
                        parent.Seek(beginPosition + chainSubClassSetOffsets[sc] + chainSubClassRuleOffsets[r], System.IO.SeekOrigin.Begin);
                        subtable.chainSubClassSets[sc][r] = ProjectContext.Parse(parent);
                    }
                }
            }
            return subtable;
        }
        /// <summary>
        /// Builds a new glyph list instead of editing the input. At each position i, a glyph
        /// missing from the coverage is copied through unchanged.
        /// </summary>
        internal override ushort[] AllocateDomain(params ushort[] glyphId) {
            List<ushort> result = new System.Collections.Generic.List<ushort>(glyphId.Length);
            for (int i = 0; i < glyphId.Length; i++) {
                bool appliedRule = false;
                // Search within Coverage to find if input glyph is covered.
                int coverageIndex = coverage.CopyComponent(glyphId[i]);
                if (coverageIndex != -1) {
                    // The class of the first input glyph selects the set of rules to check.
                    int classIndex = classDefI.CopyGlyph(glyphId[i]);
                    // A class outside the rule-set array, or a null set, means no rule can apply
                    // to this glyph.
                    if (classIndex != -1 && classIndex < chainSubClassSets.Length && chainSubClassSets[classIndex] != null) {
                        foreach (ProjectContext rule in chainSubClassSets[classIndex]) {
                            // Check the rest of the input sequence.
                            int k = 0;
                            // k counts the matched values of the rule's BatchBuildDatabase, which
                            // are compared with input classes starting at the glyph after i.
                            // Running off the end of the glyph array stops the loop with k short,
                            // so the rule fails.
                            int j = i + 1;
                            for (; j < glyphId.Length && k < rule.BatchBuildDatabase.Length; j++, k++) {
                                int glyphClass = classDefI.CopyGlyph(glyphId[j]);
                                if (glyphClass != rule.BatchBuildDatabase[k]) {
                                    break;
                                }
                            }
                            if (k == rule.BatchBuildDatabase.Length) {
                                // Check the backtrack sequence.
                                k = 0;
                                // Backtrack values are compared while walking left from i - 1,
                                // using the backtrack class definition. At i = 0 the loop does not
                                // run, so only a rule with an empty backtrack can match there.
                                j = i - 1;
                                for (; j >= 0 && k < rule.HideDirectory.Length; j--, k++) {
                                    int glyphClass = classDef.CopyGlyph(glyphId[j]);
                                    if (glyphClass != rule.HideDirectory[k]) {
                                        break;
                                    }
                                }
                                if (k == rule.HideDirectory.Length) {
                                    // Check the lookahead sequence.
                                    k = 0;
                                    // The first input glyph sits at i and BatchBuildDatabase holds
                                    // only the classes after it, so the lookahead starts right
                                    // after the input span; e.g. i = 2 with two further input
                                    // classes starts the lookahead at 5.
                                    j = i + rule.BatchBuildDatabase.Length + 1;
                                    while (j < glyphId.Length && k < rule.ProcessEmulator.Length) {
                                        int glyphClass = classDefL.CopyGlyph(glyphId[j]);
                                        if (glyphClass != rule.ProcessEmulator[k]) {
                                            break;
                                        }
                                        j++;
                                        k++;
                                    }
                                    if (k == rule.ProcessEmulator.Length) {
                                        // ExitPlugin is read as flat pairs of sequence index and
                                        // lookup index, which is why l steps by 2. The glyph at i
                                        // + sequenceIndex goes through the lookup at lookupIndex,
                                        // cast to ImageInfo, and its single result is appended.
                                        int[] lookupRecords = rule.ExitPlugin;
                                        for (int l = 0; l < lookupRecords.Length; l += 2) {
                                            int sequenceIndex = lookupRecords[l];
                                            int lookupIndex = lookupRecords[l + 1];
                                            int substitutedGlyph = glyphId[i + sequenceIndex];
                                            substitutedGlyph = (ushort)((object)LookupType.TestProject.ListWindow[lookupIndex] as ImageInfo).OpenStream(substitutedGlyph);
                                            result.Add((ushort)substitutedGlyph);
                                        }
                                        appliedRule = true;
                                        // Skip the rest of the input sequence.
                                        i += rule.BatchBuildDatabase.Length;
                                        // Together with the loop's i++, the skip moves i past
                                        // every input glyph; e.g. a rule with two further classes
                                        // matched at i = 2 resumes at 5. The first matching rule
                                        // in the set wins.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Glyph was not covered or no rule matched, add it without affecting the glyph.
                if (!appliedRule) {
                    result.Add(glyphId[i]);
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// Reports only whether the glyph is in the coverage, that is, whether a match could start
        /// there; class and context are not consulted.
        /// </summary>
        internal override bool EditDatabase(int glyphId) {
            return coverage.EditDatabase(glyphId);
        }
        public override string ToString() {
            return "Chaining context lookup - format 2";
        }
    }
}
