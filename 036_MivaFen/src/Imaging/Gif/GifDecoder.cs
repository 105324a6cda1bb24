/*
 * Reads a GIF stream into a list of ImageCollection frames. Decode checks the six-byte signature
 * and reads the logical screen descriptor and the optional global color table. It then reads
 * blocks until the trailer or the end of the stream, giving each image descriptor its own
 * ImageCollection. A graphic control extension sets the transparent index for the next image only.
 * The list only grows, so frames from several Decode calls pile up in the same list.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Win;

namespace MivaFen.Imaging.Gif
{
    public class GifDecoder
    {
        #region Members

        private byte[] globalColorTable;
        private BookmarkFactory reader;
        private int width;
        private int height;
        /// <summary>
        /// Global palette as packed RGB triples; stays null unless the screen descriptor flags a
        /// global table, and is passed by reference to every frame as its default palette.
        /// </summary>
        private byte[] colorTable;
        /// <summary>
        /// Color resolution from the screen descriptor plus one, handed unchanged to each frame.
        /// </summary>
        private byte bitsPerPixel;
        private List<ImageCollection> images;
        #endregion Members

        #region Constructors

        public GifDecoder()
        {
            globalColorTable = new byte[1024];
            images = new List<ImageCollection>();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns the live list itself, so callers see frames added by later Decode calls.
        /// </summary>
        internal List<ImageCollection> FindTemplate
        {
            get { return images; }
        }
        #endregion Properties

        #region Methods

        public void Decode(System.IO.Stream input)
        {
            reader = new BookmarkFactory(input);

            // Consumes the first six bytes; any other signature aborts before the descriptor is
            // read.
            bool isGif = SelectDisk(input);
            if (isGif == false)
                throw new GifDecodeException(ActivatorEditor.ConnectActivity(28104));

            ReadScreenDescriptor(reader);

            // The global table is read straight from input into the array sized by
            // ReadScreenDescriptor; a short read means a truncated file and throws.
            if (colorTable != null)
            {
                int bytes = input.Read(colorTable, 0, colorTable.Length);
                if (bytes != colorTable.Length)
                    throw new GifDecodeException(ActivatorEditor.ConnectActivity(28147));
            }

            // -1 means no transparency; a graphic control extension may set it just before an
            // image descriptor.
            int transparentColorIndex = -1;

            bool hasMore = true;
            while (hasMore == true)
            {
                int b = input.ReadByte();

                // Byte values with no case here are passed over one at a time and the loop reads
                // on.
                switch (b)
                {
                    case 0x2c:
                        ImageCollection image = new ImageCollection(bitsPerPixel, transparentColorIndex, colorTable);
                        // A frame that fails to read is dropped and decoding stops, keeping the
                        // frames already collected.
                        bool readImage = image.OpenRegistry(input);
                        if (readImage == true)
                            images.Add(image);
                        else
                            hasMore = false;

                        // Reset so a transparency setting applies only to the image that directly
                        // follows it.
                        transparentColorIndex = -1;                        
                        break;

                    case 0x21:
                        b = input.ReadByte();
                        
                        switch (b)
                        {
                            case 0xf9:
                                // Skips the block-size byte at the start of the graphic control
                                // extension.
                                input.ReadByte();
                                int packed = input.ReadByte();
                                int delayCS = input.ReadByte();
                                delayCS <<= 8;
                                delayCS |= input.ReadByte();
                                transparentColorIndex = input.ReadByte();

                                // Bit 0 of the packed byte is the transparency flag; when it is
                                // clear, the index just read is ignored.
                                bool transparency = (packed & 0x01) == 0x01;
                                if (transparency == false)
                                    transparentColorIndex = -1;                                
                                // Consumes the zero terminator of the extension.
                                input.ReadByte();
                                break;

                            // Also clears any pending transparency, so a graphic control block
                            // placed before a text block does not carry over to a later image.
                            case 0x01:
                                // plain text extension.
                                transparentColorIndex = -1;
                                SkipSubBlocks(input);
                                break;

                            default:
                                // Other extensions, such as comments or application data, are
                                // skipped whole through their sub-blocks.
                                SkipSubBlocks(input);
                                break;
                        }
                        break;


                    // -1 is the end of the stream from ReadByte and 0x3b is the GIF trailer;
                    // either one ends the loop.
                    case -1:
                    case 0x3b:
                        hasMore = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts "GIF87" with any sixth byte, or "GIF89a". The count returned by Read is ignored,
        /// so a short stream leaves zero bytes in the buffer and the check fails.
        /// </summary>
        internal static bool SelectDisk(System.IO.Stream input)
        {
            byte[] signature = new byte[6];
            input.Read(signature, 0, 6);

            if (signature[0] == 'G' && signature[1] == 'I' && signature[2] == 'F' && signature[3] == '8' &&
                (signature[4] == '7' || (signature[4] == '9' && signature[5] == 'a')))
            {
                return true;
            }
            return false;
        }
 
        /// <summary>
        /// Reads length-prefixed sub-blocks until a zero length. For example, the bytes 3,a,b,c,0
        /// consume five bytes in all. It returns early at the end of the stream, and a length of -1
        /// also ends the loop.
        /// </summary>
        private static void SkipSubBlocks(System.IO.Stream input)
        {
            int size = input.ReadByte();
            while (size > 0)
            {
                for (int i = 0; i < size; i++)
                {
                    if (input.ReadByte() < 0)
                        return;
                }
                size = input.ReadByte();
            }
        }

        /// <summary>
        /// Reads the logical screen descriptor that follows the signature. It only sizes colorTable
        /// and does not fill it, so Decode must read the table bytes next.
        /// </summary>
        private void ReadScreenDescriptor(BookmarkFactory reader)
        {
            width = reader.OrderDockingPane();
            height = reader.OrderDockingPane();

            byte packedByte = (byte)reader.GenerateToolbar();

            bool globalColorTablePresent = (packedByte & 0x80) != 0;
            // The low three bits give the table size as a power of two: a value of 7 gives 2^8 =
            // 256 colors, so 768 bytes.
            int globalColorTablePower = (packedByte & 0x07) + 1;
            int globalColorsCount = 1 << globalColorTablePower;

            if (globalColorTablePresent == true)
                colorTable = new byte[globalColorsCount * 3];

            // Bits 4 to 6 hold the color resolution, stored here plus one.
            bitsPerPixel = (byte)(((packedByte & 0x70) >> 4) + 1);
            
            // The background index and aspect ratio are read only to move past them.
            int backgroundIndex = reader.GenerateToolbar();            
            int pixelAspectRatio = reader.GenerateToolbar();
        }
        #endregion Methods
    }
}
