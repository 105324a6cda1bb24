/*
 * Holds the TrueType offset table at the start of a font file: the sfnt version, the number of
 * table directory entries and the values used to search that directory.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTrueTypeOffset
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OffsetTable
    {
        public double SfntVersion;

        public ushort NumTables;

        public ushort SearchRange;

        public ushort EntryRange;

        public ushort RangeShift;
    }
}
