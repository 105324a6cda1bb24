/*
 * Parses one bitmap size record and the index subtable array it points to. Read takes its fields
 * in order, then seeks to tableOffset plus the record's array offset. It reads one
 * IndexSubTableArray per 8-byte slot, and each of those seeks on to its own subtable. The caller
 * must position the stream at the record and pass the start of the enclosing table, because
 * offsets are relative to it; Read leaves the stream elsewhere. StartGlyphIndex, EndGlyphIndex and
 * the array feed glyph lookup in OtfCblcTable.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents a bitmap size record.
    /// </summary>
    internal class BitmapSize : OtfTable
    {
        #region Private Fields

        private uint indexTablesSize;
        private uint numberOfIndexSubTables;
        private ActivityList horizontalMetrics;
        private ActivityList verticalMetrics;
        private ushort startGlyphIndex;
        private ushort endGlyphIndex;
        private byte ppemX;
        private byte ppemY;
        private byte bitDepth;
        private byte flags;
        private IndexSubTableArray[] indexSubTableArrays;

        #endregion Private Fields

        #region Internal Constructors
        internal BitmapSize()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal ushort StartGlyphIndex
        {
            get
            {
                return startGlyphIndex;
            }
        }

        internal ushort EndGlyphIndex
        {
            get
            {
                return endGlyphIndex;
            }
        }

        internal IndexSubTableArray[] IndexSubTableArrays
        {
            get
            {
                return indexSubTableArrays;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static BitmapSize Read(Stream stream,  uint length, uint tableOffset)
        {
            long start = stream.Position;

            BitmapSize bitmapSize = new BitmapSize();
            if (length > 0)
                bitmapSize.IsValid = start + length <= stream.Length;

            // arrayOffset is kept only as a local and is relative to tableOffset, not to this
            // record.
            uint arrayOffset = JoinLine(stream, ref bitmapSize.isValid);
            bitmapSize.indexTablesSize = JoinLine(stream, ref bitmapSize.isValid);
            bitmapSize.numberOfIndexSubTables = JoinLine(stream, ref bitmapSize.isValid);

            uint colorRef = JoinLine(stream, ref bitmapSize.isValid);
            bitmapSize.horizontalMetrics = ActivityList.CopyTreeNode(stream, 0);
            bitmapSize.verticalMetrics = ActivityList.CopyTreeNode(stream, 0);

            bitmapSize.startGlyphIndex = ProcessEditor(stream, ref bitmapSize.isValid);
            bitmapSize.endGlyphIndex = ProcessEditor(stream, ref bitmapSize.isValid);

            bitmapSize.ppemX = ConnectDockingPane(stream, ref bitmapSize.isValid);
            bitmapSize.ppemY = ConnectDockingPane(stream, ref bitmapSize.isValid);
            bitmapSize.bitDepth = ConnectDockingPane(stream, ref bitmapSize.isValid);
            bitmapSize.flags = ConnectDockingPane(stream, ref bitmapSize.isValid);

            // Jumps from the record to the array. For example, tableOffset 100 and arrayOffset 56
            // put the array at 156.
            long arrayStart = stream.Seek(tableOffset + arrayOffset, SeekOrigin.Begin);

            // The count is clamped to the whole 8-byte slots left in the stream. For example, 3
            // declared with 20 bytes left gives 2 and marks the record invalid.
            long availableRecords = (stream.Length - arrayStart) / 8;
            if (bitmapSize.numberOfIndexSubTables > availableRecords)
            {
                bitmapSize.isValid = false;
                bitmapSize.numberOfIndexSubTables = availableRecords < 0 ? 0 : (uint)availableRecords;
            }

            bitmapSize.indexSubTableArrays = new IndexSubTableArray[bitmapSize.numberOfIndexSubTables];

            for (uint i = 0; i < bitmapSize.numberOfIndexSubTables; i++)
            {
                // Each slot is sought again because IndexSubTableArray.Read moves the stream into
                // its subtable; slot 2 of an array at 156 sits at 172. Passing tableOffset +
                // arrayOffset makes each entry's own offset relative to the array start.
                long recordStart = stream.Seek(tableOffset + arrayOffset + (i * 8), SeekOrigin.Begin);
                bitmapSize.indexSubTableArrays[i] = IndexSubTableArray.Read(stream, 0, tableOffset + arrayOffset);
            }

            return bitmapSize;
        }

        #endregion Internal Methods
    }
}
