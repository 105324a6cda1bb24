/*
 * Reads a counted array of ActivityStack records: a 16-bit count followed by that many records
 * read back to back from the current stream position.
 */
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Represents counted list of records.
    /// </summary>
    internal class Aspect : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// Initializes new Aspect instance.
        /// </summary>
        public Aspect()
        {
        }

        /// <summary>
        /// Reads list of records from stream.
        /// </summary>
        internal static ActivityStack[] UncheckGroup(Stream categoryList)
        {
            ActivityStack[] toReturn = null;

            bool isValid = true;
            // Position of the count field, passed unchanged to every record reader as the base of
            // the whole list.
            uint outerOffset = (uint)categoryList.Position;

            //get record count
            ushort entriesCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref isValid);
            // The count sizes the array, so a count of zero gives an empty array, not null.
            toReturn = new ActivityStack[entriesCount];

            //create and read records
            for (ushort i = 0; i < entriesCount; i++)
            {
                toReturn[i] = ActivityStack.UncheckGroup(categoryList, outerOffset);
            }

            return toReturn;
        }
    }
}
