/*
 * Reads a PNG stream and turns it into a PDF image stream object. ConnectActivity checks the
 * signature, then walks the chunks, collecting header fields, the palette, the transparency table
 * and the concatenated image data. It then passes the image data through Filter, either undoing
 * interlacing or applying predictor parameters built from the header. The one exception is
 * non-interlaced RGB data, which is left raw when detectPNGColorSpace is set. ProcessLine must run
 * after ConnectActivity. It maps the PNG color type to a PDF color space, builds an 8-bit soft
 * mask from a transparency table or an alpha channel, and wraps the data as FlateDecode. All state
 * lives in the fields that ConnectActivity fills.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Png;

namespace MivaFen.Xamarin.Mac
{
    internal class ViewToken
    {
        private int m_height;

        private int m_width;

        private int m_bitsPerComponent;

        /// <summary>
        /// The PNG color type from the header: 0 gray, 2 RGB, 3 indexed, 4 gray with alpha, 6 RGB
        /// with alpha. ProcessLine switches on it.
        /// </summary>
        private int m_pngColorSpaceType;

        /// <summary>
        /// Starts as the concatenated image data chunks and then holds whatever Filter returns in
        /// ConnectActivity. For types 4 and 6, ProcessLine replaces it with the color-only stream.
        /// </summary>
        private PdfBlockStream m_imageData;

        private PdfBlockStream m_pLTEData;

        /// <summary>
        /// Null when the stream has no transparency chunk. Only the indexed path in ProcessLine
        /// reads it.
        /// </summary>
        private PdfBlockStream m_tRNSData;

        /// <summary>
        /// Set from the header's interlace byte. ProcessLine uses it to decide whether RGB data
        /// goes out with predictor parameters.
        /// </summary>
        private bool m_interlaced;

        internal ViewToken()
        {
            m_imageData = new PdfBlockStream();
        }

        internal void ConnectActivity(Stream input, bool detectPNGColorSpace)
        {
            byte[] data = new byte[1024];
            if (!DisconnectCommand(input))
            {
                throw new PngDecodeException(FileCollection.DetachQueue(27829));
            }
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            // Predictor 15 and Colors start out fixed. The header case below overwrites Colors
            // according to the color type, so these parameters are only right once the header
            // chunk has been read.
            decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
            PdfCosNumber colorsParm = new PdfCosNumber(3.0);
            decodeParms[PdfNames.Colors] = colorsParm;
            DialogSite stream = new DialogSite(input);
            int length = data.Length;
            int cnt = 0;
            int interlace = 0;
            bool iterate = true;
            while (iterate)
            {
                // Each chunk begins with its length and then its 4-byte type, which is compared
                // against the packed codes in OutlineLoader.
                int chunkLength = stream.PrintDockingPane();
                int chunkType = stream.PrintDockingPane();
                // A zero type, as when reading past the data, throws instead of looping.
                if (chunkType == 0)
                {
                    throw new PngDecodeException(FileCollection.DetachQueue(27912));
                }
                if (chunkType == OutlineLoader.IENDTag)
                {
                    iterate = false;
                    continue;
                }
                switch (chunkType)
                {
                    case OutlineLoader.IHDRTag:
                        m_width = stream.PrintDockingPane();
                        decodeParms[PdfNames.Columns] = new PdfCosNumber(m_width);
                        m_height = stream.PrintDockingPane();
                        m_bitsPerComponent = stream.PrintServer();
                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerComponent);
                        m_pngColorSpaceType = stream.PrintServer();
                        // Samples per pixel: gray and indexed 1, gray with alpha 2, RGB 3, RGBA 4.
                        // Any other value leaves Colors at its last setting.
                        switch (m_pngColorSpaceType)
                        {
                            case 0:
                            case 3:
                                colorsParm.Value = 1.0;
                                break;
                            case 2:
                                colorsParm.Value = 3.0;
                                break;
                            case 4:
                                colorsParm.Value = 2.0;
                                break;
                            case 6:
                                colorsParm.Value = 4.0;
                                break;
                        }
                        int compression = stream.PrintServer();
                        int filter = stream.PrintServer();
                        interlace = stream.PrintServer();
                        break;
                    case OutlineLoader.PLTETag:
                        m_pLTEData = new PdfBlockStream();
                        ReadChunkData(input, data, chunkLength, m_pLTEData);
                        break;
                    case OutlineLoader.IDATTag:
                        PdfBlockStream image = new PdfBlockStream();
                        // Data is read in pieces of at most 1024 bytes. A short read throws here,
                        // unlike ReadChunkData, which stops without an error.
                        while (chunkLength > 0)
                        {
                            length = Math.Min(chunkLength, data.Length);
                            cnt = input.Read(data, 0, length);
                            if (cnt != length)
                            {
                                throw new PngDecodeException(FileCollection.DetachQueue(27989));
                            }
                            image.Write(data, 0, length);
                            chunkLength -= length;
                        }
                        // Each image data chunk is appended in file order, because the compressed
                        // stream continues across chunks.
                        image.WriteTo(m_imageData);
                        break;
                    case OutlineLoader.tRNSTag:
                        m_tRNSData = new PdfBlockStream();
                        ReadChunkData(input, data, chunkLength, m_tRNSData);
                        break;
                    default:
                        // Unknown chunks are skipped together with their 4 trailing checksum
                        // bytes; continue avoids the second skip below.
                        input.Seek(chunkLength + 4, SeekOrigin.Current);
                        continue;
                }
                // Skips the 4 checksum bytes that follow the data of every handled chunk.
                long offset = input.Seek(4, SeekOrigin.Current);
            }
            m_imageData.Position = 0;
            m_interlaced = interlace != 0;
            if (interlace == 0)
            {
                // Non-interlaced RGB data with detectPNGColorSpace set is left as the raw
                // concatenated chunk data.
                if (m_pngColorSpaceType != 2 || !detectPNGColorSpace)
                {
                    PdfBlockStream decodedData = Filter.ProcessLine(m_imageData);
                    m_imageData.SetLength(0, false);
                    Filter.DisconnectCommand(decodedData, decodeParms, m_imageData, true);
                }
            }
            else
            {
                PdfBlockStream decodedData = Filter.ProcessLine(m_imageData);
                m_imageData.SetLength(0, false);
                // Bytes per whole pixel, rounded up: 8-bit RGBA gives (32 + 7) / 8 = 4, and 1-bit
                // gray gives 1.
                int bytesPerPixel = (m_bitsPerComponent * (int)colorsParm.Value + 7) / 8;
                Filter.PrintActivity(decodedData, m_width, m_height, m_bitsPerComponent, bytesPerPixel, m_imageData);
            }
        }

        internal PdfCosStream ProcessLine(bool asAlphaMask)
        {
            PdfCosStream xImage = new PdfCosStream();
            xImage[PdfNames.Subtype] = PdfNames.Image;
            // Rewinds so that the loops below and the final stream assignment read the data from
            // its start.
            m_imageData.Position = 0;
            xImage[PdfNames.Width] = new PdfCosNumber(m_width);
            xImage[PdfNames.Height] = new PdfCosNumber(m_height);
            xImage[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerComponent);

            PdfBlockStream smask = null;

            switch (m_pngColorSpaceType)
            {
                case 0:
                    xImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    xImage[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    PdfCosStream stream = new PdfCosStream();
                    stream.InternalStream = Filter.BuildActivity(m_pLTEData);
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;

                    PdfCosArray array = new PdfCosArray();
                    array.Add(PdfNames.Indexed);
                    array.Add(PdfNames.DeviceRGB);
                    // Highest palette index: a 768-byte palette gives 256 - 1 = 255, and 12 bytes
                    // give 3.
                    array.Add(new PdfCosNumber((m_pLTEData.Length / 3) - 1));
                    array.Add(stream);

                    xImage[PdfNames.ColorSpace] = array;
                    
                    if(m_tRNSData != null)
                    {
                        smask = new PdfBlockStream();

                        byte[] transparencyTable = m_tRNSData.ToArray();
                        int bpp = m_bitsPerComponent, index, colorIndex;
                        bool extraPixelPerLine;

                        // Mask bytes are produced only for 4-bit and 8-bit indexes. Other depths
                        // leave smask empty, and the length check below then adds no SMask.
                        switch (bpp)
                        {
                            case 4:
                                {
                                    // Each byte holds two pixels, high nibble first. An odd width
                                    // uses one more byte per row and only its high nibble, so
                                    // width 5 reads 3 bytes and writes 5 mask bytes per row.
                                    int samplesPerLine = m_width / 2;
                                    extraPixelPerLine = (m_width % 2) == 1;
                                    for (int y = 0; y < m_height; y++)
                                    {
                                        for (int x = 0; x < samplesPerLine; x++)
                                        {
                                            int samples = m_imageData.ReadByte();

                                            index = (samples >> 4) & 0x0F;
                                            // Indexes past the end of the transparency table are
                                            // treated as fully opaque (255).
                                            colorIndex = (index < transparencyTable.Length) ? (int)transparencyTable[index] : 255;
                                            smask.WriteByte((byte)colorIndex);

                                            index = samples & 0x0F;
                                            colorIndex = (index < transparencyTable.Length) ? (int)transparencyTable[index] : 255;
                                            smask.WriteByte((byte)colorIndex);
                                        }

                                        if (extraPixelPerLine)
                                        {
                                            int samples = m_imageData.ReadByte();
                                            index = (samples >> 4) & 0x0F;
                                            colorIndex = (index < transparencyTable.Length) ? (int)transparencyTable[index] : 255;
                                            smask.WriteByte((byte)colorIndex);
                                        }
                                    }
                                }
                                break;
                            case 8:
                                {
                                    // One byte per pixel over the whole image. ReadByte returns -1
                                    // past the end, which falls through to the opaque value.
                                    for (int y = 0; y < m_width * m_height; y++)
                                    {
                                        index = m_imageData.ReadByte();

                                        if (index >= 0 && index < transparencyTable.Length)
                                        {
                                            smask.WriteByte(transparencyTable[index]);
                                        }
                                        else
                                        {
                                            smask.WriteByte(255);
                                        }
                                    }
                                }
                                break;
                        }

                        smask.Position = 0;
                        // Both streams are rewound so the mask and the image data are read again
                        // from the start below.
                        m_imageData.Position = 0;
                    }

                    break;
                case 4:
                    smask = new PdfBlockStream();
                    // Replaces m_imageData with the color-only data, so a second call would split
                    // bytes that no longer hold alpha.
                    m_imageData = BuildActivity(m_imageData, smask);
                    xImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6:
                    smask = new PdfBlockStream();
                    m_imageData = BuildActivity(m_imageData, smask);
                    xImage[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }
            xImage[PdfNames.Filter] = PdfNames.FlateDecode;
            // Only non-interlaced RGB data with asAlphaMask set keeps m_imageData as it is,
            // described by predictor DecodeParms. All other data is passed through
            // Filter.BuildActivity.
            if (m_pngColorSpaceType == 2 && asAlphaMask && !m_interlaced)
            {
                PdfCosDictionary decodeParms = new PdfCosDictionary();
                decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
                decodeParms[PdfNames.Colors] = new PdfCosNumber(3.0);
                decodeParms[PdfNames.Columns] = new PdfCosNumber(m_width);
                decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerComponent);
                xImage[PdfNames.DecodeParms] = decodeParms;
                xImage.InternalStream = m_imageData;
            }
            else
            {
                xImage.InternalStream = Filter.BuildActivity(m_imageData);
            }

            if (smask != null)
            {
                // BuildActivity truncates the alpha stream when every pixel is opaque, so an empty
                // smask adds no SMask entry.
                if (smask.Length > 0)
                {
                    PdfCosStream smaskStream = new PdfCosStream();
                    smaskStream[PdfNames.Width] = new PdfCosNumber(m_width);
                    smaskStream[PdfNames.Height] = new PdfCosNumber(m_height);
                    // The mask is always 8 bits per sample, one gray byte per pixel, whatever the
                    // image's depth.
                    smaskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    smaskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    smaskStream[PdfNames.Subtype] = PdfNames.Image;
                    smaskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    smaskStream.InternalStream = Filter.BuildActivity(smask);
                    xImage[PdfNames.SMask] = smaskStream;
                }
            }


            return xImage;
        }

        private PdfBlockStream BuildActivity(Stream input, Stream alpha)
        {
            PdfBlockStream result = new PdfBlockStream();
            bool hasTransparency = false;
            // Color samples per pixel without alpha: 1 for gray with alpha, 3 for RGBA.
            int i = m_pngColorSpaceType == 4 ? 1 : 3;
            // Row sizes with and without alpha: a width of 10 at 8-bit RGBA gives 40 and 30 bytes.
            int bytesOnLineAlpha = ((i + 1) * this.m_width * m_bitsPerComponent) / 8;
            int bytesOnLine = (i * this.m_width * m_bitsPerComponent) / 8;
            byte[] lineWithAlpha = new byte[bytesOnLineAlpha];
            byte[] buffer = new byte[bytesOnLine];
            byte alphaBlendValue = 0xFF; // default value
            while (input.Read(lineWithAlpha, 0, lineWithAlpha.Length) > 0)
            {
                for (int j = 0; j < m_width; j++)
                {
                    // Copies each pixel's color bytes and drops its alpha bytes. At 16-bit RGBA
                    // the stride is 8 bytes, of which 6 are kept.
                    Array.Copy(lineWithAlpha, j * (i + 1) * m_bitsPerComponent / 8, buffer, j * i * m_bitsPerComponent / 8, i * m_bitsPerComponent / 8);
                }
                if (alpha != null)
                {
                    for (int j = 0; j < m_width; j++)
                    {
                        if (m_bitsPerComponent == 8)
                        {
                            // Alpha is the last byte of each pixel, for example byte j*4+3 for
                            // 8-bit RGBA.
                            alphaBlendValue = lineWithAlpha[j * (i + 1) + i];
                        }
                        if (m_bitsPerComponent == 16)
                        {
                            // For 16-bit samples only the high byte of alpha is kept; for RGBA
                            // pixel j that is byte j*8+6.
                            byte best_Higher = lineWithAlpha[j * (i + 1) * 16 / 8 + i * 16 / 8];
                            alphaBlendValue = best_Higher;
                        }

                        // For depths other than 8 and 16, the previous value is written, which
                        // starts at 255.
                        alpha.WriteByte(alphaBlendValue);
                        if (alphaBlendValue != 255)
                        {
                            hasTransparency = true;
                        }
                    }
                }
                result.Write(buffer, 0, buffer.Length);
            }

            // A fully opaque image clears the mask, so ProcessLine emits no SMask.
            if (!hasTransparency)
            {
                alpha.SetLength(0);
            }
          
            result.Position = 0;
          
            return result;
        }

        /// <summary>
        /// Copies up to chunkLength bytes into output in pieces no larger than data. It stops
        /// early, with no error, if the stream ends.
        /// </summary>
        private static void ReadChunkData(Stream input, byte[] data, int chunkLength, PdfBlockStream output)
        {
            while (chunkLength > 0)
            {
                int cnt = input.Read(data, 0, Math.Min(chunkLength, data.Length));
                if (cnt <= 0)
                {
                    break;
                }
                output.Write(data, 0, cnt);
                chunkLength -= cnt;
            }
        }

        /// <summary>
        /// Reads 8 bytes and compares them with the same fixed signature that PngEncoder writes.
        /// The bytes are consumed whether or not they match.
        /// </summary>
        internal static bool DisconnectCommand(Stream stream)
        {
            byte[] buffer = new byte[8];
          
            stream.Read(buffer, 0, 8);
          
            if (buffer[0] == 0x89 && buffer[1] == 0x50 && buffer[2] == 0x4E && buffer[3] == 0x47 &&
                buffer[4] == 0x0D && buffer[5] == 0x0A && buffer[6] == 0x1A && buffer[7] == 0x0A)
            {
                return true;
            }

            return false;
        }
    }
}
