/*
 * Reads a PNG stream and turns it into a PDF image stream object. Decode validates the signature
 * and walks the chunks, keeping the header values, the palette, the transparency and the
 * concatenated image data. It then decodes the image data in place unless it can be carried over
 * as is. CreateImage must run after Decode: it builds the image dictionary, picks the color space,
 * turns the alpha channel into a soft mask and sets the image data as the stream content.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Png;

namespace MivaFen.Xamarin.iOS
{
    internal class ViewManager
    {
        private int width;
        private int height;
        private int bitsPerComponent;
        private int colorType;
        /// <summary>
        /// Raw palette chunk bytes, three per entry; stays null if the stream has none.
        /// </summary>
        private PdfBlockStream palette;
        /// <summary>
        /// Raw transparency chunk bytes, used as one alpha value per palette index for indexed
        /// images.
        /// </summary>
        private PdfBlockStream transparency;
        /// <summary>
        /// Concatenated image data chunks after the chunk loop; then replaced in place by the
        /// decoded rows, and for color types 4 and 6 later swapped for SplitAlpha's color-only
        /// output.
        /// </summary>
        private PdfBlockStream imageData;
        private bool interlaced;

        internal ViewManager()
        {
            imageData = new PdfBlockStream();
        }

        /// <summary>
        /// keepRgbCompressed leaves non-interlaced RGB data in its stored form, so CreateImage can
        /// describe it with predictor parameters; the same flag should reach both methods. The
        /// input must support Seek, because checksums and unknown chunks are skipped by seeking.
        /// </summary>
        internal void Decode(Stream input, bool keepRgbCompressed)
        {
            byte[] buffer = new byte[1024];
            if (!IsPngFile(input))
            {
                throw new PngDecodeException(SelectionResolver.NavigateProcess(27829));
            }

            // Predictor 15 is the PDF value for PNG row prediction with a filter byte per row;
            // Columns and BitsPerComponent are filled in from the header.
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            decodeParms[PdfNames.Predictor] = new PdfCosNumber(15);

            // This same colors object sits in decodeParms and is set from the color type when the
            // header is read.
            PdfCosNumber colors = new PdfCosNumber(3);
            decodeParms[PdfNames.Colors] = colors;

            GroupEditor reader = new GroupEditor(input);
            int count = buffer.Length;
            int bytesRead = 0;
            int interlace = 0;

            bool readChunks = true;

            while (readChunks)
            {
                int chunkLength = reader.EditAspect();
                int chunkType = reader.EditAspect();

                // A zero type or negative length is treated as a corrupt stream.
                if (chunkType == 0 || chunkLength < 0)
                {
                    throw new PngDecodeException(SelectionResolver.NavigateProcess(27912));
                }

                switch (chunkType)
                {
                    // Chunk types are compared as four ASCII characters packed big-endian into an
                    // int.
                    case (int)'I' << 24 | (int)'H' << 16 | (int)'D' << 8 | (int)'R':
                        this.width = reader.EditAspect();
                        decodeParms[PdfNames.Columns] = new PdfCosNumber(this.width);
                        this.height = reader.EditAspect();
                        if (this.width <= 0 || this.height <= 0)
                        {
                            throw new PngDecodeException(SelectionResolver.NavigateProcess(27912));
                        }

                        bitsPerComponent = reader.BuildPage();

                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
                        colorType = reader.BuildPage();

                        // Samples per pixel by color type: gray and indexed 1, RGB 3, gray with
                        // alpha 2, RGBA 4; any other value keeps the initial 3.
                        switch (colorType)
                        {
                            case 0:
                            case 3:
                                colors.Value = 1;
                                break;
                            case 2:
                                colors.Value = 3;
                                break;
                            case 4:
                                colors.Value = 2;
                                break;
                            case 6:
                                colors.Value = 4;
                                break;
                        }

                        // The remaining three header bytes are read so the stream lands on the
                        // checksum; only the interlace method is kept.
                        int compressionMethod = reader.BuildPage(); //// compression method
                        int filterMethod = reader.BuildPage(); //// filter method
                        interlace = reader.BuildPage(); //// interlace method
                        break;
                    case (int)'P' << 24 | (int)'L' << 16 | (int)'T' << 8 | (int)'E':
                        palette = new PdfBlockStream();
                        CopyChunkData(input, buffer, chunkLength, palette);
                        break;
                    // Ends the loop without seeking past this chunk's checksum; anything after it
                    // is left unread.
                    case (int)'I' << 24 | (int)'E' << 16 | (int)'N' << 8 | (int)'D':
                        readChunks = false;
                        continue;
                    // Image data may span several chunks, so each is appended to imageData; a
                    // short read throws instead of keeping a truncated chunk.
                    case (int)'I' << 24 | (int)'D' << 16 | (int)'A' << 8 | (int)'T':
                        PdfBlockStream chunkData = new PdfBlockStream();
                        while (chunkLength > 0)
                        {
                            count = Math.Min(chunkLength, buffer.Length);
                            bytesRead = input.Read(buffer, 0, count);
                            if (bytesRead != count)
                            {
                                throw new PngDecodeException(SelectionResolver.NavigateProcess(27989));
                            }

                            chunkData.Write(buffer, 0, count);
                            chunkLength -= count;
                        }

                        chunkData.WriteTo(imageData);
                        break;
                    case (int)'t' << 24 | (int)'R' << 16 | (int)'N' << 8 | (int)'S':
                        transparency = new PdfBlockStream();
                        CopyChunkData(input, buffer, chunkLength, transparency);
                        break;
                    default:
                        // Skips the data plus the four checksum bytes; continue bypasses the
                        // checksum seek below.
                        long skippedPosition = input.Seek(chunkLength + 4, SeekOrigin.Current);
                        continue;
                }

                // Every handled chunk except the end chunk is followed by a four-byte checksum,
                // skipped without checking it.
                long crcPosition = input.Seek(4, SeekOrigin.Current);
            }

            imageData.Position = 0;
            this.interlaced = interlace != 0;
            if (interlace == 0)
            {
                // Gray, indexed and alpha types are always decoded; RGB only when the caller
                // didn't ask to keep it compressed.
                if (colorType != 2 || keepRgbCompressed == false)
                {
                    // The result is written back into imageData, which is emptied first, so later
                    // code always reads imageData.
                    PdfBlockStream decoded = Filter.ReplaceFile(imageData);

                    imageData.SetLength(0, false);
                    Filter.UpdateOptions(decoded, decodeParms, imageData, true);
                }
            }
            else
            {
                // Interlaced data is always decoded, and CreateImage also checks interlaced, so
                // such data is never reused compressed.
                PdfBlockStream decoded = Filter.ReplaceFile(imageData);
                imageData.SetLength(0, false);
                // Whole bytes per pixel, rounded up: e.g. 8-bit RGBA gives (8 × 4 + 7) / 8 = 4,
                // 16-bit RGB 6, 1-bit gray 1.
                int bytesPerPixel = (bitsPerComponent * (int)colors.Value + 7) / 8;
                Filter.CloseMenuItem(decoded, this.width, this.height, bitsPerComponent, bytesPerPixel, imageData);
            }
        }

        /// <summary>
        /// Builds the PDF image from the fields Decode filled. Only color type 3 with transparency,
        /// 4 and 6 produce alpha; a transparency chunk on a gray or RGB image gets no mask.
        /// </summary>
        internal PdfCosStream CreateImage(bool keepRgbCompressed)
        {
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(this.width);
            image[PdfNames.Height] = new PdfCosNumber(height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
            imageData.Position = 0;
            PdfBlockStream alpha = null;

            switch (colorType)
            {
                case 0:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    PdfCosStream paletteStream = new PdfCosStream();
                    paletteStream.InternalStream = Filter.BatchBuildTreeNode(palette);
                    paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;

                    PdfCosArray indexed = new PdfCosArray();
                    indexed.Add(PdfNames.Indexed);
                    indexed.Add(PdfNames.DeviceRGB);
                    // The highest valid index is entries minus one: a 48-byte palette has 16
                    // entries, so 15.
                    indexed.Add(new PdfCosNumber((palette.Length / 3) - 1));
                    indexed.Add(paletteStream);
                    image[PdfNames.ColorSpace] = indexed;

                    // Builds one alpha byte per pixel by looking each palette index up in the
                    // transparency values; an index past their end counts as opaque 255.
                    if (transparency != null)
                    {
                        alpha = new PdfBlockStream();
                        byte[] alphaValues = transparency.ToArray();

                        int index;
                        if (bitsPerComponent == 8)
                        {
                            // At 8 bits each byte is one index, read for width × height pixels
                            // with no per-row bytes in between.
                            for (int pixel = 0; pixel < (this.width * height); pixel++)
                            {
                                index = imageData.ReadByte();
                                if (index >= 0 && index < alphaValues.Length)
                                {
                                    alpha.WriteByte(alphaValues[index]);
                                }
                                else
                                {
                                    alpha.WriteByte(255);
                                }
                            }
                        }
                        else if (bitsPerComponent == 4)
                        {
                            // At 4 bits each byte holds two pixels, high nibble first, and an odd
                            // width uses only the high nibble of one extra byte per row: e.g.
                            // width 5 reads 3 bytes and writes 5 values per row. Other bit depths
                            // leave alpha empty, so no mask is attached.
                            int pairCount = this.width / 2;
                            bool oddWidth = (this.width % 2 == 1);
                            for (int line = 0; line < height; line++)
                            {
                                for (int x = 0; x < pairCount; x++)
                                {
                                    int pixels = imageData.ReadByte();
                                    index = ((pixels >> 4) & 0xF);

                                    if (index >= 0 && index < alphaValues.Length)
                                    {
                                        alpha.WriteByte(alphaValues[index]);
                                    }
                                    else
                                    {
                                        alpha.WriteByte(255);
                                    }

                                    index = (pixels & 0xF);

                                    if (index >= 0 && index < alphaValues.Length)
                                    {
                                        alpha.WriteByte(alphaValues[index]);
                                    }
                                    else
                                    {
                                        alpha.WriteByte(255);
                                    }
                                }

                                if (oddWidth)
                                {
                                    index = ((imageData.ReadByte() >> 4) & 0xF);
                                    if (index >= 0 && index < alphaValues.Length)
                                    {
                                        alpha.WriteByte(alphaValues[index]);
                                    }
                                    else
                                    {
                                        alpha.WriteByte(255);
                                    }
                                }
                            }
                        }

                        // Rewinds both streams because the lookup consumed imageData, which is
                        // passed on below.
                        alpha.Position = 0;
                        imageData.Position = 0;
                    }

                    break;
                case 4:
                    alpha = new PdfBlockStream();
                    // imageData is swapped for the color-only stream, and alpha receives one byte
                    // per pixel.
                    imageData = SplitAlpha(imageData, alpha);
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6:
                    alpha = new PdfBlockStream();
                    imageData = SplitAlpha(imageData, alpha);
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }

            image[PdfNames.Filter] = PdfNames.FlateDecode;
            // Kept RGB data is the original image data with PNG row filters, so it goes out
            // unchanged, with FlateDecode and predictor parameters matching the header.
            if ((colorType == 2 && keepRgbCompressed && !this.interlaced))
            {
                PdfCosDictionary parms = new PdfCosDictionary();
                parms[PdfNames.Predictor] = new PdfCosNumber(15);
                parms[PdfNames.Colors] = new PdfCosNumber(3);
                parms[PdfNames.Columns] = new PdfCosNumber(this.width);
                parms[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
                image[PdfNames.DecodeParms] = parms;
                image.InternalStream = imageData;
            }
            else
            {
                // All other data goes through Filter.BatchBuildTreeNode, and the FlateDecode entry
                // set above describes its output.
                image.InternalStream = Filter.BatchBuildTreeNode(imageData);
            }

            if (alpha != null)
            {
                // An empty alpha stream means every pixel was opaque or the bit depth isn't
                // handled, so no soft mask is attached.
                if (alpha.Length > 0)
                {
                    PdfCosStream mask = new PdfCosStream();
                    mask[PdfNames.Width] = new PdfCosNumber(this.width);
                    mask[PdfNames.Height] = new PdfCosNumber(height);
                    mask[PdfNames.BitsPerComponent] = new PdfCosNumber(8); //// the alpha mask is always 8 bits per pixel
                    mask[PdfNames.Filter] = PdfNames.FlateDecode;
                    mask[PdfNames.Subtype] = PdfNames.Image;
                    mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    mask.InternalStream = Filter.BatchBuildTreeNode(alpha);
                    image[PdfNames.SMask] = mask;
                }
            }

            return image;
        }

        /// <summary>
        /// Copies the color samples of each row into the returned stream and writes one alpha byte
        /// per pixel to alpha. A 16-bit alpha sample keeps only its high byte, so the mask stays 8
        /// bits. If every alpha byte is 255, alpha is emptied and CreateImage adds no mask.
        /// </summary>
        private PdfBlockStream SplitAlpha(Stream input, Stream alpha)
        {
            PdfBlockStream colorData = new PdfBlockStream();
            bool hasTransparency = false;

            int colorChannels = (colorType == 4) ? 1 : 3; //// GrayAlpha or RGBAlpha
            // E.g. RGBA at 8 bits, width 4: source rows are 4 × 4 = 16 bytes, color rows 3 × 4 =
            // 12.
            int sourceLineLength = ((colorChannels + 1) * this.width * bitsPerComponent) / 8;

            int colorLineLength = (colorChannels * this.width * bitsPerComponent) / 8;

            byte[] sourceLine = new byte[sourceLineLength];

            byte[] colorLine = new byte[colorLineLength];

            byte alphaValue = 255;
            while (input.Read(sourceLine, 0, sourceLine.Length) > 0)
            {
                for (int i = 0; i < this.width; i++)
                {
                    // Pixel i starts at i × (channels + 1) × bits / 8 in the source and at i ×
                    // channels × bits / 8 in the color row; only the color bytes are copied.
                    Array.Copy(sourceLine, i * (colorChannels + 1) * bitsPerComponent / 8, colorLine, i * colorChannels * bitsPerComponent / 8, colorChannels * bitsPerComponent / 8);
                }

                if (alpha != null)
                {
                    for (int i = 0; i < this.width; i++)
                    {
                        if (bitsPerComponent == 8)
                        {
                            // At 8 bits the alpha byte directly follows the pixel's color samples.
                            alphaValue = sourceLine[(i * (colorChannels + 1)) + colorChannels];
                        }

                        if (bitsPerComponent == 16)
                        {
                            // The high byte of the 16-bit alpha sample, which comes first in the
                            // big-endian layout.
                            byte high = sourceLine[((i * (colorChannels + 1) * 16) + (colorChannels * 16)) / 8];
                            alphaValue = high;
                        }

                        alpha.WriteByte(alphaValue);
                        if (alphaValue != 255)
                        {
                            hasTransparency = true;
                        }
                    }
                }

                colorData.Write(colorLine, 0, colorLine.Length);
            }

            if (hasTransparency == false)
            {
                alpha.SetLength(0);
            }

            colorData.Position = 0;
            return colorData;
        }

        /// <summary>
        /// Copies up to length bytes and stops quietly at end of stream, leaving target shorter.
        /// </summary>
        private static void CopyChunkData(Stream input, byte[] buffer, int length, Stream target)
        {
            while (length > 0)
            {
                int bytesRead = input.Read(buffer, 0, Math.Min(length, buffer.Length));
                if (bytesRead <= 0)
                {
                    break;
                }

                target.Write(buffer, 0, bytesRead);
                length -= bytesRead;
            }
        }

        /// <summary>
        /// Consumes eight bytes from the stream and compares them with fixed values, leaving the
        /// stream at the first chunk for Decode.
        /// </summary>
        internal static bool IsPngFile(Stream input)
        {
            byte[] signature = new byte[8];
            int bytesRead = input.Read(signature, 0, 8);
            if (signature[0] == 137)
            {
                if (signature[1] == 80 && signature[2] == 78 && signature[3] == 71 && signature[4] == 13 && signature[5] == 10 && signature[6] == 26)
                {
                    return signature[7] == 10;
                }
            }

            return false;
        }
    }
}
