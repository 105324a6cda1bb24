/*
 * Parses a pair-adjustment positioning subtable in format 1 and keeps its pair sets for later use.
 * UncheckClient first remembers where the subtable begins and reads the header fields in order. It
 * then seeks to each pair set by its offset from that start and reads the set's value records one
 * after another. Last, it seeks to the coverage table if there is one. The RegisterAssembly
 * property hands out the parsed pair sets.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ActivityHelper : NetworkTable
    {
        /// <summary>
        /// One array of value records per pair set, in the same order as the offset list. It is
        /// null until UncheckClient fills it, and the outer array is empty when the set count is
        /// zero.
        /// </summary>
        private SelectionTree[][] pairSets;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.ActivityHelper class
        /// </summary>
        internal ActivityHelper() { }

        internal SelectionTree[][] RegisterAssembly
        {
            get
            {
                return this.pairSets;
            }
        }

        /// <summary>
        ///     Reads the Pair Adjustment lookup (Lookup Type 2) subtable from the specified stream, using Format 1.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static ActivityHelper UncheckClient(Stream stream)
        {
            // Every offset in the subtable is measured from this position. With the subtable at
            // 1000 and a first pair set offset of 20, the reader seeks to 1020.
            long startPosition = stream.Position;
            ActivityHelper lookup = new ActivityHelper();
            lookup.colorList = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort coverageOffset = OtfTable.CloseDomain(stream, ref lookup.isValid);
            // In OpenType layout, these two signed values are the value formats of the first and
            // second glyph. Both are passed to every pair value record read below.
            lookup.windowID = OtfTable.FormatStream(stream, ref lookup.isValid);
            lookup.childCategory = OtfTable.FormatStream(stream, ref lookup.isValid);
            ushort pairSetCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort[] pairSetOffsets = new ushort[pairSetCount];
            OtfTable.SearchTemplate(stream, pairSetOffsets, ref lookup.isValid);
            lookup.pairSets = new SelectionTree[pairSetCount][];
            for (int setIndex = 0; setIndex < pairSetCount; setIndex++)
            {
                stream.Seek(startPosition + pairSetOffsets[setIndex], SeekOrigin.Begin);
                ushort pairValueCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
                lookup.pairSets[setIndex] = new SelectionTree[pairValueCount];
                for (int pairIndex = 0; pairIndex < pairValueCount; pairIndex++)
                {
                    lookup.pairSets[setIndex][pairIndex] = SelectionTree.FreeBookmark(stream, true, lookup.windowID, lookup.childCategory);
                }
            }

            if (coverageOffset > 0)
            {
                stream.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                lookup.currentWindow = NetworkFactory.FreeBookmark(stream);
            }

            return lookup;
        }

        public override string ToString()
        {
            return "Pair adjustment lookup - format 1";
        }
    }
}
