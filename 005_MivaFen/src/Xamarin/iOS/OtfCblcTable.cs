/*
 * Parses the CBLC table and answers where a glyph's bitmap lives. Read takes the version and the
 * size count, then reads each fixed-size bitmap size record, which in turn reads its index
 * subtables. GetGlyphLocation walks that tree and adds the subtable's image data offset to the
 * glyph's own offset. Read must run before GetGlyphLocation, which relies on bitmapSizes being
 * set.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents the CBLC table in the OTF font.
    /// </summary>
    internal class OtfCblcTable : OtfTable
    {
        #region Private Fields

        private ushort majorVersion;
        private ushort minorVersion;
        private BitmapSize[] bitmapSizes;

        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// Initializes new instance of <see cref="OtfCblcTable"/>.
        /// </summary>
        internal OtfCblcTable()
        {
            tag = 1128418371; // 'CBLC'
        }

        #endregion Internal Constructors

        #region Internal Methods

        internal static OtfCblcTable Read(Stream stream, uint length)
        {
            long start = stream.Position;

            OtfCblcTable table = new OtfCblcTable();
            if (length > 0)
                table.IsValid = start + length <= stream.Length;

            table.majorVersion = ProcessEditor(stream, ref table.isValid);
            table.minorVersion = ProcessEditor(stream, ref table.isValid);

            uint sizeCount = JoinLine(stream, ref table.isValid);
            // Records start 8 bytes into the table and take 48 bytes each. For example, 200 bytes
            // after the header fit 4 records, so a declared 5 is cut to 4 and the table is marked
            // invalid.
            long availableSizes = (stream.Length - (start + 8)) / 48;
            if (sizeCount > availableSizes)
            {
                table.isValid = false;
                sizeCount = availableSizes < 0 ? 0 : (uint)availableSizes;
            }

            table.bitmapSizes = new BitmapSize[sizeCount];
            for (int i = 0; i < sizeCount; i++)
            {
                // The stream is sought again each time because BitmapSize.Read leaves it inside
                // its subtables. The table start is passed so the record's offsets resolve from
                // here.
                stream.Seek(start + 8 + i * 48, SeekOrigin.Begin);
                table.bitmapSizes[i] = BitmapSize.Read(stream, 0, (uint)start);
            }

            return table;
        }

        internal void GetGlyphLocation(ushort glyphId, out uint imageOffset, out ushort imageFormat)
        {
            // Both stay 0 when no size and entry contain the glyph.
            imageOffset = 0;
            imageFormat = 0;
            for (int i = 0; i < bitmapSizes.Length; i++)
            {
                // A size whose range holds the glyph but has no matching entry does not end the
                // search; later sizes are still tried.
                if (bitmapSizes[i].StartGlyphIndex <= glyphId && glyphId <= bitmapSizes[i].EndGlyphIndex)
                {
                    IndexSubTableArray[] subTableArrays = bitmapSizes[i].IndexSubTableArrays;
                    for (int j = 0; j < subTableArrays.Length; j++)
                    {
                        if (subTableArrays[j].FirstGlyphIndex <= glyphId && glyphId <= subTableArrays[j].LastGlyphIndex)
                        {
                            // For example, ImageDataOffset 1000 and a format 2 subtable with
                            // imageSize 64 and first glyph 20 give glyph 23 the offset 1000 + 192
                            // = 1192.
                            imageOffset = subTableArrays[j].SubTable.Header.ImageDataOffset + subTableArrays[j].SubTable.GetGlyphOffset(glyphId, subTableArrays[j].FirstGlyphIndex);
                            imageFormat = subTableArrays[j].SubTable.Header.ImageFormat;
                            return;
                        }
                    }
                }
            }
        }

        #endregion Internal Methods
    }
}
