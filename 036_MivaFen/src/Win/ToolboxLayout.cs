/*
 * Decodes a PNG stream into its size, bit depth, colour type, palette, transparency and pixel
 * data, then turns these into a PDF image stream with an optional soft mask. Allocate must run
 * first. It checks the signature, walks the chunks and gathers the compressed image data, then
 * replaces that data with decoded pixels, except when truecolour data may stay compressed.
 * EnableEmulator reads the fields that Allocate set, builds the colour space, splits off or
 * derives per-pixel alpha, and compresses the results. RemoveAlphaChannel and UncheckConnection
 * are helpers for those two steps.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;
using System;
using System.IO;

namespace MivaFen.Win
{
    internal class ToolboxLayout
    {
        /// <summary>
        /// Header fields, set only when the header chunk is read; colorType picks both the colour
        /// space and the channel count.
        /// </summary>
        private int width;
        private int height;
        private int bitDepth;
        private int colorType;
        /// <summary>
        /// Raw bytes of the palette and transparency chunks; they stay null when the chunk is
        /// absent, which EnableEmulator checks for transparency.
        /// </summary>
        private PdfBlockStream palette;
        private PdfBlockStream transparency;
        /// <summary>
        /// Holds the concatenated compressed data after the chunk loop and, once Allocate finishes,
        /// the decoded pixel rows, unless truecolour data is kept compressed.
        /// </summary>
        private PdfBlockStream imageData;
        /// <summary>
        /// Recorded because interlaced data is always decoded, so EnableEmulator must not pass it
        /// on with predictor parameters.
        /// </summary>
        private bool interlaced;

        internal ToolboxLayout()
        {
            this.imageData = new PdfBlockStream();
        }

        internal void Allocate(Stream stream, bool keepCompressed)
        {
            byte[] buffer = new byte[1024];
            // Reading the signature consumes its eight bytes, so the chunk loop starts at the
            // first chunk's length.
            if (!ToolboxLayout.UncheckConnection(stream))
            {
                throw new PngDecodeException(DeploymentList.DeleteControl(26985));
            }
            // Parameters for undoing the PNG row filters; predictor 15 lets each row carry its own
            // filter type. The same colors object stays in the dictionary and is updated later
            // from the header, so the dictionary sees the final channel count.
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
            PdfCosNumber colors = new PdfCosNumber(3.0);
            decodeParms[PdfNames.Colors] = colors;
            PaneStream reader = new PaneStream(stream);
            int count = buffer.Length;
            int bytesRead = 0;
            int interlaceMethod = 0;
            bool readChunks = true;
            while (readChunks)
            {
                // Each chunk starts with its length and type, read as integers; the data and a
                // four-byte CRC follow.
                int chunkLength = reader.FormatGroup();
                int chunkType = reader.FormatGroup();
                // A zero type is treated as a damaged stream and stops decoding.
                if (chunkType == 0)
                {
                    throw new PngDecodeException(DeploymentList.DeleteControl(27068));
                }
                // This type ends the loop without reading its body or CRC.
                if (chunkType == 1229278788)
                {
                    readChunks = false;
                }
                else
                {
                    switch (chunkType)
                    {
                        // Image data may span several chunks. Each chunk is copied in blocks of at
                        // most 1024 bytes and appended to imageData, and a short read aborts
                        // because the compressed stream would be incomplete.
                        case 1229209940:
                            {
                                PdfBlockStream chunkData = new PdfBlockStream();
                                while (chunkLength > 0)
                                {
                                    count = Math.Min(chunkLength, buffer.Length);
                                    bytesRead = stream.Read(buffer, 0, count);
                                    if (bytesRead != count)
                                    {
                                        throw new PngDecodeException(DeploymentList.DeleteControl(27145));
                                    }
                                    chunkData.Write(buffer, 0, count);
                                    chunkLength -= count;
                                }
                                chunkData.WriteTo(this.imageData);
                                break;
                            }
                        // Header fields are read in order. The channel count follows the colour
                        // type: 0 and 3 give 1, 2 gives 3, 4 gives 2 and 6 gives 4. An unlisted
                        // type keeps the default of 3.
                        case 1229472850:
                            {
                                this.width = reader.FormatGroup();
                                decodeParms[PdfNames.Columns] = new PdfCosNumber((double)this.width);
                                this.height = reader.FormatGroup();
                                this.bitDepth = reader.SearchContext();
                                decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
                                this.colorType = reader.SearchContext();
                                switch (this.colorType)
                                {
                                    case 0:
                                    case 3:
                                        colors.Value = 1.0;
                                        break;
                                    case 2:
                                        colors.Value = 3.0;
                                        break;
                                    case 4:
                                        colors.Value = 2.0;
                                        break;
                                    case 6:
                                        colors.Value = 4.0;
                                        break;
                                }
                                int compressionMethod = reader.SearchContext();
                                int filterMethod = reader.SearchContext();
                                interlaceMethod = reader.SearchContext();
                                break;
                            }
                        // Palette and transparency bytes are kept raw; unlike image data, a read
                        // that returns nothing simply stops the copy.
                        case 1347179589:
                            this.palette = new PdfBlockStream();
                            while (chunkLength > 0)
                            {
                                count = Math.Min(chunkLength, buffer.Length);
                                bytesRead = stream.Read(buffer, 0, count);
                                if (bytesRead <= 0)
                                {
                                    break;
                                }
                                this.palette.Write(buffer, 0, bytesRead);
                                chunkLength -= bytesRead;
                            }
                            break;
                        case 1951551059:
                            this.transparency = new PdfBlockStream();
                            while (chunkLength > 0)
                            {
                                count = Math.Min(chunkLength, buffer.Length);
                                bytesRead = stream.Read(buffer, 0, count);
                                if (bytesRead <= 0)
                                {
                                    break;
                                }
                                this.transparency.Write(buffer, 0, bytesRead);
                                chunkLength -= bytesRead;
                            }
                            break;
                        // Other chunks are skipped together with their CRC; continue bypasses the
                        // shared CRC skip below, which would otherwise move four more bytes.
                        default:
                            stream.Seek((long)(chunkLength + 4), SeekOrigin.Current);
                            continue;
                    }
                    // Skips the CRC of a chunk whose body was consumed above.
                    stream.Seek(4L, SeekOrigin.Current);
                }
            }
            // Rewinds so the filters read the collected data from its start.
            this.imageData.Position = 0L;
            this.interlaced = interlaceMethod != 0;
            if (interlaceMethod == 0)
            {
                // Truecolour data that may stay compressed is left as raw chunk data, and
                // EnableEmulator passes it on with matching predictor parameters. Otherwise the
                // data goes through Filter.EnableEmulator and then Filter.UncheckConnection with
                // decodeParms, which write into the emptied imageData.
                if (this.colorType != 2 || !keepCompressed)
                {
                    PdfBlockStream decoded = Filter.EnableEmulator(this.imageData);
                    this.imageData.SetLength(0L, false);
                    Filter.UncheckConnection(decoded, decodeParms, this.imageData, true);
                }
            }
            else
            {
                PdfBlockStream decoded = Filter.EnableEmulator(this.imageData);
                this.imageData.SetLength(0L, false);
                // Bytes per pixel, rounded up: 8 bits with 3 channels gives (24 + 7) / 8 = 3, and
                // 1 bit with 1 channel gives 1.
                int columns = (this.bitDepth * (int)colors.Value + 7) / 8;
                PdfBlockStream deinterlaced = Filter.EnableWindow(decoded, this.width, this.height, this.bitDepth, columns, this.imageData);
            }
        }

        internal PdfCosStream EnableEmulator(bool keepCompressed)
        {
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber((double)this.width);
            image[PdfNames.Height] = new PdfCosNumber((double)this.height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
            // Rewinds because the palette case reads pixel indexes from imageData.
            this.imageData.Position = 0L;
            PdfBlockStream alpha = null;
            switch (this.colorType)
            {
                case 0:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    {
                        // Builds an indexed colour space over DeviceRGB. The highest index is the
                        // palette size in entries less one, so 48 palette bytes give 16 entries
                        // and a value of 15.
                        PdfCosStream lookup = new PdfCosStream();
                        lookup.InternalStream = Filter.CloseTextFile(this.palette);
                        lookup[PdfNames.Filter] = PdfNames.FlateDecode;
                        PdfCosArray colorSpace = new PdfCosArray();
                        colorSpace.Add(PdfNames.Indexed);
                        colorSpace.Add(PdfNames.DeviceRGB);
                        colorSpace.Add(new PdfCosNumber((double)(this.palette.Length / 3L - 1L)));
                        colorSpace.Add(lookup);
                        image[PdfNames.ColorSpace] = colorSpace;
                        // Transparency entries map palette indexes to alpha, and indexes past the
                        // end of the table are written as 255. Only 8-bit and 4-bit indexes
                        // produce alpha bytes, so other depths end with an empty alpha stream and
                        // no soft mask.
                        if (this.transparency != null)
                        {
                            alpha = new PdfBlockStream();
                            byte[] alphaTable = this.transparency.ToArray();
                            int depth = this.bitDepth;
                            if (depth != 4)
                            {
                                if (depth == 8)
                                {
                                    // One byte per pixel, width times height bytes in all.
                                    for (int i = 0; i < this.width * this.height; i++)
                                    {
                                        int index = this.imageData.ReadByte();
                                        if (index >= 0 && index < alphaTable.Length)
                                        {
                                            alpha.WriteByte(alphaTable[index]);
                                        }
                                        else
                                        {
                                            alpha.WriteByte(byte.MaxValue);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Two pixels per byte, high nibble first. An odd width leaves one
                                // pixel in an extra byte whose low nibble is ignored, so width 5
                                // reads 3 bytes per row and writes 5 alpha bytes.
                                int pairsPerRow = this.width / 2;
                                bool oddWidth = this.width % 2 == 1;
                                for (int j = 0; j < this.height; j++)
                                {
                                    for (int k = 0; k < pairsPerRow; k++)
                                    {
                                        int packed = this.imageData.ReadByte();
                                        int index = (packed >> 4 & 15);
                                        if (index >= 0 && index < alphaTable.Length)
                                        {
                                            alpha.WriteByte(alphaTable[index]);
                                        }
                                        else
                                        {
                                            alpha.WriteByte(byte.MaxValue);
                                        }
                                        index = (packed & 15);
                                        if (index >= 0 && index < alphaTable.Length)
                                        {
                                            alpha.WriteByte(alphaTable[index]);
                                        }
                                        else
                                        {
                                            alpha.WriteByte(byte.MaxValue);
                                        }
                                    }
                                    if (oddWidth)
                                    {
                                        int lastIndex = this.imageData.ReadByte() >> 4 & 15;
                                        if (lastIndex >= 0 && lastIndex < alphaTable.Length)
                                        {
                                            alpha.WriteByte(alphaTable[lastIndex]);
                                        }
                                        else
                                        {
                                            alpha.WriteByte(byte.MaxValue);
                                        }
                                    }
                                }
                            }
                            // Both streams are rewound because they are read again when compressed
                            // below.
                            alpha.Position = 0L;
                            this.imageData.Position = 0L;
                        }
                        break;
                    }
                // Gray or RGB with alpha: the alpha samples are split into their own stream, and
                // imageData is replaced with colour-only rows.
                case 4:
                    alpha = new PdfBlockStream();
                    this.imageData = this.RemoveAlphaChannel(this.imageData, alpha);
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6:
                    alpha = new PdfBlockStream();
                    this.imageData = this.RemoveAlphaChannel(this.imageData, alpha);
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }
            // Every image stream is Flate-compressed, either by keeping the raw chunk data or by
            // compressing the decoded pixels.
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            // Raw truecolour data still carries its PNG row filters, so it is declared with the
            // same predictor parameters that Allocate would have used to remove them.
            if (this.colorType == 2 & keepCompressed & !this.interlaced)
            {
                PdfCosDictionary decodeParms = new PdfCosDictionary();
                decodeParms[PdfNames.Predictor] = new PdfCosNumber(15.0);
                decodeParms[PdfNames.Colors] = new PdfCosNumber(3.0);
                decodeParms[PdfNames.Columns] = new PdfCosNumber((double)this.width);
                decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
                image[PdfNames.DecodeParms] = decodeParms;
                image.InternalStream = this.imageData;
            }
            else
            {
                image.InternalStream = Filter.CloseTextFile(this.imageData);
            }
            // A soft mask is attached only when some alpha was collected; RemoveAlphaChannel
            // empties the stream when every pixel is opaque.
            if (alpha != null && alpha.Length > 0L)
            {
                PdfCosStream softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber((double)this.width);
                softMask[PdfNames.Height] = new PdfCosNumber((double)this.height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = Filter.CloseTextFile(alpha);
                image[PdfNames.SMask] = softMask;
            }
            return image;
        }

        private PdfBlockStream RemoveAlphaChannel(Stream source, Stream alpha)
        {
            PdfBlockStream colorData = new PdfBlockStream();
            bool hasTransparency = false;
            // Row lengths in bytes: for colour type 6, width 10 and 8 bits, a source row is 4 × 10
            // × 8 / 8 = 40 bytes and a colour row is 30 bytes.
            int colorComponents = (this.colorType == 4) ? 1 : 3;
            int sourceRowLength = (colorComponents + 1) * this.width * this.bitDepth / 8;
            int colorRowLength = colorComponents * this.width * this.bitDepth / 8;
            byte[] sourceRow = new byte[sourceRowLength];
            byte[] colorRow = new byte[colorRowLength];
            byte alphaValue = 255;
            // Processes one source row per read until the stream reports no more data.
            while (source.Read(sourceRow, 0, sourceRow.Length) > 0)
            {
                // Copies each pixel's colour samples and drops the alpha sample that follows them.
                for (int i = 0; i < this.width; i++)
                {
                    Array.Copy(sourceRow, i * (colorComponents + 1) * this.bitDepth / 8, colorRow, i * colorComponents * this.bitDepth / 8, colorComponents * this.bitDepth / 8);
                }
                if (alpha != null)
                {
                    for (int j = 0; j < this.width; j++)
                    {
                        if (this.bitDepth == 8)
                        {
                            // At 8 bits the alpha byte directly follows the colour bytes.
                            alphaValue = sourceRow[j * (colorComponents + 1) + colorComponents];
                        }
                        if (this.bitDepth == 16)
                        {
                            // At 16 bits only the first, high-order byte of the alpha sample is
                            // kept, so the mask is always 8 bits deep.
                            int highByte = (int)sourceRow[j * (colorComponents + 1) * 16 / 8 + colorComponents * 16 / 8];
                            alphaValue = (byte)highByte;
                        }
                        alpha.WriteByte(alphaValue);
                        // Any alpha below 255 marks the image as having transparency.
                        if (alphaValue != 255)
                        {
                            hasTransparency = true;
                        }
                    }
                }
                colorData.Write(colorRow, 0, colorRow.Length);
            }
            // An all-opaque image leaves an empty alpha stream, which tells EnableEmulator to
            // leave out the soft mask.
            if (!hasTransparency)
            {
                alpha.SetLength(0L);
            }
            colorData.Position = 0L;
            return colorData;
        }

        internal static bool UncheckConnection(Stream stream)
        {
            // Compares the first eight bytes with the PNG signature; those bytes stay consumed
            // whether or not they match.
            byte[] signature = new byte[8];
            int bytesRead = stream.Read(signature, 0, 8);
            return signature[0] == 137 && signature[1] == 80 && signature[2] == 78 && signature[3] == 71 && signature[4] == 13 && signature[5] == 10 && signature[6] == 26 && signature[7] == 10;
        }
    }
}
