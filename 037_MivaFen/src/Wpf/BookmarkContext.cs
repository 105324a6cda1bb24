/*
 * Parses and applies a rule that matches a run of consecutive glyphs, with one coverage table per
 * position, and then rewrites selected glyphs through lookups from a shared list. ProcessAssembly
 * reads the counts, the coverage offsets and a flat array of index pairs, then seeks to each
 * coverage table. InsertOptions walks the glyph array, tries the rule at each position and emits
 * either the rewritten glyphs or the original one.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class BookmarkContext : PaneOptions
    {
        /// <summary>
        /// Holds one coverage per position of the matched run; an entry stays null when its offset
        /// is zero.
        /// </summary>
        private ImageConverter[] versionAvailable;
        /// <summary>
        /// Holds flat pairs: even slots hold a position within the run and odd slots hold an index
        /// into the shared lookup list.
        /// </summary>
        private int[] handlerList;

        internal BookmarkContext()
            : base()
        { }

        internal ImageConverter[] UncheckActivator
        {
            get
            {
                return versionAvailable;
            }
        }

        internal int[] RemoveSelection
        {
            get
            {
                return handlerList;
            }
        }

        internal static BookmarkContext ProcessAssembly(Stream optionsFile)
        {
            long startPosition = optionsFile.Position;
            BookmarkContext temp = new BookmarkContext();
            temp.nextLock = IncreaseTreeNode(optionsFile, ref temp.isValid);

            ushort coveragesCount = IncreaseTreeNode(optionsFile, ref temp.isValid);
            ushort subLookupCount = IncreaseTreeNode(optionsFile, ref temp.isValid);
            ushort[] coverageOffsets = new ushort[coveragesCount];
            FormatServer(optionsFile, coverageOffsets, ref temp.isValid);
            temp.versionAvailable = new ImageConverter[coveragesCount];
            // Each record takes two ints, so 3 records need 6 slots.
            temp.handlerList = new int[subLookupCount * 2];
            FormatServer(optionsFile, temp.handlerList, ref temp.isValid);

            for (int i = 0; i < coverageOffsets.Length; i++)
            {
                if (coverageOffsets[i] > 0)
                {
                    long getCurrPos = optionsFile.Seek(startPosition + coverageOffsets[i], SeekOrigin.Begin);

                    temp.versionAvailable[i] = ImageConverter.ShowRegistry(optionsFile);
                }
            }

            return temp;
        }

        internal override bool JoinActivator(int activeCancel)
        {
            // The coverage of the first position decides whether a glyph can start this rule.
            return versionAvailable[0].JoinActivator(activeCancel);
        }

        internal override ushort[] InsertOptions(params ushort[] activeCancel)
        {
            List<ushort> list = new List<ushort>(activeCancel.Length);
            for (int i = 0; i < activeCancel.Length; i++)
            {
                bool merge = false;
                int currEraIndex = 0;
                // Stops at the first position whose coverage returns -1, or when the input runs
                // out, so currEraIndex ends equal to the coverage count only on a full match.
                for (int j = i; j < activeCancel.Length && currEraIndex < versionAvailable.Length; j++, currEraIndex++)
                {
                    if (versionAvailable[currEraIndex].TestTreeNode(activeCancel[j]) == -1)
                    {
                        break;
                    }
                }

                if (versionAvailable.Length > 0 && currEraIndex == versionAvailable.Length)
                {
                    currEraIndex = 0;
                    for (; currEraIndex + 1 < handlerList.Length; currEraIndex += 2)
                    {
                        int index = handlerList[currEraIndex];
                        int singleSubstitutionTableIndex = handlerList[currEraIndex + 1];
                        // Records that point outside the run or past the input are skipped rather
                        // than failing the whole match.
                        if (index < 0 || index >= versionAvailable.Length || i + index >= activeCancel.Length)
                        {
                            continue;
                        }
                        var lookups = ProcessTeltanex.CloseMethod.SearchConfig;
                        if (singleSubstitutionTableIndex < 0 || singleSubstitutionTableIndex >= lookups.Length)
                        {
                            continue;
                        }
                        ControlScope lookup = lookups[singleSubstitutionTableIndex] as ControlScope;
                        if (lookup == null)
                        {
                            continue;
                        }
                        int eraGlyph = activeCancel[i + index];
                        // Only glyphs named by valid records reach the output, so with three
                        // coverages and one valid record the three input glyphs become one output
                        // glyph.
                        eraGlyph = (ushort)lookup.CopyNetwork(eraGlyph);
                        list.Add((ushort)eraGlyph);
                    }

                    merge = true;
                    // Jumps to the last glyph of the run, and the for loop's increment then moves
                    // past it; for example, i=0 with three coverages resumes at 3.
                    i = i + versionAvailable.Length - 1;
                }

                if (!merge)
                {
                    list.Add(activeCancel[i]);
                }
            }

            return list.ToArray();
        }

        public override string ToString()
        {
            return StubEventArgs.RebuildConfig(131678);
        }
    }
}
