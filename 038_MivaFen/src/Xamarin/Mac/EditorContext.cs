/*
 * Parses and applies a chained class-based context substitution. CopyConfig reads a header of
 * offsets and then seeks to each one from the subtable start to load the coverage, three class
 * definitions and nested rule sets. UncheckCommand scans a glyph array and tries rules on each
 * covered glyph. A rule set is chosen by the glyph's input class, and each rule is matched against
 * input, backtrack and lookahead classes. On the first full match, the rule's lookup records are
 * applied to the matched input glyphs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Represents a class-based chained contexts substitution subtable.
    /// </summary>
    internal class EditorContext : DockingPaneLayout
    {
        #region Private Data: Lookup data
        /// <summary>
        /// Coverage only decides whether a glyph can start a match; the rule set itself is chosen
        /// through inputClassDef.
        /// </summary>
        TeltanexStream coverage;
        AspectSettings backtrackClassDef;
        AspectSettings inputClassDef;
        AspectSettings lookaheadClassDef;
        /// <summary>
        /// Indexed by the input class of the first glyph, with each entry holding rules that are
        /// tried in order. An entry is null where its class set offset was 0.
        /// </summary>
        ConnectionFactory[][] classSets;
        #endregion //Private Data
        #region Constructors & Destructors

        internal EditorContext()
        {
        }

        #endregion //Constructors & Destructors

        #region Properties
        internal TeltanexStream RebuildToolbar
        {
            get
            {
                return this.coverage;
            }
        }
        internal AspectSettings PublishMethod
        {
            get
            {
                return this.backtrackClassDef;
            }
        }
        internal AspectSettings DisableSolution
        {
            get
            {
                return this.inputClassDef;
            }
        }
        internal AspectSettings PrintTeltanex
        {
            get
            {
                return this.lookaheadClassDef;
            }
        }
        internal ConnectionFactory[][] CheckStore
        {
            get
            {
                return this.classSets;
            }
        }

        #endregion //Properties
        #region Static Methods

        /// <summary>
        /// The stream must be at the subtable start, because every offset in the header is added to
        /// startPosition. A zero offset means the part is absent and leaves its field null.
        /// </summary>
        internal static EditorContext CopyConfig(Stream firstGenerator)
        {
            long startPosition = firstGenerator.Position;

            EditorContext lookupSubtable = new EditorContext();

            // The first ushort is the subtable format, kept in lineCount.
            lookupSubtable.lineCount = ConnectBitmap(firstGenerator, ref lookupSubtable.isValid);
            ushort coverageOffset = ConnectBitmap(firstGenerator, ref lookupSubtable.isValid);
            ushort backtrackClassDefOffset = ConnectBitmap(firstGenerator, ref lookupSubtable.isValid);
            ushort inputClassDefOffset = ConnectBitmap(firstGenerator, ref lookupSubtable.isValid);
            ushort lookaheadClassDefOffset = ConnectBitmap(firstGenerator, ref lookupSubtable.isValid);
            ushort classSetCount = ConnectBitmap(firstGenerator, ref lookupSubtable.isValid);

            // The class set offsets follow the header directly and are read before any seeking.
            ushort[] classSetOffsets = new ushort[classSetCount];
            ReduceConnection(firstGenerator, classSetOffsets, ref lookupSubtable.isValid);


            // Coverage
            if (coverageOffset > 0)
            {
                long currentPosition = firstGenerator.Seek(startPosition + coverageOffset, SeekOrigin.Begin);

                lookupSubtable.coverage = TeltanexStream.CloseDockingPane(firstGenerator);
            }

            // read back class def
            if (backtrackClassDefOffset > 0)
            {
                firstGenerator.Seek(startPosition + backtrackClassDefOffset, SeekOrigin.Begin);
                lookupSubtable.backtrackClassDef = AspectSettings.CloseDockingPane(firstGenerator);
            }

            // read input class def
            if (inputClassDefOffset > 0)
            {
                long currentPosition = firstGenerator.Seek(startPosition + inputClassDefOffset, SeekOrigin.Begin);
                lookupSubtable.inputClassDef = AspectSettings.CloseDockingPane(firstGenerator);
            }

            // read lookahead class def
            if (lookaheadClassDefOffset > 0)
            {
                firstGenerator.Seek(startPosition + lookaheadClassDefOffset, SeekOrigin.Begin);
                lookupSubtable.lookaheadClassDef = AspectSettings.CloseDockingPane(firstGenerator);
            }

            // read class sets
            lookupSubtable.classSets = new ConnectionFactory[classSetCount][];
            {
                for (ushort classSetIndex = 0; classSetIndex < classSetCount; classSetIndex++)
                {
                    // A zero offset leaves this class set null, which UncheckCommand checks before
                    // use.
                    if (classSetOffsets[classSetIndex] != 0)
                    {
                        long currentPosition = firstGenerator.Seek(startPosition + classSetOffsets[classSetIndex], SeekOrigin.Begin);
                        ushort SubRulesetCount = ConnectBitmap(firstGenerator, ref lookupSubtable.isValid); // SubClassSetCount
                        ushort[] SubRulesetOffsets = new ushort[SubRulesetCount];
                        ReduceConnection(firstGenerator, SubRulesetOffsets, ref lookupSubtable.isValid);

                        lookupSubtable.classSets[classSetIndex] = new ConnectionFactory[SubRulesetCount];
                        for (ushort SubRuleSetIndex = 0; SubRuleSetIndex < SubRulesetCount; SubRuleSetIndex++)
                        {
                            // Rule offsets are relative to the class set's own start, not the
                            // subtable's, hence the sum of both offsets.
                            currentPosition = firstGenerator.Seek(startPosition + classSetOffsets[classSetIndex] + SubRulesetOffsets[SubRuleSetIndex], SeekOrigin.Begin);
                            lookupSubtable.classSets[classSetIndex][SubRuleSetIndex] = ConnectionFactory.CloseDockingPane(firstGenerator);
                        }

                    }
                }
            }

            // The stream is left after the last structure parsed, so a caller that needs its
            // earlier position must save it.
            return lookupSubtable;
        }

        #endregion //Static methods
        #region Methods & Operators

        /// <summary>
        /// Returns a new array in which every matched run is replaced and every other glyph is
        /// copied unchanged. Matching always reads the original input, so earlier replacements
        /// never feed later backtrack checks.
        /// </summary>
        internal override ushort[] UncheckCommand(params ushort[] firstGenerator)
        {
            var output = new List<ushort>(firstGenerator.Length);

            bool replaced;

            for (int i = 0; i < firstGenerator.Length; i++)
            {
                replaced = false;

                int coverageIndex = this.coverage.OpenOptions(firstGenerator[i]);

                // The coverage index only tells whether the glyph is covered. The set itself is
                // chosen by class.
                if (coverageIndex != -1)
                {
                    int setIndex = this.inputClassDef.IncreaseOutline(firstGenerator[i]);

                    // setIndex can be -1 or lie beyond classSets when the class definition and the
                    // rule sets disagree. Such glyphs are copied unchanged.
                    if (setIndex != -1 && setIndex < this.classSets.Length && this.classSets[setIndex] != null)
                    {
                        // The first rule that matches wins, and the break below stops later rules
                        // in the set from being tried.
                        foreach (ConnectionFactory rule in this.classSets[setIndex])
                        {
                            // -- input
                            int j = 0;
                            // The rule's input classes exclude the first glyph, which already
                            // matched through the set index, so matching starts at i + 1.
                            int k = i + 1;
                            while (k < firstGenerator.Length && j < rule.BatchBuildAssembly.Length)
                            {
                                setIndex = this.inputClassDef.IncreaseOutline(firstGenerator[k]);
                                if (setIndex != rule.BatchBuildAssembly[j])
                                {
                                    break;
                                }
                                k++;
                                j++;
                            }

                            if (j == rule.BatchBuildAssembly.Length)
                            {
                                // -- backtrack
                                j = 0;
                                // Backtrack walks leftwards from i - 1, so OpenView[0] is compared
                                // with the nearest preceding glyph.
                                k = i - 1;
                                while (k >= 0 && j < rule.OpenView.Length)
                                {
                                    setIndex = this.backtrackClassDef.IncreaseOutline(firstGenerator[k]);
                                    if (setIndex != rule.OpenView[j])
                                    {
                                        break;
                                    }
                                    k--;
                                    j++;
                                }

                                if (j == rule.OpenView.Length)
                                {
                                    // -- lookahead
                                    j = 0;
                                    // Lookahead starts right after the last input glyph. For
                                    // example, with i = 1 and one extra input class it starts at
                                    // index 3.
                                    k = i + rule.BatchBuildAssembly.Length + 1;
                                    while (k < firstGenerator.Length && j < rule.OrderTreeNode.Length)
                                    {
                                        setIndex = this.lookaheadClassDef.IncreaseOutline(firstGenerator[k]);
                                        if (setIndex != rule.OrderTreeNode[j])
                                        {
                                            break;
                                        }
                                        k++;
                                        j++;
                                    }

                                    if (j == rule.OrderTreeNode.Length)
                                    {
                                        // -- input + lookahead replacement
                                        int[] lookupRecords = rule.ExitMethod;
                                        ushort[] sequence = new ushort[rule.BatchBuildAssembly.Length + 1];
                                        // This copy stays in bounds because the input loop only
                                        // completes when i + BatchBuildAssembly.Length + 1 is at
                                        // most the input length.
                                        System.Array.Copy(firstGenerator, i, sequence, 0, sequence.Length);
                                        j = 0;
                                        // Lookup records are flat pairs of position and lookup
                                        // index. A trailing unpaired entry is skipped by the j + 1
                                        // test.
                                        for (; j + 1 < lookupRecords.Length; j += 2)
                                        {
                                            int pos = lookupRecords[j];         // position in input sequence
                                            int substLookupIndex = lookupRecords[j + 1];

                                            // Position 0 is the current glyph. Positions 1..n are
                                            // the matched glyphs that follow it in the text.
                                            if (pos < 0 || pos > rule.BatchBuildAssembly.Length)
                                            {
                                                continue;
                                            }

                                            int glyphIndex = sequence[pos];
                                            // ElementAtOrDefault yields null for an index outside
                                            // the list. Like any lookup that is not an
                                            // OutlineDesigner, that leaves the glyph unchanged.
                                            OutlineDesigner subtable = UnregisterVector.DisposeDatabase.DetachVector.ElementAtOrDefault(substLookupIndex) as OutlineDesigner;
                                            if (subtable != null)
                                            {
                                                glyphIndex = subtable.DisableSymbol(glyphIndex);
                                            }
                                            sequence[pos] = (ushort)glyphIndex;
                                        }
                                        output.AddRange(sequence);
                                        replaced = true;
                                        // Continuing the example with i = 1 and one extra input
                                        // glyph: i becomes 2 and the loop increment moves it to 3,
                                        // so the glyphs just replaced are not processed again.
                                        i += rule.BatchBuildAssembly.Length; // skip over input sequence
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }

                // Glyphs that are not covered, that have no class set or that match no rule are
                // copied as they are.
                if (!replaced)
                {
                    output.Add(firstGenerator[i]);
                }

            }

            return output.ToArray();
        }

        /// <summary>
        /// Only coverage membership is checked; the class definitions play no part.
        /// </summary>
        internal override bool SplitVector(int firstGenerator)
        {
            return this.coverage.SplitVector(firstGenerator);
        }

        #endregion //Methods & Operators

        /// <summary>
        /// Returns the string BookmarkSet.RegisterOutline gives for a fixed key, independent of
        /// this instance's data.
        /// </summary>
        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(0x1fee3);
        }
    }
}
