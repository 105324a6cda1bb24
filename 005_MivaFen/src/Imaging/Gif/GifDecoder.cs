/*
 * Reads a GIF stream block by block, keeping the global color table and the images it finds.
 * Decode checks the header and reads the logical screen descriptor through an EditorProvider over
 * the same stream. It fills the global color table when the descriptor announces one, then loops
 * over block introducers until the trailer, end of stream or an image that fails to parse. A
 * transparency index from a graphic control extension is carried into the ConnectionList built for
 * the next image descriptor and cleared afterwards. Parsed images collect in Images in stream
 * order.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Imaging.Gif
{
    /// <summary>
    /// Thrown for GIF input that fails the header check or the global color table read in
    /// GifDecoder.
    /// </summary>
    public class GifDecodeException : PdfImageDecodeException
    {
        public GifDecodeException(string message)
            : base(message)
        {
        }
    }
	
    public class GifDecoder
    {
        /// <summary>
        /// Scratch space for SkipDataSubBlocks; its 1024 bytes exceed the largest sub-block, which
        /// a single length byte limits to 255.
        /// </summary>
        private byte[] _buffer;
        private EditorProvider _reader;
        private int _screenWidth, _screenHeight;
        /// <summary>
        /// Global color table, three bytes per entry; stays null when the screen descriptor's flag
        /// bit is clear, and then null is handed to every ConnectionList.
        /// </summary>
        private byte[] _colorTable;
        private byte _colorResolution;
        private List<ConnectionList> _images;


        public  GifDecoder()
        {
            this._buffer = new byte[1024];
            this._images = new List<ConnectionList>();
        }

        internal List<ConnectionList> Images
        {
            get
            {
                return this._images;
            }
        }

        /// <summary>
        /// Reads from the stream's current position. The header check takes six bytes directly from
        /// input before the reader reads the screen descriptor, so these calls must keep this
        /// order. Throws GifDecodeException on a bad header or a short color table read.
        /// </summary>
        public void Decode(Stream input)
        {
            this._reader = new EditorProvider(input);

            if (IsGifFile(input) == false)
            {
                throw new GifDecodeException(SelectionResolver.NavigateProcess(28093));
            }

            this.ReadLogicalScreenDescriptor(this._reader);

            if (this._colorTable != null)
            {
                if (input.Read(this._colorTable, 0, this._colorTable.Length) != this._colorTable.Length)
                {
                    throw new GifDecodeException(SelectionResolver.NavigateProcess(28136));
                }
            }

            // -1 means no transparent color; a graphic control extension sets it and the next
            // image descriptor consumes it.
            int animTransparentIndex = -1;
            bool done = false;
            while (done == false)
            {
                int blockType = input.ReadByte();

                switch (blockType)
                {
                    case 0x2C://// image descriptor
                        ConnectionList gifImageDescriptor = new ConnectionList(this._colorResolution, animTransparentIndex, this._colorTable);
                        // A false return from BuildFile stops the loop, and images already added
                        // are kept.
                        if (gifImageDescriptor.BuildFile(input))
                        {
                            this._images.Add(gifImageDescriptor);
                        }
                        else
                        {
                            done = true;
                            break;
                        }

                        animTransparentIndex = -1;
                        break;
                    case 0x21: //// extensions
                        // The second byte is the extension label, which selects how the extension
                        // body is consumed.
                        blockType = input.ReadByte();
                        switch (blockType)
                        {
                            case 0x01:
                                animTransparentIndex = -1;
                                this.SkipDataSubBlocks(input);
                                break;
                            case 0xF9: //// Graphic control extension
                                // The body is read as fixed fields (size, packed flags, two delay
                                // bytes, transparent index and terminator), and the size byte is
                                // not used to skip.
                                int blockSize = input.ReadByte(); //// block size
                                int packedFields = input.ReadByte(); //// packed field
                                int delayLow = input.ReadByte(); //// delay time
                                int delayHigh = input.ReadByte();

                                animTransparentIndex = input.ReadByte(); //// transparent color index

                                // Bit 0 of the packed fields marks the index as valid; e.g. packed
                                // 0x05 keeps the index, 0x04 discards it.
                                if ((packedFields & 1) != 1)
                                {
                                    animTransparentIndex = -1;
                                }

                                input.ReadByte(); //// block terminator
                                break;
                            case 0xFE: //// comment
                                this.SkipDataSubBlocks(input);
                                break;
                            case 0xFF: //// application extension
                                this.SkipDataSubBlocks(input);
                                break;
                            default:
                                this.SkipDataSubBlocks(input);
                                break;
                        }

                        break;
                    // 0x3B is the trailer. A byte that matches no case is simply consumed, and the
                    // loop reads the next one.
                    case 0x3B:
                        done = true;
                        break;
                    case -1: //// end of stream
                        done = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Consumes six bytes from the stream whatever the result and compares them with fixed
        /// values; slots a short read leaves unfilled stay zero.
        /// </summary>
        internal static bool IsGifFile(Stream inputStream)
        {
            byte[] header = new byte[6];
            int bytesRead = inputStream.Read(header, 0, 6);
            if (header[0] == 71)
            {
                if (header[1] == 73 && header[2] == 70 && header[3] == 56)
                {
                    return header[4] == 55 || header[4] == 57 && header[5] == 97;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads width and height, then the packed flags, background index and aspect byte; only
        /// the table size and the color resolution are kept.
        /// </summary>
        private void ReadLogicalScreenDescriptor(EditorProvider reader)
        {
            this._screenWidth = reader.ResolveServer();
            this._screenHeight = reader.ResolveServer();
            byte packed = (byte)reader.BuildPage(); //// packed byte

            bool isColorTablePresent = (packed & 0x80) == 0x80;
            // The low three bits give the table size as a power of two: e.g. bits 0b111 give 1 <<
            // 8 = 256 entries, so a 768-byte table.
            int colorCount = 1 << ((packed & 0x7) + 1);

            if (isColorTablePresent)
            {
                this._colorTable = new byte[3 * colorCount];
            }

            // Bits 4 to 6 plus one; e.g. packed 0xF7 yields 7 + 1 = 8.
            this._colorResolution = (byte)(((packed >> 4) & 0x7) + 1);
            int bkgColorIndex = reader.BuildPage(); //// bkg color idx
            int pixelAspectRatio = reader.BuildPage(); //// pix asp ratio
        }

        /// <summary>
        /// Skips a chain of data sub-blocks: each starts with a length byte, and a zero length ends
        /// the chain. End of stream also ends it without error, seen as -1 from ReadByte or as a
        /// read returning nothing.
        /// </summary>
        private void SkipDataSubBlocks(Stream input)
        {
            int blockSize = input.ReadByte();
            while (blockSize > 0)
            {
                int remaining = blockSize;
                while (remaining > 0)
                {
                    int read = input.Read(this._buffer, 0, remaining);
                    if (read <= 0)
                    {
                        return;
                    }

                    remaining -= read;
                }

                blockSize = input.ReadByte();
            }
        }
    }
}
