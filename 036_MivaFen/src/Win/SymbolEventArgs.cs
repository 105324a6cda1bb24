/*
 * Decodes an uncompressed BMP stream into PDF-ready pixel data. GenerateToolbar reads and checks
 * the headers, loads the palette for 1, 4 and 8 bit images, and copies each row top-down into
 * rgbstream without row padding. Along the way, 16, 24 and 32 bit pixels are converted to RGB, and
 * 32-bit alpha goes into a separate mask stream. FindTemplate then builds the PDF image object
 * from those streams, so it must be called after GenerateToolbar.
 */
using System;
using MivaFen.Imaging.Bmp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    internal class SymbolEventArgs
    {
        internal SymbolEventArgs()
        {
            this.rgbstream = new PdfBlockStream();
        }

        private int height;
        private int width;
        private int bitDepth;
        /// <summary>
        /// RGB triples in palette-index order; filled only for 1, 4 and 8 bit depths.
        /// </summary>
        private byte[] palette;
        private PdfBlockStream rgbstream;
        /// <summary>
        /// Alpha bytes, one per pixel; created only by the 32-bit path, and FindTemplate adds a
        /// soft mask only when it exists.
        /// </summary>
        private PdfBlockStream mask;

        internal void GenerateToolbar(System.IO.Stream stream)
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

            // The first little-endian 16-bit value must be the BMP file signature.
            short h = reader.ReadInt16();
            if (h != 0x4D42)
            {
                throw new BmpDecodeException(ActivatorEditor.ConnectActivity(28202));
            }

            // Skips the rest of the 14-byte file header before the pixel data offset.
            byte[] header1 = reader.ReadBytes(8);

            int pixelDataOffset = reader.ReadInt32();

            int header2Length = reader.ReadInt32();

            this.width = reader.ReadInt32();
            this.height = reader.ReadInt32();

            // A negative height marks rows stored top-down; the height is made positive and the
            // order is recorded.
            bool topDown = this.height < 0;
            if (topDown)
            {
                this.height = -this.height;
            }


            ushort planeCount = reader.ReadUInt16();

            this.bitDepth = reader.ReadInt16();
            // Skips the rest of a 40-byte info header. The palette is located from header2Length,
            // so longer headers still work.
            byte[] header2end = reader.ReadBytes(24);

            // Row size rounded up to whole 32-bit words: width 10 at 24 bits gives (240 + 31) / 32
            // = 8 words, so 32 bytes. Computed as long so that large widths cannot overflow before
            // the checks.
            long rowStride = (((long)this.width * Math.Max(this.bitDepth, 1) + 31) / 32) * 4;
            // Rejects negative sizes and any row data that would run past the end of the stream
            // before allocating or seeking.
            if (this.width < 0 || this.height < 0 || pixelDataOffset < 0 || rowStride > int.MaxValue ||
                this.height > stream.Length || rowStride * this.height > stream.Length - pixelDataOffset)
            {
                throw new BmpDecodeException(ActivatorEditor.ConnectActivity(28202));
            }

            // Maps each output row to the row index stored in the file. A bottom-up image of
            // height 3 gives [2, 1, 0], so the output is always top-down.
            int[] mapStartsAt = new int[this.height];
            if (topDown)
            {
                for (int i = 0; i < this.height; i++)
                    mapStartsAt[i] = i;
            }
            else
            {
                for (int i = 0; i < this.height; i++)
                    mapStartsAt[i] = this.height - i - 1;
            }

            // Each palette entry takes four bytes in blue, green, red, unused order; only three
            // are kept, reordered to red, green, blue. The entry count is always 2^bitDepth, for
            // example 16 entries at 4 bits.
            if (this.bitDepth == 1 || this.bitDepth == 4 || this.bitDepth == 8)
            {
                int paletteSize = (int)Math.Pow(2, this.bitDepth);
                this.palette = new byte[paletteSize * 3];
                // The palette starts right after the 14-byte file header and the info header.
                stream.Seek(14 + (long)header2Length, System.IO.SeekOrigin.Begin);
                for (int i = 0; i < paletteSize; i++)
                {
                    this.palette[i * 3 + 2] = reader.ReadByte();
                    this.palette[i * 3 + 1] = reader.ReadByte();
                    this.palette[i * 3 + 0] = reader.ReadByte();                   
                    byte useless = reader.ReadByte();
                }
            }

            stream.Seek(pixelDataOffset, System.IO.SeekOrigin.Begin);

            int sx = bitDepth;
            switch (sx)
            {
                case 1:
                    {
                        // Eight pixels per byte, padded to a multiple of four: width 20 needs 3
                        // bytes and reads 4. Only the 3 unpadded bytes go to rgbstream.
                        int rowbytes = (this.width + 7) / 8;
                        int widthPadding = rowbytes;
                        if (rowbytes % 4 != 0)
                            rowbytes += 4 - rowbytes % 4;

                        byte[] rgbPixelRow = new byte[rowbytes];
                        foreach (int imageRow in mapStartsAt)
                        {
                            long end = stream.Seek(pixelDataOffset + (long)imageRow * rowbytes, System.IO.SeekOrigin.Begin);
                            int bytes = stream.Read(rgbPixelRow, 0, rowbytes);                            
                            this.rgbstream.Write(rgbPixelRow, 0, widthPadding);
                        }
                    }
                    break;

                case 4:
                    {
                        // Two pixels per byte: width 5 needs 3 bytes, padded to 4 on disk.
                        int rowbytes = (this.width + 1) / 2;
                        if (rowbytes % 4 != 0)
                            rowbytes += 4 - rowbytes % 4;


                        byte[] rgbPixelRow = new byte[rowbytes];

                        int widthPadding = (this.width + 1) / 2;
                        foreach (int imageRow in mapStartsAt)
                        {
                            stream.Seek(pixelDataOffset + (long)imageRow * rowbytes, System.IO.SeekOrigin.Begin);
                            stream.Read(rgbPixelRow, 0, rowbytes);
                            this.rgbstream.Write(rgbPixelRow, 0, widthPadding);
                        }
                    }
                    break;

                case 8:
                    {
                        // One index byte per pixel; the padding is read but only width bytes are
                        // written out.
                        int rowbytes = this.width;
                        if (rowbytes % 4 != 0)
                            rowbytes += 4 - rowbytes % 4;

                        byte[] rgbPixelRow = new byte[rowbytes];

                        foreach (int imageRow in mapStartsAt)
                        {
                            stream.Seek(pixelDataOffset + (long)imageRow * rowbytes, System.IO.SeekOrigin.Begin);
                            stream.Read(rgbPixelRow, 0, rowbytes);
                            this.rgbstream.Write(rgbPixelRow, 0, this.width);
                        }
                    }
                    break;

                case 24:
                    {
                        // Stored pixels are blue, green, red; each one is swapped to red, green,
                        // blue.
                        int rowbytes = 3 * this.width;
                        if (rowbytes % 4 != 0)
                            rowbytes += 4 - rowbytes % 4;
                        byte[] rgbPixelRow = new byte[rowbytes];
                        byte[] rgbFixedPixelRow = new byte[3 * this.width];
                        foreach (int imageRow in mapStartsAt)
                        {
                            stream.Seek(pixelDataOffset + (long)imageRow * rowbytes, System.IO.SeekOrigin.Begin);

                            int bytes = stream.Read(rgbPixelRow, 0, rowbytes);
                            for (int i = 0; i < this.width; i++)
                            {
                                int source = i * 3;
                                int destination = i * 3;
                                rgbFixedPixelRow[destination + 0] = rgbPixelRow[source + 2];
                                rgbFixedPixelRow[destination + 1] = rgbPixelRow[source + 1];
                                rgbFixedPixelRow[destination + 2] = rgbPixelRow[source + 0];
                            }

                            this.rgbstream.Write(rgbFixedPixelRow, 0, rgbFixedPixelRow.Length);
                        }
                    }
                    break;

                case 16:
                    {
                        // Each pixel is a little-endian 16-bit value with five bits per channel
                        // and the top bit ignored.
                        int rowbytes = 2 * this.width;
                        if (rowbytes % 4 != 0)
                            rowbytes += 4 - rowbytes % 4;
                        byte[] rgbPixelRow = new byte[rowbytes];
                        byte[] rgbFixedPixelRow = new byte[3 * this.width];
                        foreach (int imageRow in mapStartsAt)
                        {
                            long end = stream.Seek(pixelDataOffset + (long)imageRow * rowbytes, System.IO.SeekOrigin.Begin);
                            int bytes = stream.Read(rgbPixelRow, 0, rowbytes);
                            for (int i = 0; i < this.width; i++)
                            {
                                int source = i * 2;
                                int destination = i * 3;

                                int paired = rgbPixelRow[source] + 256 * rgbPixelRow[source + 1];
                                // Each 5-bit channel is scaled to 0–255 and truncated: 31 gives
                                // 255, 16 gives 131.
                                rgbFixedPixelRow[destination + 0] = (byte)(((paired & 0x7c00) >> 10) / 31f * 0xff);
                                rgbFixedPixelRow[destination + 1] = (byte)(((paired & 0x03e0) >> 5) / 31f * 0xff);
                                rgbFixedPixelRow[destination + 2] = (byte)((paired & 0x001f) / 31f * 0xff);
                            }

                            this.rgbstream.Write(rgbFixedPixelRow, 0, rgbFixedPixelRow.Length);
                        }
                    }
                    break;

                case 32:
                    {
                        this.mask = new PdfBlockStream();
                        // Four bytes per pixel is always a multiple of four, so no padding step is
                        // needed.
                        int rowbytes = 4 * this.width;
                        byte[] rgbPixelRow = new byte[rowbytes];
                        byte[] rgbFixedPixelRow = new byte[3 * this.width];
                        byte[] alpha = new byte[this.width];
                        foreach (int imageRow in mapStartsAt)
                        {
                            long end = stream.Seek(pixelDataOffset + (long)imageRow * rowbytes, System.IO.SeekOrigin.Begin);
                            int bytes = stream.Read(rgbPixelRow, 0, rowbytes);
                            for (int i = 0; i < this.width; i++)
                            {
                                int source = i * 4;
                                int destination = i * 3;
                                int maskdest = i;
                                // Blue, green and red are swapped to red, green, blue, and the
                                // fourth byte goes into the alpha row.
                                rgbFixedPixelRow[destination + 0] = rgbPixelRow[source + 2];
                                rgbFixedPixelRow[destination + 1] = rgbPixelRow[source + 1];
                                rgbFixedPixelRow[destination + 2] = rgbPixelRow[source + 0];
                                alpha[maskdest] = rgbPixelRow[source + 3];
                            }

                            this.rgbstream.Write(rgbFixedPixelRow, 0, rgbFixedPixelRow.Length);
                            this.mask.Write(alpha, 0, alpha.Length);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Depths above 8 were expanded to 8-bit RGB, so BitsPerComponent is capped at 8; 1, 4 and
        /// 8 bit indices keep their own size. Depths outside the handled cases get no color space
        /// entry. The pixel data and any mask are stored under a FlateDecode filter.
        /// </summary>
        internal PdfCosStream FindTemplate()
        {
            MivaFen.Core.Cos.PdfCosStream cosImage = new MivaFen.Core.Cos.PdfCosStream();
            cosImage[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
            cosImage[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(this.width);
            cosImage[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(this.height);

            cosImage[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(this.bitDepth > 8 ? 8 : this.bitDepth);

            // Rewound because GenerateToolbar left the position at the end of the data.
            rgbstream.Position = 0;
            switch (this.bitDepth)
            {
                case 32:
                case 24:
                case 16:
                    cosImage[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceRGB;
                    break;

                case 8:
                case 4:
                    MivaFen.Graphics.PdfIndexedColorSpace pdfIndexedColorSpace = new MivaFen.Graphics.PdfIndexedColorSpace();
                    pdfIndexedColorSpace.BaseColorSpace = MivaFen.Graphics.PdfRgbColorSpace.Instance;
                    // 2^bitDepth entries, for example 256 at 8 bits, matching the palette size
                    // read earlier.
                    pdfIndexedColorSpace.ColorCount = 1 << this.bitDepth;
                    pdfIndexedColorSpace.ColorTable = this.palette;
                    cosImage[MivaFen.Core.PdfNames.ColorSpace] = pdfIndexedColorSpace.CosObject;
                    break;

                case 1:
                    // For 1-bit images, the Indexed array is built directly, with highest index 1
                    // and the six palette bytes as a string.
                    MivaFen.Core.Cos.PdfCosArray cosArray = new MivaFen.Core.Cos.PdfCosArray();
                    cosArray.Add(MivaFen.Core.PdfNames.Indexed);
                    cosArray.Add(MivaFen.Core.PdfNames.DeviceRGB);
                    cosArray.Add(new MivaFen.Core.Cos.PdfCosNumber(1));
                    cosArray.Add(new MivaFen.Core.Cos.PdfCosBinaryString(this.palette));
                    cosImage[MivaFen.Core.PdfNames.ColorSpace] = cosArray;

                    break;
            }

            cosImage[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
            cosImage.InternalStream = MivaFen.Core.Filters.Filter.FindComponent(this.rgbstream);

            // The alpha plane becomes an 8-bit DeviceGray soft mask of the same size as the image.
            if (this.mask != null)
            {
                MivaFen.Core.Cos.PdfCosStream smaskCosStream = new MivaFen.Core.Cos.PdfCosStream();

                smaskCosStream[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(this.width);
                smaskCosStream[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(this.height);
                smaskCosStream[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);

                smaskCosStream[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
                smaskCosStream[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
                smaskCosStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
                smaskCosStream.InternalStream = MivaFen.Core.Filters.Filter.FindComponent(this.mask);
                cosImage[MivaFen.Core.PdfNames.SMask] = smaskCosStream;
            }

            return cosImage;
        }

        /// <summary>
        /// Reads eight bytes and compares them to a fixed signature. The count returned by Read is
        /// ignored, so a shorter stream leaves zeros and the check fails.
        /// </summary>
        internal static bool SelectDisk(System.IO.Stream stream)
        {


            byte[] signature = new byte[8];
            stream.Read(signature, 0, 8);

            if ((signature[0] == 137) && (signature[1] == 80))
            {
                if (signature[2] == 78 && signature[3] == 71 && signature[4] == 13 && signature[5] == 10 && signature[6] == 26 && signature[7] == 10)
                    return true;
            }

            return false;
        }
    }
}
