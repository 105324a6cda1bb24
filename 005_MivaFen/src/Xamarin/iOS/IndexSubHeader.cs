/*
 * Parses the header that begins every index subtable. It holds the index format that selects the
 * subtable layout, the image format reported with each glyph location, and the base image data
 * offset. OtfCblcTable.GetGlyphLocation adds per-glyph offsets to that base. IndexSubTable.Read
 * reads this header with length 0 before dispatching on IndexFormat.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Represents the header of an index subtable.
    /// </summary>
    internal class IndexSubHeader : OtfTable
    {
        #region Private Fields

        private ushort indexFormat;
        private ushort imageFormat;
        private uint imageDataOffset;

        #endregion Private Fields

        #region Internal Constructors

        internal IndexSubHeader()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal ushort IndexFormat
        {
            get
            {
                return indexFormat;
            }
        }

        internal ushort ImageFormat
        {
            get
            {
                return imageFormat;
            }
        }
        internal uint ImageDataOffset
        {
            get
            {
                return imageDataOffset;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static IndexSubHeader Read(Stream stream, uint length)
        {
            long start = stream.Position;

            IndexSubHeader header = new IndexSubHeader();
            if (length > 0)
                header.IsValid = start + length <= stream.Length;

            // The three fields are read in order from the current position, which
            // IndexSubTableArray.Read has already moved to the subtable start.
            header.indexFormat = ProcessEditor(stream, ref header.isValid);
            header.imageFormat = ProcessEditor(stream, ref header.isValid);
            header.imageDataOffset = JoinLine(stream, ref header.isValid);

            return header;
        }

        #endregion Internal Methods
    }
}
