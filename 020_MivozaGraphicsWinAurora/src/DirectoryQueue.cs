/*
 * Holds four doubles in a packed sequential struct and packs them into a single uint, one byte per
 * value. LineDesigner.FindMenuItem sends that uint to the native layer, while FileLoader and
 * SolutionResolver pass the struct itself.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class DirectoryQueue
    {
        internal ImageConverter dataSet;

        internal DirectoryQueue(double dataSet, double keywordsList, double lineList, double valuesHandle)
        {
            this.dataSet = new ImageConverter();
            this.dataSet.dataSet = dataSet;
            this.dataSet.keywordsList = keywordsList;
            this.dataSet.lineList = lineList;
            this.dataSet.valuesHandle = valuesHandle;
        }

        internal uint NavigateActivity()
        {
            // Each value is scaled by 255 and rounded by adding 0.5 before truncation, with the
            // first value in the top byte. For example, 1.0, 0.5, 0, 1.0 gives 0xFF, 0x80, 0x00,
            // 0xFF, which is 0xFF8000FF. Nothing is clamped, so each value must lie in 0..1 to fit
            // its byte.
            return ((uint)(dataSet.dataSet * 0xFF + 0.5) << 24)
                    + ((uint)(dataSet.keywordsList * 0xFF + 0.5) << 16)
                    + ((uint)(dataSet.lineList * 0xFF + 0.5) << 8)
                    + (uint)(dataSet.valuesHandle * 0xFF + 0.5);
        }

        /// <summary>
        /// Sequential layout with Pack = 1 keeps the four doubles in declared order with no padding
        /// when marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ImageConverter
        {
            internal double dataSet;
            internal double keywordsList;
            internal double lineList;
            internal double valuesHandle;
        }
    }
}
