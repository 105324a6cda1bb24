/*
 * Reads a PNG stream chunk by chunk and turns it into a PDF image stream object. DisconnectFile
 * checks the signature, records header fields, keeps the palette and transparency chunks and
 * concatenates all image data chunks. Unless the image is truecolor and left for a predictor, it
 * then runs that data through the Filter helpers back into imageData. DisposeMethod builds the
 * image dictionary, an Indexed color space for palettes and a grayscale soft mask from
 * transparency or alpha samples. Both calls share these fields, so DisconnectFile must run first
 * and both must get the same usePredictor value.
 */
using System;
using System.IO.Compression;
using System.IO;

using MivaFen.Core.Filters;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Imaging.Png;
using System.Diagnostics;

namespace MivaFen.Mono
{
    internal class ViewHelper
    {
        /// <summary>
        /// Header values filled in by DisconnectFile and read by DisposeMethod; they stay 0 if no
        /// header chunk is seen.
        /// </summary>
        private int width;
        private int height;
        private int bitDepth;
        private int colorType;
        private bool interlaced;

        /// <summary>
        /// Null until a palette or transparency chunk is read; a repeated chunk replaces the
        /// earlier one, because each occurrence creates a new stream.
        /// </summary>
        private PdfBlockStream palette;
        private PdfBlockStream transparency;
        /// <summary>
        /// Created up front because every image data chunk is appended to it.
        /// </summary>
        private PdfBlockStream imageData;

        internal ViewHelper()
        {
            imageData = new PdfBlockStream();
        }

        /// <summary>
        /// Consumes the stream up to the end chunk. Throws PngDecodeException when the signature
        /// does not match, when a chunk identifier reads as 0, or when an image data chunk is cut
        /// short.
        /// </summary>
        internal void DisconnectFile(Stream input, bool usePredictor)
        {
            byte[] buffer = new byte[1024];

            if (!UncheckNode(input))
            {
                throw new PngDecodeException(MivaFen.Mono.ClientSettings.CloneDirectory(27698));
            }

            // Predictor 15, with Colors, Columns and BitsPerComponent filled from the header;
            // Colors starts at 3.
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);
            PdfCosNumber colors = new PdfCosNumber(3);
            decodeParms[PdfNames.Colors] = colors;

            XmlFileLayout reader = new XmlFileLayout(input);
            int toRead = buffer.Length;
            int read = 0;
            int interlace = 0;

            bool loop = true;

            while (loop)
            {
                // Each chunk starts with its payload length and then its identifier, both read as
                // integers through the reader.
                int readLength = reader.AddOutline();

                int id = reader.AddOutline();
                if (id == 0)
                {
                    throw new PngDecodeException(MivaFen.Mono.ClientSettings.CloneDirectory(27781));
                }

                // The end chunk stops the loop; its own check bytes are not read.
                if (id == Activity.handlerID)
                {
                    loop = false;
                }
                else if (id == Activity.syncObjectHandle ||
                         id == Activity.firstNode ||
                         id == Activity.nodeID ||
                         id == Activity.nodeInstance)
                {
                    switch (id)
                    {
                        // Header fields in order: width and height as integers, then one byte each
                        // for bit depth, color type, compression, filter method and interlace.
                        case Activity.syncObjectHandle:
                            {
                                this.width = reader.AddOutline();
                                decodeParms[PdfNames.Columns] = new PdfCosNumber(this.width);

                                this.height = reader.AddOutline();

                                bitDepth = reader.DisconnectFile();
                                decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

                                colorType = reader.DisconnectFile();

                                // Components per pixel, used for the predictor and for the
                                // interlaced bytes per pixel: gray and indexed 1, gray with alpha
                                // 2, truecolor 3, truecolor with alpha 4; any other value keeps
                                // the default 3.
                                switch (colorType)
                                {
                                    case 0://grayscale
                                    case 3://indexed
                                        {
                                            colors.Value = 1;
                                        }
                                        break;
                                    case 2://truecolor
                                        {
                                            colors.Value = 3;
                                        }
                                        break;
                                    case 4://greyscale -alpha
                                        {
                                            colors.Value = 2;
                                        }
                                        break;
                                    case 6://truecolor - alpha
                                        {
                                            colors.Value = 4;
                                        }
                                        break;
                                }

                                int compression = reader.DisconnectFile();

                                int filterMethod = reader.DisconnectFile();
                                interlace = reader.DisconnectFile();
                            }
                            break;
                        case Activity.firstNode:
                            {
                                palette = new PdfBlockStream();

                                CopyChunkData(input, buffer, readLength, palette);
                            }
                            break;
                        case Activity.nodeInstance:
                            {
                                // Unlike CopyChunkData, a short read here throws. The chunk is
                                // collected in full and then appended after any earlier ones, so
                                // split image data is joined in file order.
                                PdfBlockStream data = new PdfBlockStream();
                                while (readLength > 0)
                                {
                                    toRead = Math.Min(readLength, buffer.Length);
                                    read = input.Read(buffer, 0, toRead);
                                    if (read != toRead)
                                    {
                                        throw new PngDecodeException(MivaFen.Mono.ClientSettings.CloneDirectory(27858));
                                    }
                                    data.Write(buffer, 0, toRead);
                                    readLength -= toRead;
                                }

                                data.WriteTo(imageData);
                            }
                            break;
                        case Activity.nodeID:
                            {
                                transparency = new PdfBlockStream();
                                CopyChunkData(input, buffer, readLength, transparency);
                            }

                            break;
                    }

                    // Skips the four check bytes after a handled chunk without checking them.
                    long crc = input.Seek(4, SeekOrigin.Current);

                }
                else
                {
                    // Unrecognized chunks are skipped, payload and check bytes together.
                    input.Seek(readLength + 4, SeekOrigin.Current);
                }
            }

            // Rewinds so the filters read the collected data from its start.
            imageData.Position = 0;
            interlaced = interlace != 0;
            if (interlace == 0)
            {
                // Truecolor non-interlaced data with usePredictor is left as read, for
                // DisposeMethod to embed with Predictor parameters. All other non-interlaced data
                // goes through Filter.SelectTreeNode and then Filter.DeleteNode with decodeParms
                // and the emptied imageData.
                if (colorType != 2 || !usePredictor)//2 - truecolor
                {
                    PdfBlockStream decoded = Filter.SelectTreeNode(imageData);
                    imageData.SetLength(0, false);
                    Filter.DeleteNode(decoded, decodeParms, imageData, true);
                }
            }
            else //interlace
            {
                PdfBlockStream decoded = Filter.SelectTreeNode(imageData);
                imageData.SetLength(0, false);

                // Bytes per pixel rounded up: 8-bit truecolor with alpha gives (32 + 7) / 8 = 4,
                // and 1-bit gray gives 1.
                int bytesPerPixel = (bitDepth * (int)colors.Value + 7) / 8;

                // Filter.ResolveActivity gets the pixel geometry and imageData, which was emptied
                // just above.
                PdfBlockStream result = Filter.ResolveActivity(decoded, this.width, this.height, bitDepth, bytesPerPixel, imageData);
            }

        }

        /// <summary>
        /// Builds the PDF image stream from the state left by DisconnectFile; usePredictor must
        /// match the value given there. The color type picks the color space and decides whether a
        /// soft mask is built; other color types get no ColorSpace entry.
        /// </summary>
        internal PdfCosStream DisposeMethod(bool usePredictor)
        {
            PdfCosStream image = new PdfCosStream();

            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(this.width);
            image[PdfNames.Height] = new PdfCosNumber(this.height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);
            // Rewinds because the mask and alpha code below read imageData from the start.
            imageData.Position = 0;

            PdfBlockStream softMask = null;
            switch (colorType)
            {
                case 0:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    {

                        // The palette goes into its own stream, passed through Filter.UncheckNode
                        // and marked FlateDecode; color type 3 relies on a palette chunk having
                        // been read.
                        PdfCosStream paletteStream = new PdfCosStream();
                        paletteStream.InternalStream = Filter.UncheckNode(palette);
                        paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;

                        PdfCosArray colorSpace = new PdfCosArray();

                        colorSpace.Add(PdfNames.Indexed); //Type: indexed
                        colorSpace.Add(PdfNames.DeviceRGB);
                        // Highest palette index: a 48-byte palette holds 16 RGB entries, which
                        // gives 15.
                        colorSpace.Add(new PdfCosNumber(palette.Length / 3 - 1));

                        colorSpace.Add(paletteStream);

                        image[PdfNames.ColorSpace] = colorSpace;


                        // Transparency entries map palette index to alpha. Indexes past the end of
                        // the table, including -1 when ReadByte reaches the end of the data,
                        // become 255.
                        if (transparency != null)
                        {
                            softMask = new PdfBlockStream();

                            byte[] alphaTable = transparency.ToArray();

                            // Only 4-bit and 8-bit indexes produce mask bytes; other depths leave
                            // the mask empty, so no SMask is attached.
                            switch (bitDepth)
                            {
                                case 4:
                                    {

                                        // Two indexes per byte, high nibble first. Rows are
                                        // byte-aligned, so an odd width reads one more byte and
                                        // uses only its high nibble: a width of 5 reads 2 full
                                        // bytes plus one, 3 bytes per row.
                                        int halfWidth = this.width / 2;
                                        bool oddWidth = (this.width % 2) == 1;

                                        for (int row = 0; row < this.height; row++)
                                        {
                                            for (int col = 0; col < halfWidth; col++)
                                            {
                                                int value = imageData.ReadByte();

                                                int index = (value >> 4) & 0xf;
                                                if (index >= 0 && index < alphaTable.Length)
                                                {
                                                    softMask.WriteByte(alphaTable[index]);
                                                }
                                                else
                                                {
                                                    softMask.WriteByte(255);
                                                }

                                                index = value & 0xf;
                                                if (index >= 0 && index < alphaTable.Length)
                                                {
                                                    softMask.WriteByte(alphaTable[index]);
                                                }
                                                else
                                                {
                                                    softMask.WriteByte(255);
                                                }
                                            }
                                            if (oddWidth == true)
                                            {
                                                int index = (imageData.ReadByte() >> 4) & 0xf;
                                                if (index >= 0 && index < alphaTable.Length)
                                                {
                                                    softMask.WriteByte(alphaTable[index]);
                                                }
                                                else
                                                {
                                                    softMask.WriteByte(255);
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case 8:
                                    {
                                        // One byte per index, width × height bytes in all, with no
                                        // row padding to handle.
                                        for (int i = 0; i < this.width * this.height; i++)
                                        {
                                            int index = imageData.ReadByte();
                                            if (index >= 0 && index < alphaTable.Length)
                                            {
                                                softMask.WriteByte(alphaTable[index]);
                                            }
                                            else
                                            {
                                                softMask.WriteByte(255);
                                            }
                                        }
                                    }
                                    break;
                            }

                            // Both streams are rewound so they are read from the start when
                            // embedded.
                            softMask.Position = 0;
                            imageData.Position = 0;
                        }
                    }
                    break;
                case 4:
                    softMask = new PdfBlockStream();
                    // SplitAlpha returns the color samples alone, which replace imageData, and
                    // writes one alpha byte per pixel into softMask.
                    imageData = SplitAlpha(imageData, softMask);
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6:
                    softMask = new PdfBlockStream();
                    imageData = SplitAlpha(imageData, softMask);
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }

            image[PdfNames.Filter] = PdfNames.FlateDecode;
            // Only this path embeds the chunk data as read from the file, with Predictor 15
            // parameters so the PDF reader undoes the PNG row filters. Every other path went
            // through the Filter helpers in DisconnectFile and passes through Filter.UncheckNode
            // here.
            if (colorType == 2 && usePredictor == true && !interlaced) //TrueColor
            {
                PdfCosDictionary predictorParms = new PdfCosDictionary();

                predictorParms[PdfNames.Predictor] = new PdfCosNumber(15);
                predictorParms[PdfNames.Colors] = new PdfCosNumber(3);
                predictorParms[PdfNames.Columns] = new PdfCosNumber(this.width);
                predictorParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitDepth);

                image[PdfNames.DecodeParms] = predictorParms;
                image.InternalStream = imageData;
            }
            else
            {
                image.InternalStream = Filter.UncheckNode(imageData);
            }

            // The mask is an 8-bit DeviceGray image of the same size. It is skipped when empty,
            // which covers fully opaque alpha and the palette depths that yield no mask.
            if (softMask != null && softMask.Length > 0)
            {
                PdfCosStream maskStream = new PdfCosStream();
                maskStream[PdfNames.Width] = new PdfCosNumber(this.width);
                maskStream[PdfNames.Height] = new PdfCosNumber(this.height);
                maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                maskStream[PdfNames.Subtype] = PdfNames.Image;
                maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                maskStream.InternalStream = Filter.UncheckNode(softMask);

                image[PdfNames.SMask] = maskStream;
            }

            return image;
        }

        /// <summary>
        /// Splits interleaved color-plus-alpha rows into a color-only stream, returned rewound, and
        /// one alpha byte per pixel written to alpha. Row sizes follow from the component count:
        /// 8-bit RGBA with a width of 10 has 40 source bytes and 30 color bytes.
        /// </summary>
        private PdfBlockStream SplitAlpha(Stream source, Stream alpha)
        {
            PdfBlockStream result = new PdfBlockStream();
            byte high;

            bool hasAlpha = false;

            int componentsCount = (colorType == 4) ? 1 : 3;//4 - grayscale alpha, 6 = RGB alpha

            int sourceRowLength = (componentsCount + 1) * this.width * bitDepth / 8;
            int destRowLength = componentsCount * this.width * bitDepth / 8;

            byte[] sourceRow = new byte[sourceRowLength];
            byte[] destRow = new byte[destRowLength];

            byte alphaValue = 255;
            while (source.Read(sourceRow, 0, sourceRow.Length) > 0)
            {
                for (int c = 0; c < this.width; c++)
                {
                    // Copies each pixel's color bytes and skips the alpha sample that follows
                    // them.
                    System.Array.Copy(sourceRow, c * (componentsCount + 1) * bitDepth / 8, destRow, c * componentsCount * bitDepth / 8, componentsCount * bitDepth / 8);
                }

                if (alpha != null)
                {
                    for (int c = 0; c < this.width; c++)
                    {
                        if (bitDepth == 8)
                        {
                            // With 8-bit samples the alpha byte follows the color bytes; for pixel
                            // 2 of RGBA that is 2 × 4 + 3 = 11.
                            alphaValue = sourceRow[c * (componentsCount + 1) + componentsCount];
                        }
                        if (bitDepth == 16)
                        {
                            // With 16-bit samples only the first of the two alpha bytes becomes
                            // the mask value, since the mask is 8-bit; for gray with alpha, pixel
                            // 1's alpha starts at 1 × 2 × 2 + 2 = 6.
                            byte low = sourceRow[c * (componentsCount + 1) * 16 / 8 + componentsCount * 16 / 8];
                            high = sourceRow[c * (componentsCount + 1) * 16 / 8 + componentsCount * 16 / 8 + 1];
                            alphaValue = low;
                        }
                        alpha.WriteByte(alphaValue);
                        // Any value other than 255 means the mask is needed.
                        if (alphaValue != 255)
                        {
                            hasAlpha = true;
                        }
                    }
                }
                result.Write(destRow, 0, destRow.Length);
            }

            // When every pixel is opaque the alpha stream is emptied, so DisposeMethod attaches no
            // soft mask.
            if (hasAlpha == false)
            {
                alpha.SetLength(0);
            }

            result.Position = 0;
            return result;
        }

        /// <summary>
        /// Copies up to length bytes from input to output through buffer; if the input ends early
        /// it stops without error, having copied fewer bytes.
        /// </summary>
        private static void CopyChunkData(Stream input, byte[] buffer, int length, Stream output)
        {
            while (length > 0)
            {
                int read = input.Read(buffer, 0, Math.Min(length, buffer.Length));
                if (read <= 0)
                {
                    break;
                }
                output.Write(buffer, 0, read);
                length -= read;
            }
        }

        /// <summary>
        /// Reads eight bytes and reports whether they match the fixed signature, leaving the stream
        /// just past them, where DisconnectFile's chunk loop begins. A short read leaves zeros in
        /// the array, and since no expected byte is zero, the check then returns false.
        /// </summary>
        internal static bool UncheckNode(Stream input)
        {
            byte[] header = new byte[8];
            int read = input.Read(header, 0, 8);

            if (header[0] == 0x89 && header[1] == 0x50 &&
                header[2] == 0x4E && header[3] == 0x47 &&
                header[4] == 0x0D && header[5] == 0x0A &&
                header[6] == 0x1A && header[7] == 0x0A)
            {
                return true;
            }
            return false;
        }
    }
}
