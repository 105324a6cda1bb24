/*
 * Reads a palette header of 16-bit version, entry count, palette count and record count, followed
 * by a 32-bit offset to the color records. The palette start indices follow the header directly.
 * The color records are then read at the offset, counted from the header start. ToggleMenuItem
 * returns the color at colorRecords[paletteIndices[palette] + entry].
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Represents color palette table.
    /// </summary>
    internal class ProjectCollection : OtfTable
    {
        private ushort version;
        private ushort paletteEntryCount;
        private uint[] colorRecords;
        private ushort[] paletteIndices;

        internal ProjectCollection()
        {
            tag = 0x4350414C;
        }

        #region Properties
        internal uint[] OrderComponent
        {
            get
            {
                return colorRecords;
            }
        }

        #endregion Properties

        internal static ProjectCollection ViewProject(Stream stream, uint length)
        {
            long start = stream.Position;
            ProjectCollection header = new ProjectCollection();
            if (length > 0) header.IsValid = (start + length) <= stream.Length;
            header.version = OtfTable.ProcessDisk(stream, ref header.isValid);
            header.paletteEntryCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort paletteCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            header.paletteIndices = new ushort[paletteCount];
            ushort colorRecordCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            header.colorRecords = new uint[colorRecordCount];
            uint colorRecordsOffset = OtfTable.PrintFunction(stream, ref header.isValid);
            // This read relies on the stream still sitting just after the offset field, so it must
            // come before the Seek below.
            OtfTable.SplitPath(stream, header.paletteIndices, ref header.isValid);
            long colorRecordsPosition = stream.Seek(start + colorRecordsOffset, SeekOrigin.Begin);
            OtfTable.FindToolbar(stream, header.colorRecords, ref header.isValid);
            return header;
        }

        internal uint ToggleMenuItem(int palette, int entry)
        {
            // For example, with paletteIndices [0, 4], palette 1 and entry 2 read colorRecords[6].
            // Neither argument is checked against paletteEntryCount, and an out-of-range index
            // throws IndexOutOfRangeException.
            int index = paletteIndices[palette] + entry;
            return colorRecords[index];
        }
    }
}
