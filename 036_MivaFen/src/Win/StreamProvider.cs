/*
 * Coverage map from glyph id to coverage index, held in a dictionary. EnableConfig reads either a
 * plain glyph list or a set of glyph ranges from the stream. The lookups answer whether a glyph is
 * covered and at which index, returning -1 for absent glyphs.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class StreamProvider : OtfTable
    {
        /// <summary>
        /// Keys are glyph ids and values are coverage indexes. A repeated glyph keeps the last
        /// index written.
        /// </summary>
        private Dictionary<int, int> instance;

        internal StreamProvider()
        {
            this.instance = new Dictionary<int, int>();
        }

        /// <summary>
        /// Maps the first length entries of array to their positions, so length must not exceed
        /// array.Length.
        /// </summary>
        internal StreamProvider(int[] array, int length)
            : this()
        {
            for (int i = 0; i < length; i++)
            {
                this.instance[array[i]] = i;
            }
        }

        /// <summary>
        /// Reads the format and then a count. The count is of glyphs in format 1 and of ranges in
        /// format 2, hence three ushorts per range.
        /// </summary>
        internal static StreamProvider EnableConfig(Stream reasonSet)
        {
            // Create a new FormatNull subtable instance to store the subtable information in.
            bool k = true;
            StreamProvider nullFormat = new StreamProvider();
            // the Format Identifier for your subtable.
            ushort format = OtfTable.SortAspect(reasonSet, ref k);
            // we already have the format number, now get the length of the following data.
            ushort length = OtfTable.SortAspect(reasonSet, ref k);

            // create a temp for holding the maximum number of elements in this subtabl.
            int arrayLength = 0;
            // switch through the different known formats
            switch (format)
            {
                case 1:
                    arrayLength = length;
                    break;
                case 2:
                    arrayLength = length * 3;
                    break;
                // Any other format leaves arrayLength at 0, so nothing more is read and the map
                // stays empty.
                default:
                    k = false;
                    break;
            }

            // check to see if we got someting in our subtable.
            if (arrayLength != 0)
            {
                //create an array the size specified in the class.
                ushort[] array = new ushort[arrayLength];

                // store the array in the parents array.
                OtfTable.FreePane(reasonSet, array, ref k);

                // check again our formats are the same.
                switch (format)
                {
                    case 1:
                        // add the offset of this instance subtable to the parents CmapSubtables array
                        for (int i = 0; i < array.Length; i++)
                        {
                            // In format 1, a glyph's index is its position in the list.
                            nullFormat.instance[array[i]] = i;
                        }
                        break;
                    case 2:
                        // there is a Glyph Id array to save.
                        // loop through the array and add all the offsets...
                        for (int i = 0; i < array.Length; i += 3)
                        {
                            // Each range is (first glyph, last glyph, index of first glyph). For
                            // example, (10, 12, 5) maps 10→5, 11→6 and 12→7. A range whose last
                            // glyph is below its first adds nothing.
                            ushort pn = array[i];
                            int xh = array[i + 1];
                            int nz = array[i + 2];
                            for (int j = pn; j <= xh; j++)
                            {
                                nullFormat.instance[j] = nz++;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // return the makeshift Constructor.
            return nullFormat;
        }

        /// <summary>
        /// Returns the coverage index, or -1 when the glyph is not covered.
        /// </summary>
        internal int UnregisterDeployment(int reasonSet)
        {
            if (this.instance.ContainsKey(reasonSet))
                return this.instance[reasonSet];
            else
                return -1;
        }

        internal bool CopyFile(int reasonSet)
        {
            // test to see if the dic contains the given key 
            return this.instance.ContainsKey(reasonSet);
        }

        /// <summary>
        /// Removes a glyph from coverage. Removing a missing glyph is simply ignored.
        /// </summary>
        internal void FindPackage(int reasonSet)
        {
            // this will remove the specified key in the dic
            bool r = this.instance.Remove(reasonSet);
        }
    }
}
