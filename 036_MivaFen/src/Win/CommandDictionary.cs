/*
 * Reads a subtable that replaces each covered glyph with a stored glyph array, and applies it to
 * glyph sequences. EnableConfig reads the header at the stream position and builds a
 * StreamProvider coverage map from the coverage offset. It then reads one count-prefixed ushort
 * array per offset, with all offsets counted from the subtable start. SaveComponent uses each
 * glyph's coverage index to pick its replacement array.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class CommandDictionary : ComponentResolver
    {
        private ushort lastSyncObject;
        private ushort containerCollection;//offset to Coverage
        private StreamProvider reasonInstance;
        /// <summary>
        /// Replacement glyph arrays indexed by coverage index. An array may be empty, in which case
        /// the glyph is removed.
        /// </summary>
        private ushort[][] childKeywords;

        public CommandDictionary()
            : base()
        {

        }

        #region " Variables "

        internal ushort CheckDisk
        {
            get
            {
                return this.lastSyncObject;
            }
            set
            {
                this.lastSyncObject = value;
            }
        }

        internal ushort CheckCommand
        {
            get
            {
                return this.containerCollection;
            }
            set
            {
                this.containerCollection = value;
            }
        }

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

        internal ushort[][] OpenImage
        {
            get
            {
                return this.childKeywords;
            }
            set
            {
                this.childKeywords = value;
            }
        }
        #endregion
        #region " Util "

        /// <summary>
        /// True when the coverage map holds the glyph, since UnregisterDeployment returns -1 only
        /// for a missing key.
        /// </summary>
        internal override bool CopyFile(int reasonSet)
        {
            return this.reasonInstance.UnregisterDeployment(reasonSet) == -1 ? false : true;
        }

        /// <summary>
        /// Expects a seekable stream at the subtable start. The header is a ushort kept in
        /// lastSyncObject, then the coverage offset, the array count and the array offsets.
        /// </summary>
        internal static CommandDictionary EnableConfig(Stream reasonSet)
        {
            long offset = reasonSet.Position;
            //createthe subtable classs
            CommandDictionary gsubTable = new CommandDictionary();

            gsubTable.lastSyncObject = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);

            // gets the offset to the coverage lookup table relative from the current possition in `sfnt`.
            gsubTable.containerCollection = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            // gets the number of possible substitution tables.
            ushort substitutionCount = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid); // The number of substitution arrays
            // get the offset values for the substitution arrays
            ushort[] substituteOffsets = new ushort[substitutionCount];
            OtfTable.FreePane(reasonSet, substituteOffsets, ref gsubTable.isValid);//The offsets to _all_ substitution arrays

            // With a zero coverage offset no coverage map is built, and SaveComponent then returns
            // its input untouched.
            if (gsubTable.containerCollection > 0)
            {
                // get the coverage lookup table for this substitution.
                long vb = reasonSet.Seek(offset + gsubTable.containerCollection, SeekOrigin.Begin);
                // retrive that teble
                gsubTable.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }

            gsubTable.childKeywords = new ushort[substitutionCount][];
            // Get substitutionIndecies for each substitution.
            for (ushort i = 0; i < substitutionCount; i++)// step through each substitution
            {
                // Get the offset to the glyph array from the glyphIndex.
                // The offset for substitutionIndecies[2] is substituteOffsets[j]
                long ga = reasonSet.Seek(offset + substituteOffsets[i], SeekOrigin.Begin); // move to the substitution array
                // Each array is its own count followed by that many glyph ids, read straight into
                // childKeywords[i].
                ushort numSubs = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
                gsubTable.childKeywords[i] = new ushort[numSubs];
                OtfTable.FreePane(reasonSet, gsubTable.childKeywords[i], ref gsubTable.isValid);
            }

            return gsubTable;
        }

        /// <summary>
        /// Each covered glyph expands to its whole replacement array. For example, if glyph 40 has
        /// coverage index 1 and childKeywords[1] is [41, 42], input [40, 7] becomes [41, 42, 7]. An
        /// index beyond the array count leaves the glyph unchanged.
        /// </summary>
        internal override ushort[] SaveComponent(params ushort[] reasonSet)
        {
            List<ushort> substitute = new List<ushort>(reasonSet.Length);
            if (this.reasonInstance != null)
            {
                for (int i = 0; i < reasonSet.Length; i++)
                {
                    int iCoverageIndex = this.reasonInstance.UnregisterDeployment(reasonSet[i]);
                    if (iCoverageIndex >= 0 && iCoverageIndex < this.childKeywords.Length)
                        substitute.AddRange(this.childKeywords[iCoverageIndex]);
                    else
                        substitute.Add(reasonSet[i]);
                }
                // Without a coverage map, the same input array instance is returned rather than a
                // copy.
                reasonSet = substitute.ToArray();
            }

            return reasonSet;
        }

        public override string ToString()
        {
            return ProcessAttribute.JoinLine(164265);
        }

        #endregion

    }


}
