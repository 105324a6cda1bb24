/*
 * Holds a cmap table's version, table count and encoding records as plain public fields.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CmapTable
    {
        public double Version;
        public ushort NumTables;
        public EncodingRecord[] EncodingRecords;
    }
}
