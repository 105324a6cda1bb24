/*
 * Parses a subtable whose rule sets are chosen by coverage index and whose rules compare raw glyph
 * ids, then rewrites glyph sequences with it. ReducePackage reads the header at the stream
 * position and seeks by offsets from the subtable start. It builds the StreamProvider coverage map
 * and a jagged array of MethodTable rules. SaveComponent checks each rule's input, backtrack and
 * lookahead glyphs around a covered glyph. On a match it passes chosen positions of the run
 * through lookups before copying the run out.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class TreeNodeQueue : DatabaseContext
    {
        private StreamProvider reasonInstance; //Offset to Coverage table, from the beginning of the substitution subtable
        /// <summary>
        /// Rule sets indexed by coverage index. An entry stays null when its set offset is zero.
        /// </summary>
        private MethodTable[][] lastMessage;

        internal TreeNodeQueue()
            : base()
        {

        }

        #region " Variables: "

        internal StreamProvider TestEditor
        {
            get
            {
                return this.reasonInstance;
            }
        }

        internal MethodTable[][] LoadDevice
        {
            get
            {
                return this.lastMessage;
            }
        }
        #endregion

        #region " Util "

        /// <summary>
        /// Needs a seekable stream at the subtable start. On return the stream sits after the last
        /// rule read.
        /// </summary>
        internal static TreeNodeQueue ReducePackage(Stream reasonSet)
        {
            long offset = reasonSet.Position;
            //createthe subtable classs
            TreeNodeQueue gsubTable = new TreeNodeQueue();

            // Header order: a ushort kept in lastSyncObject, then the coverage offset, the set
            // count and the set offsets.
            gsubTable.lastSyncObject = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);

            // gets the offset to the coverage lookup table relative from the current possition in `sfnt`.
            ushort coverageOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            // gets the number of possible substitution tables.
            ushort ligatureSetTableCount = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid); // The number of substitution arrays
            // get the offset values for the substitution arrays
            ushort[] ligatureSetTableOffsets = new ushort[ligatureSetTableCount];
            OtfTable.FreePane(reasonSet, ligatureSetTableOffsets, ref gsubTable.isValid);//The offsets to _all_ substitution arrays

            if (coverageOffset > 0)
            {
                // get the coverage lookup table for this substitution.
                long vb = reasonSet.Seek(offset + coverageOffset, SeekOrigin.Begin);
                // retrive that teble
                gsubTable.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }


            gsubTable.lastMessage = new MethodTable[ligatureSetTableCount][];
            // Get offset list of LigatureSetTables.
            for (int i = 0; i < ligatureSetTableCount; i++)
            {
                // A zero set offset leaves that set null, and SaveComponent treats a null set as
                // having no rules.
                if (ligatureSetTableOffsets[i] != 0)
                {
                    // set the offset to the first substitution array
                    long ab = reasonSet.Seek(offset + ligatureSetTableOffsets[i], SeekOrigin.Begin);
                    ushort ligatureCount = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
                    ushort[] ligatureOffset = new ushort[ligatureCount];
                    OtfTable.FreePane(reasonSet, ligatureOffset, ref gsubTable.isValid);

                    // Get ligature tables for each LigatureSetTable.
                    // This also creates objects for each ligature found in the font.
                    gsubTable.lastMessage[i] = new MethodTable[ligatureCount];
                    // Rule offsets are relative to their set, so each rule sits at subtable start
                    // plus set offset plus rule offset.
                    for (int j = 0; j < ligatureCount; j++)// step through each substitution
                    {
                        // Get the offset to the glyph array from the glyphIndex.
                        // The offset for lookupIndecies[2] is substituteOffsets[j]
                        long cg = reasonSet.Seek(offset + ligatureSetTableOffsets[i] + ligatureOffset[j], SeekOrigin.Begin);
                        gsubTable.lastMessage[i][j] = MethodTable.EnableConfig(reasonSet);
                    }
                }
            }

            return gsubTable;
        }

        /// <summary>
        /// Copies glyphs that no matched rule consumes into a new array, in their original order.
        /// </summary>
        internal override ushort[] SaveComponent(params ushort[] reasonSet)
        {
            List<ushort> substitute = new List<ushort>(reasonSet.Length);
            for (int i = 0; i < reasonSet.Length; i++)
            {
                bool b = false;
                int iCoverageIndex = this.reasonInstance != null ? this.reasonInstance.UnregisterDeployment(reasonSet[i]) : -1;
                // Unlike the class-based subtables, here the coverage index itself selects the
                // rule set.
                if (iCoverageIndex >= 0 && iCoverageIndex < this.lastMessage.Length && this.lastMessage[iCoverageIndex] != null)
                {
                    //found a match
                    foreach (MethodTable acti in this.lastMessage[iCoverageIndex])
                    {
                        // check the input sequence
                        int j = 0;
                        int b1 = i + 1;
                        // The input check compares glyph ids directly with AddXmlFile, starting
                        // just after i. Running out of input rejects the rule.
                        while (b1 < reasonSet.Length && j < acti.AddXmlFile.Length)
                        {
                            if (reasonSet[b1] != acti.AddXmlFile[j])
                                break;
                            b1++;
                            j++;
                        }
                        if (j == acti.AddXmlFile.Length)
                        {
                            // check the backtrack sequence
                            j = 0;
                            b1 = i - 1;
                            // The backtrack check goes leftwards from i - 1, so SelectEditor[0] is
                            // the nearest preceding glyph.
                            while (b1 >= 0 && j < acti.SelectEditor.Length)
                            {
                                if (reasonSet[b1] != acti.SelectEditor[j])
                                    break;
                                b1--;
                                j++;
                            }
                            if (j == acti.SelectEditor.Length)
                            {
                                // check the lookahead sequence
                                j = 0;
                                // Lookahead begins right after the matched run i..i +
                                // AddXmlFile.Length.
                                b1 = i + acti.AddXmlFile.Length + 1;
                                while (b1 < reasonSet.Length && j < acti.CloseSymbol.Length)
                                {
                                    if (reasonSet[b1] != acti.CloseSymbol[j])
                                        break;
                                    b1++;
                                    j++;
                                }
                                if (j == acti.CloseSymbol.Length)
                                {
                                    int[] array = acti.AddDialog;
                                    // Copies the first glyph and the input run. The input check
                                    // ensures that all AddXmlFile.Length + 1 glyphs exist.
                                    ushort[] seq = reasonSet.Skip(i).Take(acti.AddXmlFile.Length + 1).ToArray();
                                    // AddDialog pairs are (position in seq, lookup index). For
                                    // example, seq [20, 21] with pair (0, 4) replaces 20 with
                                    // lookup 4's result and keeps 21.
                                    for (j = 0; j + 1 < array.Length; j += 2)
                                    {
                                        // calculate sub to use.
                                        int p1 = array[j];
                                        int p2 = array[j + 1];
                                        // Skips positions outside seq and negative lookup indexes.
                                        if (p1 < 0 || p1 > acti.AddXmlFile.Length || p2 < 0)
                                            continue;
                                        // get the sub id to use
                                        int un = seq[p1];
                                        // substitute
                                        ActivityQueue lookup = IncreaseLine.FreeNode.SaveProject[p2] as ActivityQueue;
                                        // Only ActivityQueue entries change the glyph; any other
                                        // entry leaves it as is.
                                        if (lookup != null)
                                            un = (ushort)(lookup.AttachConnection(un));
                                        seq[p1] = (ushort)un;
                                    }
                                    substitute.AddRange(seq);

                                    b = true;
                                    // Skips the consumed run, and the break makes the first fully
                                    // matching rule in the set win.
                                    i += (acti.AddXmlFile.Length);
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!b)
                {
                    substitute.Add(reasonSet[i]);
                }
            }
            return substitute.ToArray();
        }

        internal override bool CopyFile(int reasonSet)
        {
            return this.reasonInstance.CopyFile(reasonSet);
        }

        public override string ToString()
        {
            return ProcessAttribute.JoinLine(164345);
        }

        #endregion
    }
}
