/*
 * Reads bitmap pixel data and turns it into a PDF image object. EnableMenu parses the headers and
 * loads a palette for 1, 4 and 8 bits per pixel. It then reads every row in display order into
 * pixelData, converting 16, 24 and 32-bit pixels to RGB and splitting 32-bit alpha into alphaData.
 * RebuildToolbar must be called afterwards. It rewinds pixelData and wraps it, with an optional
 * soft mask from alphaData, in Flate-filtered image streams. NavigateRegistry is an unrelated
 * static check of an eight-byte signature.
 */
using System;

namespace MivaFen.Xamarin.Android {
    internal class TreeNodeStream {
        private int width;
        private int height;
        /// <summary>
        /// Chooses both the row layout in EnableMenu and the colour space in RebuildToolbar.
        /// </summary>
        private int bitsPerPixel;
        /// <summary>
        /// RGB triplets, three bytes per entry, filled only for 1, 4 and 8 bits per pixel.
        /// </summary>
        private byte[] palette;
        /// <summary>
        /// Created only for 32-bit input; a non-null value is what makes RebuildToolbar add an
        /// SMask.
        /// </summary>
        private MivaFen.Core.PdfBlockStream alphaData;
        private MivaFen.Core.PdfBlockStream pixelData;

        internal TreeNodeStream() {
            pixelData = new MivaFen.Core.PdfBlockStream();
        }

        /// <summary>
        /// The stream must be seekable, because every row is read after an absolute seek from
        /// dataOffset.
        /// </summary>
        internal void EnableMenu(System.IO.Stream stream) {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            int signature = reader.ReadInt16();

            // The first two bytes, read little-endian, must equal a fixed signature value;
            // otherwise BmpDecodeException is thrown.
            if (signature != 19778) {
                throw new MivaFen.Imaging.Bmp.BmpDecodeException(FunctionResolver.OpenNode(28191));
            }

            // Skips the file-size and reserved fields to reach the pixel data offset.
            reader.ReadBytes(8);

            int dataOffset = reader.ReadInt32();
            int headerSize = reader.ReadInt32();

            width = reader.ReadInt32();
            height = reader.ReadInt32();

            // Rows are stored bottom-up when height is positive, so rowOrder lists stored row
            // indices in display order. Height 3 gives 2,1,0, and height -3 gives 0,1,2.
            int[] rowOrder = new int[System.Math.Abs(height)];

            if (height < 0) {
                height = -height;

                for (int row = 0; row < height; row++) {
                    rowOrder[row] = row;
                }
            } else {
                for (int row = 0; row < height; row++) {
                    rowOrder[row] = height - 1 - row;
                }
            }

            int planes = reader.ReadInt16();
            bitsPerPixel = reader.ReadInt16();

            // headerSize counts its own 4 bytes plus width, height, planes and bit count, 16 bytes
            // in all. Skipping the rest lands on the palette.
            reader.ReadBytes(headerSize - 16);

            if ((bitsPerPixel == 1) || (bitsPerPixel == 4) || (bitsPerPixel == 8)) {
                // Reads 2^bpp four-byte entries stored as blue, green, red, unused, and reorders
                // them to red, green, blue.
                int colorCount = (int)System.Math.Pow(2, bitsPerPixel);
                palette = new byte[3 * colorCount];

                for (int color = 0; color < colorCount; color++) {
                    palette[3 * color + 2] = reader.ReadByte();
                    palette[3 * color + 1] = reader.ReadByte();
                    palette[3 * color] = reader.ReadByte();
                    reader.ReadByte();
                }
            }

            stream.Seek(dataOffset, System.IO.SeekOrigin.Begin);
            byte[] alphaRow;
            int stride;
            byte[] rowBuffer;
            byte[] rgbRow;
            int sourceOffset;
            int targetOffset;

            int pixel;
            int nibbleRowLength;
            int bitRowLength;

            // Depths other than 1, 4, 8, 16, 24 and 32 match no case and leave pixelData empty.
            switch (bitsPerPixel) {
                case 1:
                    // File rows are padded to a multiple of 4 bytes, but only the unpadded bytes
                    // are copied. For example, width 10 at 1 bit gives 2 data bytes in a 4-byte
                    // stride.
                    stride = ((width + 7) / 8);
                    bitRowLength = stride;

                    if ((stride % 4) != 0) {
                        stride += (4 - (stride % 4));
                    }

                    rowBuffer = new byte[stride];

                    foreach (int row in rowOrder) {
                        // Seeking to each row's offset is what lets rowOrder visit rows in any
                        // order.
                        stream.Seek(dataOffset + row * stride, System.IO.SeekOrigin.Begin);
                        stream.Read(rowBuffer, 0, stride);
                        pixelData.Write(rowBuffer, 0, bitRowLength);
                    }

                    break;

                case 4:
                    // Two pixels per byte; for example, width 5 gives 3 data bytes and a stride of
                    // 4.
                    stride = (width + 1) / 2;

                    if ((stride % 4) != 0) {
                        stride += (4 - (stride % 4));
                    }

                    rowBuffer = new byte[stride];
                    nibbleRowLength = (width + 1) / 2;

                    foreach (int row in rowOrder) {
                        stream.Seek(dataOffset + row * stride, System.IO.SeekOrigin.Begin);
                        stream.Read(rowBuffer, 0, stride);
                        pixelData.Write(rowBuffer, 0, nibbleRowLength);
                    }

                    break;

                case 8:
                    // One index byte per pixel; for example, width 6 gives a stride of 8.
                    stride = width;

                    if ((stride % 4) != 0) {
                        stride += (4 - (stride % 4));
                    }

                    rowBuffer = new byte[stride];

                    foreach (int row in rowOrder) {
                        stream.Seek(dataOffset + row * stride, System.IO.SeekOrigin.Begin);
                        stream.Read(rowBuffer, 0, stride);
                        pixelData.Write(rowBuffer, 0, width);
                    }

                    break;

                case 16:
                    stride = 2 * width;

                    if ((stride % 4) != 0) {
                        stride += (4 - (stride % 4));
                    }

                    rowBuffer = new byte[stride];
                    rgbRow = new byte[3 * width];

                    foreach (int row in rowOrder) {
                        stream.Seek(dataOffset + row * stride, System.IO.SeekOrigin.Begin);
                        stream.Read(rowBuffer, 0, stride);

                        for (int column = 0; column < width; column++) {
                            sourceOffset = 2 * column;
                            targetOffset = 3 * column;
                            // Little-endian 16-bit pixel with five bits each for red (bits 10 to
                            // 14), green and blue. Each is scaled from 0-31 to 0-255 and
                            // truncated, so 31 gives 255 and 16 gives 131.
                            pixel = rowBuffer[sourceOffset] + rowBuffer[sourceOffset + 1] * 256;
                            rgbRow[targetOffset] = (byte)(((pixel & 0x7c00) >> 10) / 31f * 255);
                            rgbRow[targetOffset + 1] = (byte)(((pixel & 0x3e0) >> 5) / 31f * 255);
                            rgbRow[targetOffset + 2] = (byte)((pixel & 0x1f) / 31f * 255);
                        }

                        pixelData.Write(rgbRow, 0, rgbRow.Length);
                    }

                    break;

                case 24:
                    stride = 3 * width;

                    if ((stride % 4) != 0) {
                        stride += (4 - (stride % 4));
                    }

                    rowBuffer = new byte[stride];
                    rgbRow = new byte[3 * width];

                    foreach (int row in rowOrder) {
                        stream.Seek(dataOffset + row * stride, System.IO.SeekOrigin.Begin);
                        stream.Read(rowBuffer, 0, stride);

                        for (int column = 0; column < width; column++) {
                            sourceOffset = 3 * column;
                            targetOffset = 3 * column;
                            // Stored order is blue, green, red; it is swapped to red, green, blue.
                            rgbRow[targetOffset] = rowBuffer[sourceOffset + 2];
                            rgbRow[targetOffset + 1] = rowBuffer[sourceOffset + 1];
                            rgbRow[targetOffset + 2] = rowBuffer[sourceOffset];
                        }

                        pixelData.Write(rgbRow, 0, rgbRow.Length);
                    }

                    break;

                case 32:
                    alphaData = new MivaFen.Core.PdfBlockStream();
                    // No padding step is needed because 4*width is already a multiple of 4. The
                    // fourth byte of each pixel goes to alphaData.
                    stride = 4 * width;
                    rowBuffer = new byte[stride];
                    rgbRow = new byte[3 * width];
                    alphaRow = new byte[width];

                    foreach (int row in rowOrder) {
                        stream.Seek(dataOffset + row * stride, System.IO.SeekOrigin.Begin);
                        stream.Read(rowBuffer, 0, stride);

                        for (int column = 0; column < width; column++) {
                            sourceOffset = 4 * column;
                            targetOffset = 3 * column;
                            rgbRow[targetOffset] = rowBuffer[sourceOffset + 2];
                            rgbRow[targetOffset + 1] = rowBuffer[sourceOffset + 1];
                            rgbRow[targetOffset + 2] = rowBuffer[sourceOffset];
                            alphaRow[column] = rowBuffer[sourceOffset + 3];
                        }

                        pixelData.Write(rgbRow, 0, rgbRow.Length);
                        alphaData.Write(alphaRow, 0, alphaRow.Length);
                    }

                    break;
            }
        }

        internal MivaFen.Core.Cos.PdfCosStream RebuildToolbar() {
            MivaFen.Core.Cos.PdfCosStream image = new MivaFen.Core.Cos.PdfCosStream();
            image[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
            image[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
            image[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
            // 1 and 4 bits keep their depth as indexed samples; every other depth is written as 8
            // bits per component.
            image[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber((bitsPerPixel < 8) ? bitsPerPixel : 8);

            // Rewind, because EnableMenu left the position at the end of the written data.
            pixelData.Position = 0;

            switch (bitsPerPixel) {
                case 1:
                    // For 1 bit, the two-entry palette is embedded as a binary string, with
                    // highest index 1.
                    MivaFen.Core.Cos.PdfCosArray indexedSpace = new MivaFen.Core.Cos.PdfCosArray();
                    indexedSpace.Add(MivaFen.Core.PdfNames.Indexed);
                    indexedSpace.Add(MivaFen.Core.PdfNames.DeviceRGB);
                    indexedSpace.Add(new MivaFen.Core.Cos.PdfCosNumber(1));
                    indexedSpace.Add(new MivaFen.Core.Cos.PdfCosBinaryString(palette));
                    image[MivaFen.Core.PdfNames.ColorSpace] = indexedSpace;
                    break;

                case 4:
                case 8:
                    // 4 and 8 bits use the indexed colour space helper with 16 or 256 entries.
                    MivaFen.Graphics.PdfIndexedColorSpace colorSpace = new MivaFen.Graphics.PdfIndexedColorSpace();
                    colorSpace.BaseColorSpace = MivaFen.Graphics.PdfRgbColorSpace.Instance;
                    colorSpace.ColorCount = 1 << bitsPerPixel;
                    colorSpace.ColorTable = palette;
                    image[MivaFen.Core.PdfNames.ColorSpace] = colorSpace.CosObject;
                    break;

                case 16:
                case 24:
                case 32:
                    // 16, 24 and 32 bits were already expanded to three bytes per pixel.
                    image[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceRGB;
                    break;
            }

            image[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
            image.InternalStream = MivaFen.Core.Filters.Filter.RemoveStream(pixelData);

            // The soft mask is an 8-bit DeviceGray image of the same size, holding one alpha byte
            // per pixel.
            if (alphaData != null) {
                MivaFen.Core.Cos.PdfCosStream alphaMask = new MivaFen.Core.Cos.PdfCosStream();
                alphaMask[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(width);
                alphaMask[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(height);
                alphaMask[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
                alphaMask[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;
                alphaMask[MivaFen.Core.PdfNames.ColorSpace] = MivaFen.Core.PdfNames.DeviceGray;
                alphaMask[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
                alphaMask.InternalStream = MivaFen.Core.Filters.Filter.RemoveStream(alphaData);
                image[MivaFen.Core.PdfNames.SMask] = alphaMask;
            }

            return image;
        }

        /// <summary>
        /// Reads eight bytes from the current position and returns true only if all match the fixed
        /// signature. The stream is left advanced, and a short read fails the match because the
        /// unread slots stay zero.
        /// </summary>
        internal static bool NavigateRegistry(System.IO.Stream stream) {
            byte[] signature = new byte[8];
            stream.Read(signature, 0, 8);
            bool isPng = ((signature[0] == 0x89) && (signature[1] == 0x50) && (signature[2] == 0x4E) && (signature[3] == 0x47) && (signature[4] == 0x0D) && (signature[5] == 0x0A) && (signature[6] == 0x1A) && (signature[7] == 0x0A));

            return isPng;
        }
    }
}
