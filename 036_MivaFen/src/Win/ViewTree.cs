/*
 * Parses a subtable that joins a covered glyph and the glyphs following it into one output glyph,
 * and applies it to glyph sequences. EnableConfig reads the header and builds the StreamProvider
 * coverage map. For each coverage index it then reads a list of AssistantType entries, located by
 * offsets from the subtable start. SaveComponent picks the list by the first glyph's coverage
 * index and takes the first entry whose component glyphs follow it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ViewTree : ComponentResolver
    {
        private StreamProvider reasonInstance;
        /// <summary>
        /// Entry lists per coverage index. The first matching entry in a list wins, so entry order
        /// matters.
        /// </summary>
        private AssistantType[][] lockSet;

        public ViewTree()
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
            set
            {
                this.reasonInstance = value;
            }
        }

        internal AssistantType[][] CopyAddin
        {
            get
            {
                return this.lockSet;
            }
            set
            {
                this.lockSet = value;
            }
        }
        #endregion
        #region " Util "

        /// <summary>
        /// The stream must be seekable and at the subtable start. The first ushort is read only to
        /// advance past it; then come the coverage offset, the count and the list offsets.
        /// </summary>
        internal static ViewTree EnableConfig(Stream reasonSet)
        {
            long offset = reasonSet.Position;
            //createthe subtable classs
            ViewTree gsubTable = new ViewTree();

            // gets the offset to the coverage lookup table relative from the current possition in `sfnt`.
            ushort gg = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            int coverageOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            // gets the number of possible substitution tables.
            ushort substitutionCount = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid); // The number of substitution arrays
            // get the offset values for the substitution arrays
            ushort[] substituteOffsets = new ushort[substitutionCount];
            OtfTable.FreePane(reasonSet, substituteOffsets, ref gsubTable.isValid);//The offsets to _all_ substitution arrays

            // A zero coverage offset leaves no coverage map, so SaveComponent returns its input
            // unchanged.
            if (coverageOffset > 0)
            {
                // get the coverage lookup table for this substitution.
                long tempDelPleaseRemove = reasonSet.Seek(offset + coverageOffset, SeekOrigin.Begin);
                // retrive that teble
                gsubTable.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }

            // Get substitutionIndecies for each substitution.
            gsubTable.lockSet = new AssistantType[substitutionCount][];
            // Entry offsets are relative to their list, so an entry sits at subtable start plus
            // list offset plus entry offset.
            for (int i = 0; i < substitutionCount; i++)// step through each substitution
            {
                // Get the offset to the glyph array from the glyphIndex.
                // The offset for substitutionIndecies[2] is substituteOffsets[j]
                long tempOH = reasonSet.Seek(offset + substituteOffsets[i], SeekOrigin.Begin); // move to the substitution array
                ushort numSubs = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
                ushort[] substitutionIndex = new ushort[numSubs];
                OtfTable.FreePane(reasonSet, substitutionIndex, ref gsubTable.isValid);
                gsubTable.lockSet[i] = new AssistantType[numSubs];
                for (int j = 0; j < numSubs; j++)
                {
                    long tempDelPleaseRemove2 = reasonSet.Seek(offset + substituteOffsets[i] + substitutionIndex[j], SeekOrigin.Begin); // move to the substitution array
                    gsubTable.lockSet[i][j] = AssistantType.EnableConfig(reasonSet);
                }
            }

            return gsubTable;
        }

        internal override bool CopyFile(int reasonSet)
        {
            return this.reasonInstance.CopyFile(reasonSet);
        }

        /// <summary>
        /// Example: if glyph 30 is covered and its list holds an entry with UpdateDialog [31] and
        /// CopyTextFile 50, input [30, 31, 7] becomes [50, 7].
        /// </summary>
        internal override ushort[] SaveComponent(params ushort[] reasonSet)
        {
            List<ushort> substitute = new List<ushort>();
            if (this.reasonInstance != null)
            {
                for (int i = 0; i < reasonSet.Length; i++)
                {
                    int iCoverageIndex = this.reasonInstance.UnregisterDeployment(reasonSet[i]);
                    if (iCoverageIndex >= 0 && iCoverageIndex < this.lockSet.Length)
                    {
                        AssistantType[] acti = this.lockSet[iCoverageIndex];
                        bool b = false;
                        for (int j = 0; j < acti.Length; j++)
                        {
                            int m = 0;
                            int n = i + 1;
                            // Compares the glyphs after i with the entry's components. If too
                            // little input remains, m stays short and the entry is rejected.
                            while (n < reasonSet.Length && m < acti[j].UpdateDialog.Length)
                            {
                                if (reasonSet[n] != acti[j].UpdateDialog[m])
                                    break;
                                n++;
                                m++;
                            }
                            if (m == acti[j].UpdateDialog.Length)
                            {
                                b = true;
                                // The first glyph and its m components are replaced by one glyph,
                                // cast to ushort.
                                substitute.Add((ushort)acti[j].CopyTextFile);
                                // Skips the consumed components, and the loop increment then moves
                                // past them.
                                i += (m);
                                break;
                            }
                        }
                        if (!b)
                        {
                            substitute.Add(reasonSet[i]);
                        }
                    }
                    else
                    {
                        substitute.Add(reasonSet[i]);
                    }
                }
                // Without a coverage map, the original array instance is returned.
                reasonSet = substitute.ToArray();
            }
            return reasonSet;
        }

        public override string ToString()
        {
            return ProcessAttribute.JoinLine(164734);
        }

        #endregion
    }

}
