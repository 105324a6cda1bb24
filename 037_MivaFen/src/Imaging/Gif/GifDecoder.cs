/*
 * Parses a GIF stream: it checks the six-byte signature, reads the logical screen descriptor and
 * the optional global color table, then walks the block sequence until a trailer, the end of the
 * stream or a failed image read. A graphics control extension sets a transparent index that is
 * passed to the next image descriptor only. Each image is decoded by a QueueTable built with the
 * color resolution and global table, and the ones that succeed collect in the list exposed through
 * CheckBuilder.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Imaging.Gif
{
    public class GifDecoder
    {
        byte[] _buffer;
        TeltanexTree _reader;
        int _screenWidth, _screenHeight;
        /// <summary>
        /// Null unless the screen descriptor's flag bit is set; it is then sized at three bytes per
        /// color and filled in Decode.
        /// </summary>
        byte[] _globalColorTable;
        byte _colorResolution;
        List<QueueTable> _images;

        #region Properties
        internal List<QueueTable> CheckBuilder
        {
            get { return _images; }
        }
        #endregion
        public GifDecoder()
        {
            // A sub-block size byte can state at most 255, so 1024 bytes always holds one block in
            // SkipDataBlocks.
            _buffer = new byte[1024];
            _images = new List<QueueTable>();
        }

        public void Decode(Stream input)
        {
            _reader = new TeltanexTree(input);

            if (!CloseConnection(input))
            {
                throw new GifDecodeException(MemoryInfo.BatchBuildMethod(28104));
            }

            ReadLogicalScreenDescriptor(_reader);

            if (_globalColorTable != null)
            {
                if (input.Read(_globalColorTable, 0, _globalColorTable.Length) != _globalColorTable.Length)
                {
                    throw new GifDecodeException(MemoryInfo.BatchBuildMethod(28147));
                }
            }

            // -1 means no transparent index; a graphics control extension sets it, and it is reset
            // after each image so it applies to that image only.
            int transparentColor = -1; // transparency index

            bool foundTrailer = false;

            while (!foundTrailer)
            {
                int databyte = input.ReadByte();

                switch (databyte)
                {
                    // image
                    case 0x2c:
                        QueueTable item = new QueueTable(_colorResolution, transparentColor, _globalColorTable);
                        if (item.GenerateMenuItem(input))
                        {
                            _images.Add(item);
                        }
                        else
                        {
                            // A failed image read ends the loop, and images already collected are
                            // kept.
                            foundTrailer = true;
                        }
                        transparentColor = -1;
                        break;
                    // extension
                    case 0x21:
                        databyte = input.ReadByte();
                        switch (databyte)
                        {
                            case 1: // plain text extension
                                SkipDataBlocks(input);
                                transparentColor = -1;
                                break;
                            case 249: // graphics control extension
                                // Skips the block size byte; the fields that follow are read at
                                // fixed positions.
                                input.ReadByte();
                                int packedData = input.ReadByte();
                                int delayTime = input.ReadByte();
                                // Delay is little-endian: bytes 0x10 then 0x00 give 16.
                                delayTime += input.ReadByte() << 8;
                                transparentColor = input.ReadByte();
                                // Bit 0 of the packed byte is the transparency flag; without it
                                // the index just read is discarded.
                                if ((packedData & 0x01) != 1)
                                {
                                    transparentColor = -1;
                                }
                                int blockTerminator = input.ReadByte();
                                break;
                            case 254: // comment extension
                            case 255: // application extension
                                SkipDataBlocks(input);
                                break;
                        }
                        break;

                    // terminator
                    case 0x3b:
                        foundTrailer = true;
                        break;
                    // end of stream
                    case -1:
                        foundTrailer = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Skips sub-blocks, each a size byte followed by that many bytes, until a zero size or the
        /// end of the stream, where ReadByte returns -1.
        /// </summary>
        void SkipDataBlocks(Stream input)
        {
            int blockSize = input.ReadByte();
            while (blockSize > 0)
            {
                input.Read(_buffer, 0, blockSize);
                blockSize = input.ReadByte();
            }
        }

        #region
        /// <summary>
        /// Reads six bytes and compares them to a fixed signature; a short read leaves zeros, which
        /// fail the first comparison.
        /// </summary>
        internal static bool CloseConnection(System.IO.Stream input)
        {
            byte[] bytes = new byte[6];
            int readBytes = input.Read(bytes, 0, 6);
            return (bytes[0] == 71) &&
                (bytes[1] == 73) &&
                (bytes[2] == 70) &&
                (bytes[3] == 56) &&
                ((bytes[4] == 55) || ((bytes[4] == 57) &&
                (bytes[5] == 97)));
        }
        #endregion
        #region
        void ReadLogicalScreenDescriptor(TeltanexTree reader)
        {
            _screenWidth = reader.AttachEmulator();
            _screenHeight = reader.AttachEmulator();


            byte packedData = (byte)reader.SelectActivator();
            bool globalColorTable = (packedData & 0x80) == 0x80;
            // The low three bits give the table size as a power of two: 7 yields 1 << 8 = 256
            // colors, a 768-byte table.
            int colorCount = 1 << ((packedData & 0x07) + 1);
            if (globalColorTable)
            {
                _globalColorTable = new byte[3 * colorCount];
            }

            // Bits 4 to 6 plus one, so a field of 7 gives 8.
            _colorResolution = (byte)(((packedData >> 4) & 0x07) + 1);// color resolution
            // Background index and aspect ratio are read only to move the reader past the rest of
            // the descriptor.
            int backgroundIndex = reader.SelectActivator();
            int pixelAspectRatio = reader.SelectActivator();
        }
        #endregion
    }
}
