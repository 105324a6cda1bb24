using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>Represents the header of an index subtable.</summary>
    internal class IndexSubHeader : ViewCollection
    {
        /// <summary>Defines the index format.</summary>
        private ushort indexFormat;

        /// <summary>Defines the image format.</summary>
        private ushort imageFormat;

        /// <summary>Defines the offset of the image data.</summary>
        private uint imageDataOffset;

        /// <summary>Initializes a new instance of the IndexSubHeader class.</summary>
        internal IndexSubHeader()
        {
        }

        /// <summary>Gets the index format.</summary>
        internal ushort IndexFormat => this.indexFormat;

        /// <summary>Gets the image format.</summary>
        internal ushort ImageFormat => this.imageFormat;

        /// <summary>Gets the offset of the image data.</summary>
        internal uint ImageDataOffset => this.imageDataOffset;

        /// <summary>Reads an index subtable header from the stream.</summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="length">The number of bytes available for the header.</param>
        internal static IndexSubHeader Read(Stream stream, uint length)
        {
            // The start position is kept to check the declared size against the stream length.
            long a = stream.Position;

            IndexSubHeader b = new IndexSubHeader();

            if (length > 8)
            {
                // BatchBuild is set only when more than 8 bytes are declared, and is false when
                // they run past the end of the stream.
                b.BatchBuild = (a + length) > stream.Length ? false : true;
            }

            // The three fields are read in stream order: index format, image format, image data
            // offset, 8 bytes in all.
            b.indexFormat = ViewCollection.UpdateAddin(stream, ref b.uriToken);
            b.imageFormat = ViewCollection.UpdateAddin(stream, ref b.uriToken);
            b.imageDataOffset = ViewCollection.ReplaceTreeNode(stream, ref b.uriToken);

            return b;
        }
    }
}
