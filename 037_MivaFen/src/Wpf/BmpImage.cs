/*
 * Decodes BMP pixel data into top-to-bottom rows and wraps them as a PDF image stream. Load parses
 * the header, checks that the pixel area fits in the stream, reads a palette for 1, 4 and 8 bit
 * depths, and appends each row to imageData with the row padding removed. 16, 24 and 32 bit pixels
 * become three RGB bytes, while 1, 4 and 8 bit rows keep their packed palette indexes; for 32 bit
 * input the fourth byte of each pixel goes to a separate mask stream. CreateImageStream must run
 * after Load, because it reads the size, depth, palette and streams that Load fills. IsPng is an
 * independent signature check.
 */
using System;
using System.Linq;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class BmpImage
    {
        /// <summary>
        /// w is the width in pixels, h the row count (made positive by Load), bpp the bits per
        /// pixel from the header.
        /// </summary>
        int w, h, bpp;
        /// <summary>
        /// Receives decoded rows, top row first; it is created in the constructor, so Load can
        /// append to it directly.
        /// </summary>
        PdfBlockStream imageData;
        /// <summary>
        /// Holds one alpha byte per pixel and is created only for 32 bit images, so it stays null
        /// otherwise and CreateImageStream then adds no soft mask.
        /// </summary>
        PdfBlockStream maskImageData;
        /// <summary>
        /// Palette as RGB triples, three bytes per entry; set only for depths 1, 4 and 8.
        /// </summary>
        byte[] palette;
        internal BmpImage()
        {
            imageData = new PdfBlockStream();
        }

        internal void Load(Stream inStream)
        {
            // *** Load BMP ***
            BinaryReader br = new BinaryReader(inStream);
            // The two-byte file signature is read little-endian; anything else is rejected before
            // any other header field is used.
            if (br.ReadInt16() != 0x4d42)
                throw new Imaging.Bmp.BmpDecodeException(CommandFactory.RegisterTemplate(0x0000_6cee));
            // Skips the file size and reserved fields, so the next read lands on the pixel data
            // offset.
            byte[] bmpHeaderData = br.ReadBytes(8);

            // Readout data_start, infohead_size, width, height, nplanes, depth:
            int data_start = br.ReadInt32();
            int infohead_size = br.ReadInt32();
            this.w = br.ReadInt32();
            this.h = br.ReadInt32();
            // number of planes:
            br.ReadInt16();
            // bpp decides both whether a palette is read and which row decoder runs below.
            this.bpp = br.ReadInt16();
            // The pixel rows described by the header have to lie within the stream
            if (this.w <= 0 || this.h == 0 || this.h == int.MinValue || data_start < 0)
                throw new Imaging.Bmp.BmpDecodeException(CommandFactory.RegisterTemplate(0x0000_6cee));
            // Bytes per stored row are the bits per row rounded up to a 32-bit boundary: w=10 at
            // 24 bpp gives (240+31)/32*4 = 32. Long arithmetic keeps large widths from
            // overflowing, and a non-positive depth falls back to 1 byte.
            long rowStride = this.bpp > 0 ? (((long)this.w * this.bpp + 31) / 32) * 4 : 1;
            // The whole padded pixel area, |h| rows of rowStride bytes from data_start, must end
            // inside the stream: 5 such 32-byte rows starting at 54 need 214 bytes.
            if (data_start + rowStride * Math.Abs((long)this.h) > inStream.Length)
                throw new Imaging.Bmp.BmpDecodeException(CommandFactory.RegisterTemplate(0x0000_6cee));
            // See if the image is Top-down or Bottom-Up
            int[] step = new int[Math.Abs(this.h)]; // step size for arranging image from top to bottom
            // A negative height marks top-down storage, and rejecting int.MinValue above is what
            // keeps -h positive; h=-3 gives step 0,1,2. Otherwise rows are stored bottom-up, so
            // h=3 gives step 2,1,0 and the last stored row is written first.
            if (this.h < 0)
            {
                this.h = -this.h;
                for (int i = 0; i < this.h; i++)
                    step[i] = i;
            }
            else
                for (int i = 0; i < this.h; i++)
                    step[i] = this.h - 1 - i;
            // skip rest of the header
            br.ReadBytes(24);

            // Load palette
            if ((this.bpp == 1) || (this.bpp == 4) || (this.bpp == 8))
            {
                // The palette always gets 2^bpp entries (2, 16 or 256), whatever count the header
                // may declare.
                int num = (int)Math.Pow(2, this.bpp);
                this.palette = new byte[3 * num];
                // The palette follows the 14-byte file header and the info header.
                inStream.Seek(14 + (long)infohead_size, SeekOrigin.Begin);
                // Each file entry is four bytes ordered blue, green, red, spare; the loop stores
                // them as red, green, blue and drops the fourth byte.
                for (int i = 0; i < num; i++)
                {
                    this.palette[i * 3 + 2] = br.ReadByte();
                    this.palette[i * 3 + 1] = br.ReadByte();
                    this.palette[i * 3 + 0] = br.ReadByte();
                    byte c = br.ReadByte();
                }
            }

            // *** Read Image ***
            inStream.Seek(data_start, SeekOrigin.Begin);
            // Each case seeks to every stored row itself, using the padded row size np in step
            // order, so rows come out top first whatever the storage direction. A depth not listed
            // writes nothing and leaves imageData empty.
            switch (this.bpp)
            {
                case 24:
                    // np is the stored row size padded to a multiple of four: w=10 gives 30,
                    // raised to 32. Only the first 3*w bytes are converted.
                    int np = 3 * this.w;
                    if (np % 4 != 0)
                        np += 4 - np % 4;
                    byte[] data_temp = new byte[np];
                    byte[] data_data = new byte[3 * this.w];
                    foreach (int st in step)
                    {
                        // The cast to long before multiplying keeps a large row index times np
                        // from overflowing int.
                        inStream.Seek(data_start + (long)st * np, SeekOrigin.Begin);
                        inStream.Read(data_temp, 0, np);
                        // BMP data is stored in the order BGR - need to change to RGB:
                        for (int i = 0; i < this.w; i++)
                        {
                            int iBmp = 3 * i, iRgb = 3 * i;
                            data_data[iRgb + 0] = data_temp[iBmp + 2];
                            data_data[iRgb + 1] = data_temp[iBmp + 1];
                            data_data[iRgb + 2] = data_temp[iBmp + 0];

                        }
                        this.imageData.Write(data_data, 0, data_data.Length);
                    }
                    break;
                case 16:
                    // Two bytes per pixel, padded to four: w=3 gives 6, raised to 8.
                    np = 2 * this.w;
                    if (np % 4 != 0)
                        np += 4 - np % 4;
                    data_temp = new byte[np];
                    data_data = new byte[3 * this.w];
                    foreach (int st in step)
                    {
                        long l = inStream.Seek(data_start + (long)st * np, SeekOrigin.Begin);
                        int r = inStream.Read(data_temp, 0, np);
                        for (int i = 0; i < this.w; i++)
                        {
                            int iBmp = 2 * i, iRgb = 3 * i;
                            // Each pixel is a little-endian 16-bit word. Bits 10-14 give red, 5-9
                            // green and 0-4 blue, each scaled from 0..31 to 0..255: 31 becomes
                            // 255, and 16 gives 131.6, truncated to 131. The top bit is ignored.
                            int hexValue = data_temp[iBmp] + data_temp[iBmp + 1] * 256;
                            data_data[iRgb + 0] = (byte)((((hexValue & 0x7c00) >> 10) / 31.0) * 0xFF);
                            data_data[iRgb + 1] = (byte)((((hexValue & 0x3E0) >> 5) / 31.0) * 0xFF);
                            data_data[iRgb + 2] = (byte)(((hexValue & 0x1F) / 31.0) * 0xFF);
                        }
                        this.imageData.Write(data_data, 0, data_data.Length);
                    }
                    break;
                case 32:
                    // The mask stream is created only here, so CreateImageStream attaches a soft
                    // mask for 32 bit input alone.
                    maskImageData = new PdfBlockStream();
                    // Four bytes per pixel is always a multiple of four, so no padding step is
                    // needed.
                    np = 4 * this.w;
                    data_temp = new byte[np];
                    data_data = new byte[3 * this.w];
                    byte[] maskdata_data = new byte[this.w];
                    foreach (int st in step)
                    {
                        long l = inStream.Seek(data_start + (long)st * np, SeekOrigin.Begin);
                        int r = inStream.Read(data_temp, 0, np);
                        // BMP data is stored in the order BGR - need to change to RGB:
                        for (int i = 0; i < this.w; i++)
                        {
                            int iBmp = 4 * i, iRgb = 3 * i;
                            data_data[iRgb + 0] = data_temp[iBmp + 2];
                            data_data[iRgb + 1] = data_temp[iBmp + 1];
                            data_data[iRgb + 2] = data_temp[iBmp + 0];
                            // The fourth byte becomes a one-byte-per-pixel mask row that stays
                            // aligned with the RGB row.
                            maskdata_data[i] = data_temp[iBmp + 3];

                        }
                        this.imageData.Write(data_data, 0, data_data.Length);
                        this.maskImageData.Write(maskdata_data, 0, maskdata_data.Length);
                    }
                    break;
                case 8:
                    np = this.w;
                    if (np % 4 != 0)
                        np += 4 - (np % 4);
                    data_temp = new byte[np];
                    foreach (int st in step)
                    {
                        long l = inStream.Seek(data_start + (long)st * np, SeekOrigin.Begin);
                        int r = inStream.Read(data_temp, 0, np);
                        // Rows are copied as raw palette indexes; only w bytes are written, so the
                        // padding never reaches the output.
                        this.imageData.Write(data_temp, 0, this.w);
                    }
                    break;
                case 4:
                    // Two pixels share a byte, so w=5 needs (5+1)/2 = 3 bytes, stored padded to 4;
                    // thisNum keeps the unpadded 3 for writing.
                    np = (this.w + 1) / 2;
                    if (np % 4 != 0)
                        np += 4 - (np % 4);
                    data_temp = new byte[np];
                    // we need to know how many bytes we are going to write:
                    int thisNum = (this.w + 1) / 2;
                    foreach (int st in step)
                    {
                        long l = inStream.Seek(data_start + (long)st * np, SeekOrigin.Begin);
                        int r = inStream.Read(data_temp, 0, np);
                        this.imageData.Write(data_temp, 0, thisNum);
                    }
                    break;
                case 1:
                    // Eight pixels per byte: w=10 needs (10+7)/8 = 2 bytes, stored padded to 4.
                    // actualNp keeps 2, so the padding bytes are dropped but any unused bits in
                    // the last byte stay.
                    np = (this.w + 7) / 8;
                    // pitch width, 8 bits/byte
                    int actualNp = np;
                    if (np % 4 != 0)
                        np += 4 - (np % 4);
                    data_temp = new byte[np];
                    foreach (int st in step)
                    {
                        long l = inStream.Seek(data_start + (long)st * np, SeekOrigin.Begin);
                        int r = inStream.Read(data_temp, 0, np);
                        this.imageData.Write(data_temp, 0, actualNp);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the PDF image dictionary from the state Load left behind. BitsPerComponent is bpp
        /// for the indexed depths and 8 for the RGB depths, since those rows were expanded to one
        /// byte per channel.
        /// </summary>
        internal PdfCosStream CreateImageStream()
        {
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(this.w);
            image[PdfNames.Height] = new PdfCosNumber(this.h);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(bpp <= 8 ? bpp : 8);
            // Rewinds the pixel stream, so the whole buffer is packaged and not just what follows
            // the last write.
            this.imageData.Position = 0;
            switch (this.bpp)
            {
                case 16:
                case 24:
                case 32:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                case 4:
                case 8:
                    // For depths 4 and 8, the palette read by Load backs an indexed RGB space with
                    // 16 or 256 entries.
                    PdfIndexedColorSpace indexedImageColorSpace = new PdfIndexedColorSpace();
                    indexedImageColorSpace.BaseColorSpace = new PdfRgbColorSpace();
                    indexedImageColorSpace.ColorCount = 1 << bpp;
                    indexedImageColorSpace.ColorTable = this.palette;
                    image[PdfNames.ColorSpace] = indexedImageColorSpace.CosObject;
                    break;
                case 1:
                    // For one-bit images, the indexed space is written as a literal array whose
                    // highest index is 1, which gives two palette colors.
                    PdfCosArray indexedArray = new PdfCosArray();
                    indexedArray.Add(PdfNames.Indexed);
                    indexedArray.Add(PdfNames.DeviceRGB);
                    indexedArray.Add(new PdfCosNumber(1));
                    indexedArray.Add(new PdfCosBinaryString(palette));
                    image[PdfNames.ColorSpace] = indexedArray;
                    break;

                default:
                    break;
            }
            // The pixel data goes through Filter.AddPackage, and the dictionary declares
            // FlateDecode for the result.
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image.InternalStream = MivaFen.Core.Filters.Filter.AddPackage(this.imageData);
            // Only 32 bit images have a mask. It becomes an 8-bit DeviceGray image of the same
            // size, referenced as SMask, so the alpha bytes act as per-pixel opacity.
            if (maskImageData != null)
            {
                PdfCosStream imageMask = new PdfCosStream();
                imageMask[PdfNames.Width] = new PdfCosNumber(this.w);
                imageMask[PdfNames.Height] = new PdfCosNumber(this.h);
                imageMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                imageMask[PdfNames.Subtype] = PdfNames.Image;
                imageMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                imageMask[PdfNames.Filter] = PdfNames.FlateDecode;
                imageMask.InternalStream = MivaFen.Core.Filters.Filter.AddPackage(maskImageData);
                image[PdfNames.SMask] = imageMask;
            }
            return image;
        }

        /// <summary>
        /// Reads up to eight bytes from the current position and compares them with the fixed PNG
        /// file signature. Bytes not read stay zero, so a stream shorter than eight bytes gives
        /// false. The stream is left advanced past the bytes read.
        /// </summary>
        internal static bool IsPng(Stream inStream)
        {
            byte[] firstBytes = new byte[8];
            int count = inStream.Read(firstBytes, 0, 8);
            if (((firstBytes[0] == 137) && (firstBytes[1] == 80)) && (((firstBytes[2] == 78) && (firstBytes[3] == 0x47)) && (((firstBytes[4] == 13) && (firstBytes[5] == 10)) && ((firstBytes[6] == 0x1a) && (firstBytes[7] == 10)))
            ))
            {
                return true;
            }
            return false;
        }
    }
}
