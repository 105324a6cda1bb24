/*
 * Holds a format 1 context substitution subtable and applies it to glyph runs. BuildConfig reads a
 * coverage table and, for each coverage index, a set of rules, each naming the glyphs that must
 * follow the covered glyph and the lookups to run on the matched sequence. PublishBuilder scans
 * the input, and when a covered glyph is followed by a rule's glyphs, rewrites that sequence
 * through lookups taken from the shared list at TestEditor.SplitTextFile.ReduceGroup; the first
 * rule that matches wins and everything else passes through unchanged.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Collection of composition rules[GSUB LookupType=5,ContextSubstFormat=1].
    /// Each covered glyph has a set of rules; a rule lists the glyphs that must
    /// follow it and the lookups to apply to the matched sequence.
    /// </summary>
    internal class MemoryFactory : PageEditor
    {
        private StreamFactory optionsPosition;
        /// <summary>
        /// Indexed by coverage index; each entry is the rule set for that covered glyph, or null
        /// when the set's offset was zero.
        /// </summary>
        private IconEditor[][] firstCaption;

        internal MemoryFactory()
        {
        }

        /// <summary>
        /// Gets coverage table.
        /// </summary>
        internal StreamFactory ListNode
        {
            get
            {
                return optionsPosition;
            }
        }

        /// <summary>
        /// Gets rule sets, one for each coverage index.
        /// </summary>
        internal IconEditor[][] ReplaceVector
        {
            get
            {
                return firstCaption;
            }
        }

        internal static MemoryFactory BuildConfig(Stream categoryList)
        {
            // Both coverage and rule set offsets are relative to this subtable's start, captured
            // before the header is read.
            long position = categoryList.Position;

            //new table
            MemoryFactory result = new MemoryFactory();

            //substFormat(always 1)
            result.parentData = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
            ushort coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
            ushort setCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);

            ushort[] setOffsets = new ushort[setCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, setOffsets, ref result.isValid);

            //coverage table
            if (coverageOffset > 0)
            {
                categoryList.Seek(position + coverageOffset, SeekOrigin.Begin);
                result.optionsPosition = StreamFactory.UncheckGroup(categoryList);
            }

            //rule sets
            result.firstCaption = new IconEditor[setCount][];
            for (int i = 0; i < setCount; i++)
            {
                if (setOffsets[i] != 0)
                {
                    //seek
                    categoryList.Seek(position + setOffsets[i], SeekOrigin.Begin);
                    ushort ruleCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
                    ushort[] ruleOffsets = new ushort[ruleCount];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, ruleOffsets, ref result.isValid);
                    result.firstCaption[i] = new IconEditor[ruleCount];
                    for (int j = 0; j < ruleCount; j++)
                    {
                        //read rule
                        categoryList.Seek(position + setOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
                        result.firstCaption[i][j] = IconEditor.UncheckGroup(categoryList);
                    }
                }
            }

            return result;
        }

        #region ISubstitution Members

        /// <summary>
        /// Determines whether specified glyph is in current coverage.
        /// </summary>
        internal override bool EditImage(int categoryList)
        {
            return optionsPosition.EditImage(categoryList);
        }

        /// <summary>
        /// Substitutes glyphs.
        /// </summary>
        internal override ushort[] PublishBuilder(params ushort[] categoryList)
        {
            List<ushort> glyphs = new List<ushort>(categoryList.Length);
            // Iterate through each input glyph
            for (int i = 0; i < categoryList.Length; i++)
            {
                bool proceed = false;
                // Find matching coverage index
                int coverageIndex = optionsPosition.RegisterVector(categoryList[i]);
                // The bounds and null checks let a covered glyph without a rule set fall through
                // to a plain copy.
                if (coverageIndex >= 0 && coverageIndex < firstCaption.Length && firstCaption[coverageIndex] != null)
                {
                    foreach (IconEditor rule in firstCaption[coverageIndex])
                    {
                        //compare following glyphs with rule input
                        int matched = 0;
                        int k = i + 1;
                        // Compares the glyphs after the covered one with the rule's following
                        // glyphs, stopping at the first difference or at the end of the input; a
                        // rule that runs past the end of the input cannot match.
                        while (k < categoryList.Length && matched < rule.SplitView.Length)
                        {
                            if (categoryList[k] != rule.SplitView[matched])
                            {
                                break;
                            }
                            k++;
                            matched++;
                        }
                        if (matched == rule.SplitView.Length)
                        {
                            //output substitute glyphs
                            int[] records = rule.DisposeOptions;
                            // Slot 0 holds the covered glyph and slots 1 onward the rule's
                            // following glyphs, so sequence indices run from 0 to SplitView.Length
                            // inclusive.
                            ushort[] sequence = new ushort[rule.SplitView.Length + 1];
                            sequence[0] = categoryList[i];
                            for (int s = 1; s < sequence.Length; s++)
                            {
                                sequence[s] = rule.SplitView[s - 1];
                            }
                            // Records come in pairs of sequence index and lookup index; the n + 1
                            // bound ignores a trailing unpaired value.
                            for (int n = 0; n + 1 < records.Length; n += 2)
                            {
                                int sequenceIndex = records[n];
                                int lookupIndex = records[n + 1];
                                // Out-of-range sequence indices are skipped; an out-of-range or
                                // non-BookmarkSet lookup leaves the glyph as it was.
                                if (sequenceIndex < 0 || sequenceIndex > rule.SplitView.Length)
                                {
                                    continue;
                                }
                                int glyph = sequence[sequenceIndex];
                                PaneManager[] lookups = TestEditor.SplitTextFile.ReduceGroup;
                                BookmarkSet lookup = (lookups != null && lookupIndex >= 0 && lookupIndex < lookups.Length) ? lookups[lookupIndex] as BookmarkSet : null;
                                if (lookup != null)
                                {
                                    glyph = (ushort)lookup.UncheckIcon(glyph);
                                }
                                sequence[sequenceIndex] = (ushort)glyph;
                            }
                            glyphs.AddRange(sequence);
                            proceed = true;
                            // Example: covered glyph g at i = 3 with a rule expecting [x, y]
                            // matches input [..., g, x, y, ...]; i becomes 5 and the loop's
                            // increment resumes at 6. A rule with no following glyphs matches at
                            // once and emits only g.
                            i += rule.SplitView.Length;
                            // Later rules in the set are not tried once one has matched.
                            break;
                        }
                    }
                }
                //if lookup was failed we write current glyph
                if (!proceed)
                {
                    glyphs.Add(categoryList[i]);
                }
            }
            // Return substituted glyphs
            return glyphs.ToArray();
        }
        #endregion

        public override string ToString()
        {
            return PaneStack.CleanServer(130734);
        }
    }
}
