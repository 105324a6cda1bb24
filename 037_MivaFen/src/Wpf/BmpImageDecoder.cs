/*
 * Reads a BMP stream into row data for a PDF image and builds that image's stream dictionary.
 * LoadImage parses the 14-byte file header and the info header and reads a palette for 1, 4 and 8
 * bits per pixel. It then walks the rows in top-to-bottom order, drops row padding, and writes
 * either RGB triples (16, 24 and 32 bits) or packed palette indices (1, 4 and 8 bits) into
 * imageDataStream; 32-bit input also yields an alpha stream. GetImage must follow LoadImage: it
 * turns those streams into a PdfCosStream with a matching colour space and, when alpha was found,
 * a soft mask.
 */
using System;
using System.IO;
using MivaFen.Imaging.Bmp;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
    internal class BmpImageDecoder
    {
        /// <summary>
        /// Filled by LoadImage and read back by GetImage; height is always stored as a positive
        /// value.
        /// </summary>
        int width, height, bitsPerPixel;
        /// <summary>
        /// Palette stored as packed RGB triples; it is set only for 1, 4 and 8 bits per pixel.
        /// </summary>
        byte[] colorTable;
        PdfBlockStream imageDataStream;
        /// <summary>
        /// Holds one alpha byte per pixel; it is created only for 32-bit input and reset to null
        /// when every alpha byte is zero.
        /// </summary>
        PdfBlockStream maskDataStream;


        internal BmpImageDecoder()
        {
            this.imageDataStream = new PdfBlockStream();
        }

        internal void LoadImage(Stream imageStream)
        {
            // The reader reads straight from imageStream, so the Seek calls below set where its
            // next read starts.
            BinaryReader reader = new BinaryReader(imageStream);

            // BMP Header

            // Identifier (MUST be "BM"),
            if (reader.ReadInt16() != 0x4d42)
            {
          throw new BmpDecodeException("The stream does not contain .BMP images");
            }

            // File size and reserved fields
            byte[] reserved = reader.ReadBytes(8);

            //Starting position of image data in bytes
            int dataOffset = reader.ReadInt32();
            /** Variable containing the starting position of the data in bytes */
            int offset;


            /////////////////////////
            // BITMAPINFO structure
            /////////////////////////

            // Variable storing the size of the BITMAPINFO structure.
            int InfoHeaderSize = reader.ReadInt32();

            // Width in pixels of decompressed images
            this.width = reader.ReadInt32();
            // Height in pixels of decompressed image.
            this.height = reader.ReadInt32();
            // Number of pixel color information (always 1)
            short planes = reader.ReadInt16();
            // Number of bits per pixel
            bitsPerPixel = reader.ReadInt16();
            // Compression method and the rest of the header
            byte[] compression = reader.ReadBytes(24);

            int i;
            // Only the palette formats read a colour table: 2, 16 or 256 entries for 1, 4 or 8
            // bits.
            if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8)
            {

                // Calculate the number of colors.
                int ClrUsed = (int)Math.Pow(2, bitsPerPixel);

                // Move the pointer to the color table, which follows the info header.
                imageStream.Seek(14L + InfoHeaderSize, SeekOrigin.Begin);

                // Allocate an array for color information
                this.colorTable = new byte[3 * ClrUsed];
                // With a 40-byte info header the table starts at byte 54. Each 4-byte entry is
                // read into a 3-byte slot, so 8-bit input fills 768 bytes.
                for (i = 0; i < ClrUsed; i++)
                {
                    //The order is not RGB but BGR.
                    colorTable[i * 3 + 2] = reader.ReadByte();
                    colorTable[i * 3 + 1] = reader.ReadByte();
                    colorTable[i * 3] = reader.ReadByte();

                    // The fourth byte of each entry is read only to move the reader on to the next
                    // entry.
                    byte temp = reader.ReadByte();
                }
            }
            //////////////////
            // Get image data
            /////////////////

            // Move the pointer to the beginning of the data.
            offset = (int)imageStream.Seek((long)dataOffset, SeekOrigin.Begin);
            // If the BMP image data is "bottom-up", the order of image data is reversed (inverted).
            int[] sgto;
            // A negative height marks top-down rows. sgto maps each output row to the file row to
            // read: for a bottom-up image of height 3 it holds 2, 1, 0, so the output always
            // starts with the top row.
            if (this.height < 0)
            {
                // Top-down image data
                this.height = -this.height;
                sgto = new int[this.height];
                for (i = 0; i < this.height; i++)
                {
                    sgto[i] = i;
                }
            }
            else
            {
                sgto = new int[this.height];
                for (i = 0; i < this.height; i++)
                {
                    sgto[i] = this.height - i - 1;
                }
            }

            // Each case computes the stored row length, pads it up to a multiple of 4 bytes, and
            // seeks to dataOffset + line * rowWidth for every row. The compression field is not
            // examined, and a depth with no case leaves imageDataStream empty.
            switch (bitsPerPixel)
            {
                case 24: // BMP images with 24 bits per pixel
                    // For example, width 5 gives 15 bytes, padded by 1 to 16.
                    int rowWidth = 3 * this.width;
                    if (rowWidth % 4 != 0)
                    {
                        // Image data of BMP file is arranged in 4 bytes. (Width is adjusted.)
                        rowWidth = rowWidth + (4 - rowWidth % 4);
                    }

                    // Buffer for image reading.
                    byte[] rowData = new byte[rowWidth];

                    // Buffer for pixel array.
                    byte[] pixels = new byte[3 * this.width];


                    int index;
                    int off;

                    // Rows are visited in sgto order, so each write appends the next row counting
                    // from the top of the picture.
                    foreach (int line in sgto)
                    {
                        // Move the pointer to the leading data in 1 row.
                        offset = (int)imageStream.Seek((long)(dataOffset + (line * rowWidth)), SeekOrigin.Begin);
                        // Read 1 row of the image
                        offset = (int)imageStream.Read(rowData, 0, rowWidth);

                        // Extract the image data for 1 row and sort the pixel data in RGB order.
                        for (i = 0; i < this.width; i++)
                        {
                            index = 3 * i;
                            off = 3 * i;
                            pixels[off] = rowData[index + 2];
                            pixels[off + 1] = rowData[index + 1];
                            pixels[off + 2] = rowData[index];
                        }

                        // Store the pixel data in the array.
                        this.imageDataStream.Write(pixels, 0, pixels.Length);
                    }
                    break;
                case 16: // BMP images with 16 bits per pixel
                    // Two bytes per pixel: width 3 gives 6 bytes, padded to 8.
                    rowWidth = 2 * this.width;
                    if (rowWidth % 4 != 0)
                    {
                        // Image data of BMP file is arranged in 4 bytes. (Width is adjusted.)
                        rowWidth = rowWidth + (4 - rowWidth % 4);
                    }

                    // Buffer for image reading.
                    rowData = new byte[rowWidth];

                    // Buffer for pixel array.
                    pixels = new byte[3 * this.width];

                    foreach (int line in sgto)
                    {
                        // Move the pointer to the leading data in 1 row.
                        offset = (int)imageStream.Seek((long)(dataOffset + (line * rowWidth)), SeekOrigin.Begin);
                        // Read 1 row of the image
                        offset = (int)imageStream.Read(rowData, 0, rowWidth);

                        // Extract the image data for 1 row and sort the pixel data in RGB order.
                        for (i = 0; i < this.width; i++)
                        {
                            index = 2 * i;
                            off = 3 * i;
                            // Each pixel is a little-endian 16-bit word. Each 5-bit channel (0 to
                            // 31) is scaled to 0 to 255 and truncated, so 31 gives 255 and 16
                            // gives 131; bit 15 is ignored.
                            int pixel = rowData[index] + rowData[index + 1] * 256;
                            // Extract the value of each color from the pixel data.
                            // Red (5bit)
                            pixels[off] = (byte)((float)((pixel & 0x7c00) >> 10) / 31f * 255f);
                            // Green (5bit)
                            pixels[off + 1] = (byte)((float)((pixel & 0x3e0) >> 5) / 31f * 255f);
                            // Blue (5bit)
                            pixels[off + 2] = (byte)((float)(pixel & 0x1f) / 31f * 255f);
                        }

                        // Store the pixel data in the array
                        this.imageDataStream.Write(pixels, 0, pixels.Length);
                    }
                    break;
                case 32: // BMP image with 32 bits per pixel
                    this.maskDataStream = new PdfBlockStream();
                    // At 4 bytes per pixel the row length is always a multiple of 4, so no padding
                    // step is needed.
                    rowWidth = 4 * this.width;

                    // Buffer for image reading.
                    rowData = new byte[rowWidth];

                    // Buffer for pixel array.
                    pixels = new byte[3 * this.width];
                    byte[] mask = new byte[this.width];
                    // Set as soon as any pixel has a nonzero fourth byte; it decides below whether
                    // the mask is kept.
                    bool hasAlpha = false;

                    foreach (int line in sgto)
                    {
                        // Move the pointer to the leading data in 1 row.
                        offset = (int)imageStream.Seek((long)(dataOffset + (line * rowWidth)), SeekOrigin.Begin);
                        // Read 1 row of the image
                        offset = (int)imageStream.Read(rowData, 0, rowWidth);

                        // Extract the image data for 1 row and sort the pixel data in RGB order.
                        for (i = 0; i < this.width; i++)
                        {
                            index = 4 * i;
                            off = 3 * i;
                            pixels[off] = rowData[index + 2];
                            pixels[off + 1] = rowData[index + 1];
                            pixels[off + 2] = rowData[index];
                            mask[i] = rowData[index + 3];
                            if (mask[i] != 0)
                            {
                                hasAlpha = true;
                            }
                        }

                        // Store the pixel data in the array.
                        this.imageDataStream.Write(pixels, 0, pixels.Length);

                        //mask
                        this.maskDataStream.Write(mask, 0, mask.Length);
                    }

                    // The fourth byte is unused when it is zero for every pixel.
                    if (!hasAlpha)
                    {
                        // With no mask stream, GetImage writes no SMask entry.
                        this.maskDataStream = null;
                    }
                    break;
                case 8: // BMP image with 8 bits per pixel
                    // One palette index per byte: width 10 reads 12 stored bytes but writes only
                    // the first 10, dropping the padding.
                    rowWidth = this.width;
                    if (rowWidth % 4 != 0)
                    {
                        // Image data of BMP file is arranged in 4 bytes. (Width is adjusted.)
                        rowWidth = rowWidth + (4 - rowWidth % 4);
                    }

                    // Buffer for image reading.
                    rowData = new byte[rowWidth];

                    foreach (int line in sgto)
                    {
                        // Move the pointer to the leading data in 1 row.
                        offset = (int)imageStream.Seek((long)(dataOffset + (line * rowWidth)), SeekOrigin.Begin);
                        //Read 1 row
                        offset = (int)imageStream.Read(rowData, 0, rowWidth);
                        // Store image data to the array.
                        this.imageDataStream.Write(rowData, 0, this.width);
                    }
                    break;

                case 4: // BMP image with 4 bits per pixel
                    // Two pixels per byte, rounded up: width 5 needs 3 bytes and is read as 4 with
                    // padding.
                    rowWidth = (this.width + 1) / 2;
                    if ((rowWidth % 4) != 0)
                    {
                        // Image data of BMP file is arranged in 4 bytes. (Width is adjusted.)
                        rowWidth = rowWidth + (4 - rowWidth % 4);
                    }

                    // Buffer for image reading.
                    rowData = new byte[rowWidth];
                    // Unpadded byte count written per row. The 4-bit indices stay packed, matching
                    // BitsPerComponent 4 in GetImage.
                    int GetWidthInBytes = (this.width + 1) / 2;
                    
                    foreach (int line in sgto)
                    {
                        // Move the pointer to the leading data in 1 row.
                        offset = (int)imageStream.Seek((long)(dataOffset + (line * rowWidth)), SeekOrigin.Begin);
                        // Read 1 row
                        offset = imageStream.Read(rowData, 0, rowWidth);
                        // Store image data to the array.
                        this.imageDataStream.Write(rowData, 0, GetWidthInBytes);
                    }
                    break;

                case 1: // BMP image with 1 bit per pixel
                    // Eight pixels per byte, rounded up: width 10 needs 2 bytes and is stored as
                    // 4.
                    rowWidth = (this.width + 7) / 8;
                    // Kept before padding is added, so only the image bytes of each row are
                    // written.
                    int GetImageWidthInBytes = rowWidth;
                    if ((rowWidth % 4) != 0)
                    {
                        // Image data of BMP file is arranged in 4 bytes. (Width is adjusted.)
                        rowWidth = rowWidth + (4 - rowWidth % 4);
                    }
                    // Buffer for image reading.
                    rowData = new byte[rowWidth];

                    foreach (int line in sgto)
                    {
                        // Move the pointer to the leading data in 1 row.
                        offset = (int)imageStream.Seek((long)(dataOffset + (line * rowWidth)), SeekOrigin.Begin);
                        // Read 1 row
                        offset = (int)imageStream.Read(rowData, 0, rowWidth);
                        // Store image data to the array.
                        this.imageDataStream.Write(rowData, 0, GetImageWidthInBytes);
                    }
                    break;
            }
        }

        /// <summary>
        /// Requires LoadImage to have run first; it builds the image dictionary and attaches the
        /// collected rows as its data.
        /// </summary>
        internal PdfCosStream GetImage()
        {
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Subtype] = PdfNames.Image;

            imageStream[PdfNames.Width] = new PdfCosNumber(this.width);
            imageStream[PdfNames.Height] = new PdfCosNumber(this.height);
            // LoadImage expanded 16, 24 and 32 bits to 8-bit RGB, so those depths map to 8; 1, 4
            // and 8 pass through as index widths.
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.bitsPerPixel > 8 ? 8 : this.bitsPerPixel);

            // Rewinds the rows written by LoadImage so the image data is taken from its first
            // byte.
            this.imageDataStream.Position = 0;
            switch (this.bitsPerPixel)
            {
                case 16:
                case 24:
                case 32:
                    // These depths were already converted to three bytes per pixel.
                    imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 4:
                case 8:
                    // Indexed space over RGB with 16 or 256 entries, using the palette read from
                    // the file.
                    PdfIndexedColorSpace cs = new PdfIndexedColorSpace();
                    cs.BaseColorSpace = PdfRgbColorSpace.Instance;
                    cs.ColorCount = 1 << this.bitsPerPixel;
                    cs.ColorTable = this.colorTable;
                    imageStream[PdfNames.ColorSpace] = cs.CosObject;
                    break;
                case 1:
                    // The 1-bit case builds the Indexed array directly: base DeviceRGB, highest
                    // index 1, and the 6-byte palette as a string.
                    PdfCosArray carray = new PdfCosArray();
                    carray.Add(PdfNames.Indexed);
                    carray.Add(PdfNames.DeviceRGB);
                    carray.Add(new PdfCosNumber(1));
                    carray.Add(new PdfCosBinaryString(this.colorTable));
                    imageStream[PdfNames.ColorSpace] = carray;
                    break;
            }

            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            // The data is whatever Filter.SelectAssistant returns for the row stream, declared as
            // FlateDecode.
            imageStream.InternalStream = Filter.SelectAssistant(this.imageDataStream);

            if (this.maskDataStream != null)
            {
                // Soft mask with one 8-bit DeviceGray sample per pixel, the same width and height
                // as the image, taken from the fourth byte of each 32-bit pixel.
                PdfCosStream maskStream = new PdfCosStream();

                maskStream[PdfNames.Width] = new PdfCosNumber(this.width);
                maskStream[PdfNames.Height] = new PdfCosNumber(this.height);
                maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                maskStream[PdfNames.Subtype] = PdfNames.Image;
                maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                maskStream.InternalStream = Filter.SelectAssistant(this.maskDataStream);
                imageStream[PdfNames.SMask] = maskStream;
            }

            return imageStream;
        }

        /// <summary>
        /// Reads up to 8 bytes and compares them with the PNG file signature. The stream position
        /// moves past whatever was read and is not restored. A short read leaves zeros in the
        /// buffer, so the test fails.
        /// </summary>
        internal static bool IsPngImage(System.IO.Stream stream)
        {
            byte[] buffer = new byte[8];
            int bytesRead = stream.Read(buffer, 0, 8);

            if (buffer[0] == 137)
            {
          if (buffer[1] == (byte)0x50 && buffer[2] == (byte)0x4E && buffer[3] == (byte)0x47 && buffer[4] == (byte)0x0D && buffer[5] == (byte)0x0A && buffer[6] == (byte)0x1A)
          {
              if (buffer[7] == (byte)0x0A)
              {
                  return true;
              }
          }
            }

            return false;
        }
    }
}
