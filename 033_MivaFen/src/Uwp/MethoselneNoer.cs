/*
 * Reads a mark array: a count, followed by that many records read one after another from the
 * current position. Each record receives the array's start position so that offsets inside it can
 * be resolved from there. The local validity flag filled during the reads is not passed back to
 * the caller.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class MethoselneNoer : OtfTable
    {
        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.MethoselneNoer class
        /// </summary>
        public MethoselneNoer() { }

        /// <summary>
        ///     Reads the MarkArray table from the specified stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static SelectionQueue[] FreeBookmark(Stream stream)
        {
            SelectionQueue[] marks = null;
            bool valid = true;
            uint startPosition = (uint) stream.Position;
            ushort markCount = OtfTable.CloseDomain(stream, ref valid);
            marks = new SelectionQueue[markCount];
            for (ushort index = 0; index < markCount; index++)
            {
                marks[index] = SelectionQueue.FreeBookmark(stream, startPosition);
            }

            return marks;
        }
    }
}
