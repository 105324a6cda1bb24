/*
 * Reads the structure of a GIF stream and turns each image it contains into a ReferenceSerializer,
 * collected in Images. Decode checks the signature with ProcessLine and reads the screen
 * descriptor with BuildActivity, which sizes the global color table and sets the color resolution.
 * It then fills that table from the stream and walks the block sequence until the trailer, the end
 * of the stream, or an image that fails to load. The transparent index from a graphic control
 * extension is passed to the next image only. Every image gets the same color resolution and
 * global table. GifDecodeException reports a bad signature or a color table that is cut short.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Imaging.Gif
{
    /// <summary>
    /// Exception class for GIF decoding errors.
    /// </summary>
    public class GifDecodeException : PdfImageDecodeException
    {
        /// <summary>
        /// Initializes new instance of GifDecodeException class.
        /// </summary>
        /// <param name="message">Message</param>
        public GifDecodeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Decodes an instance of GIF image.
    /// </summary>
    public class GifDecoder
    {
        private byte[] m_buffer;
        
        private PathResolver m_streamReader;

        private int m_width;
        
        private int m_height;
        
        /// <summary>
        /// Stays null when the descriptor's flag bit 0x80 is clear. Otherwise it holds 3 bytes per
        /// entry, and Decode fills it right after BuildActivity returns.
        /// </summary>
        private byte[] m_globalColorTable;
        
        private byte m_colorResolution;

        private List<ReferenceSerializer> m_images;

        /// <summary>
        /// Initializes and instance of GifDecoder class.
        /// </summary>
        public GifDecoder()
        {
            m_buffer = new byte[1024];
            m_images = new List<ReferenceSerializer>();
        }

        /// <summary>
        /// Returns the live list, not a copy. Decode never clears it, so images from earlier Decode
        /// calls stay in it.
        /// </summary>
        internal List<ReferenceSerializer> Images
        {
            get 
            {
                return m_images; 
            }
        }

        /// <summary>
        /// Decodes image from GIF data.
        /// </summary>
        /// <param name="input">The stream, which contains GIF data.</param>
        public void Decode(Stream input)
        {
            m_streamReader = new PathResolver(input);

            if (!ProcessLine(input))
            {
                throw new GifDecodeException(FileCollection.DetachQueue(28093));
            }

            // BuildActivity must run before the color table read, because it is what allocates
            // m_globalColorTable at the size the descriptor declares.
            BuildActivity(m_streamReader);

            if (m_globalColorTable != null)
            {
                if (input.Read(m_globalColorTable, 0, m_globalColorTable.Length) != m_globalColorTable.Length)
                {
                    throw new GifDecodeException(FileCollection.DetachQueue(28136));
                }
            }

            // The value -1 means no transparent color. A graphic control extension sets the index,
            // and it is reset after each image so it never outlives the image that follows it.
            int transparencyIndex = -1;
            
            bool iterate = true;
            
            while (iterate)
            {
                // Bytes other than the four handled introducers fall through the switch and are
                // skipped one at a time.
                int token = input.ReadByte();
              
                switch(token)
                {
                    case 0x2c:
                        ReferenceSerializer image = new ReferenceSerializer(m_colorResolution, transparencyIndex, m_globalColorTable);
              
                        // When ListDatabase returns false, that image is dropped and decoding
                        // stops; images already read are kept.
                        if (image.ListDatabase(input))
                        {
                            m_images.Add(image);
                        }
                        else
                        {
                            iterate = false;
                        }
                        transparencyIndex = -1;
                        break;
                    case 0x21:
                        token = input.ReadByte();
                        switch (token)
                        {
                            case 0x01:
                                transparencyIndex = -1;
                                SkipDataSubBlocks(input);
                                break;
                            case 0xf9:
                                // The graphic control extension holds a block size, packed flags,
                                // a 16-bit little-endian delay, the transparent index, and then
                                // the block terminator. The index is only valid when flag bit 0 is
                                // set.
                                int blockSize = input.ReadByte();
                                int flags = input.ReadByte();
                                int delayTime = input.ReadByte();
                                delayTime |= input.ReadByte() << 8;
                                transparencyIndex = input.ReadByte();
                                if ((flags & 1) != 1)
                                {
                                    transparencyIndex = -1;
                                }
                                int terminator = input.ReadByte();
                                break;
                            case 0xfe:
                            case 0xff:
                            default:
                                SkipDataSubBlocks(input);
                                break;
                        }
                        break;
                    case 0x3b:
                        iterate = false;
                        break;
                    // ReadByte returns -1 at the end of the stream, so a file with no trailer
                    // still ends the loop.
                    case -1:
                        iterate = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts "GIF87" followed by any byte, or "GIF89a". The six header bytes are consumed
        /// whether or not they match.
        /// </summary>
        internal static bool ProcessLine(Stream stream)
        {
            byte[] fileHeader = new byte[6];
            stream.Read(fileHeader, 0, 6);
            if (fileHeader[0] == 'G' && fileHeader[1] == 'I' && fileHeader[2] == 'F' && fileHeader[3] == '8' && (fileHeader[4] == '7' || (fileHeader[4] == '9' && fileHeader[5] == 'a')))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Skips a chain of length-prefixed sub-blocks. A zero size byte ends the chain, and a -1
        /// from ReadByte (end of stream) also stops it, whether between blocks or inside one.
        /// </summary>
        private static void SkipDataSubBlocks(Stream input)
        {
            int size;
            while ((size = input.ReadByte()) > 0)
            {
                for (int i = 0; i < size; i++)
                {
                    if (input.ReadByte() < 0)
                    {
                        return;
                    }
                }
            }
        }

        private void BuildActivity(PathResolver reader)
        {
            m_width = reader.JoinPlugin();
            m_height = reader.JoinPlugin();

            int field = reader.PrintServer();
            bool globalColorTableUsed = ((field & 0x80) == 0x80);
            // The entry count is 2 raised to (low three bits + 1). A packed field of 0xF7 gives
            // 256 entries and a 768-byte table, while 0x80 alone gives 2 entries.
            int globalColorTableSize = 1 << ((field & 0x07) + 1);
            if (globalColorTableUsed)
            {
                m_globalColorTable = new byte[3 * globalColorTableSize];
            }
            // Bits 4 to 6, plus one; for 0xF7 this is 7 + 1 = 8.
            m_colorResolution = (byte)(((field >> 4) & 0x7) + 1);
            
            reader.PrintServer(); // Background color index;

            // Read only to consume the last descriptor byte.
            int pixelAspectRatio = reader.PrintServer();
        }
    }
}
