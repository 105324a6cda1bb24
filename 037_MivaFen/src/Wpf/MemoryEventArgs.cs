/*
 * Reads a table from a stream, starting at its current position: a count followed by that many
 * records.
 */
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class MemoryEventArgs : OtfTable
    {
        private ushort count;
        private ActivatorManager[] records;
        internal MemoryEventArgs()
        {
        }
        internal ushort ExtractBookmark
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
        internal ActivatorManager[] TestDevice
        {
            get
            {
                return records;
            }
            set
            {
                records = value;
            }
        }
        internal static MemoryEventArgs BatchBuildPage(Stream stream, int length)
        {
            long start = stream.Position;
            MemoryEventArgs table = new MemoryEventArgs();
            // A positive length marks the table invalid when it would run past the end of the
            // stream; a length of zero or less leaves the flag as it was.
            if (length > 0)
            {
                table.IsValid = (start + length <= stream.Length);
            }
            // Reading the count also updates the validity flag by reference. The record array is
            // sized from the count, so a count of 0 yields an empty array, and each record is read
            // with the table's start position.
            table.count = OtfTable.SortMenuItem(stream, ref table.isValid);
            table.records = new ActivatorManager[(int)table.count];
            for (int i = 0; i < table.count; i++)
            {
                table.records[i] = ActivatorManager.BatchBuildPage(stream, 0, start);
            }
            return table;
        }
    }
}
