/*
 * Decodes a Windows BMP stream into a flat, top-down RGB or palette-index buffer and, for 32-bit
 * images, a separate alpha buffer, then wraps them as a PDF image stream. RegisterSymbol must run
 * first: it validates the headers, reads the palette for 1-, 4- and 8-bit images, and appends one
 * unpadded row at a time in top-to-bottom order. RemoveStream then reads the fields that
 * RegisterSymbol filled to set width, height, bit depth and color space. The static SearchGroup
 * tests a stream for a PNG signature and is independent of the decoder state.
 */
using System;
using System.IO;
using System.IO.Compression;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Bmp;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Bmp解码类
    /// </summary>
    internal class ProjectToken
    {

        /// <summary>
        /// Pixel width and height come from the info header; once decoding succeeds the height is
        /// positive.
        /// </summary>
        int generator;
        int currentManager;

        /// <summary>
        /// 位图位深
        /// </summary>
        int parentAddress;
        /// <summary>
        /// Palette as consecutive R,G,B triplets, filled only for 1-, 4- and 8-bit images.
        /// </summary>
        byte[] syncObjectLength;

        /// <summary>
        /// Alpha buffer, created only for 32-bit images. RemoveStream attaches a soft mask only
        /// when this is non-null.
        /// </summary>
        PdfBlockStream childName;
        /// <summary>
        /// Color-index or RGB rows accumulate here. The buffer is created once and only appended
        /// to, so each decode on the same instance adds after the previous decode's rows.
        /// </summary>
        PdfBlockStream keywordsHandle;
        /// <summary>
        /// Bmp解码构造函数
        /// </summary>
        internal ProjectToken()
        {
            keywordsHandle = new PdfBlockStream();
        }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="generator">位图数据流</param>
        internal void RegisterSymbol(Stream generator)
        {
            // The reader is not disposed, so the caller's stream stays open after decoding.
            BinaryReader reader = new BinaryReader(generator);

            // 0x4d42 is the two BMP signature bytes 'B','M' read as a little-endian short.
            if (reader.ReadInt16() != 0x4d42)
            {
                throw new BmpDecodeException("不是Bmp位图");
            }

            // 文件大小
            byte[] fs = reader.ReadBytes(8);

            // 位图数据开始
            int startIndex = reader.ReadInt32();

            // 信息头大小
            int infoHeaderSize = reader.ReadInt32();

            this.generator = reader.ReadInt32();
            currentManager = reader.ReadInt32();

            // 目标设备的级别平面，值为1
            short planes = reader.ReadInt16();

            // 像素的颜色表示位数
            parentAddress = reader.ReadInt16();

            // Height may be negative for top-down images but not zero. int.MinValue is rejected
            // because negating it overflows.
            if (this.generator <= 0 || currentManager == 0 || currentManager == int.MinValue)
            {
                throw new BmpDecodeException("位图尺寸无效");
            }

            // Rows are padded to 4-byte multiples: width 10 at 24 bits gives (240+31)/32·4 = 32
            // bytes. A bit depth of 0 is treated as 1 so the check still has a row size.
            long rowLength = ((long)this.generator * Math.Max(parentAddress, 1) + 31) / 32 * 4;
            // Rejects widths whose 32-bit row would overflow an int, negative data offsets, and
            // pixel data that would run past the stream end. This relies on a stream with a known
            // Length.
            if ((long)this.generator * 4 > int.MaxValue || startIndex < 0 ||
                rowLength * Math.Abs((long)currentManager) > generator.Length - startIndex)
            {
                throw new BmpDecodeException("位图尺寸无效");
            }

            // orderIndexes[k] is the stored row to emit k-th, so output starts with the top row.
            // Height 3 gives [2,1,0] for a bottom-up file and [0,1,2] for a top-down one with
            // negative height.
            int[] orderIndexes = new int[Math.Abs(currentManager)];

            if (currentManager < 0)
            {
                // Negated so the loops below and the PDF Height use the positive row count.
                currentManager = -currentManager;
                for (int i = 0; i < currentManager; i++)
                {
                   orderIndexes[i] = i;
                }
            }
            else
            {
                for (int i = 0; i < currentManager; i++)
                {
                    orderIndexes[i] = currentManager - i - 1;
                }
            }

            // 压缩方式
            int compression = reader.ReadInt32();

            // 略过信息头其余部分
            reader.ReadBytes(Math.Max(infoHeaderSize - 20, 0));

            // With the 20 info-header bytes already read, the skip above ends right after the
            // info header, where the palette is read.
            if (parentAddress == 1 || parentAddress == 4 || parentAddress == 8)
            {
                // Bit depths 1, 4 and 8 give 2, 16 and 256 entries of four bytes each, stored
                // blue, green, red, reserved; they are rewritten as red, green, blue.
                int renderer = (int)Math.Pow(2, parentAddress);
                syncObjectLength = new byte[3 * renderer];
                for (int i = 0; i < renderer; i++)
                {
                    syncObjectLength[3 * i + 2] = reader.ReadByte();
                    syncObjectLength[3 * i + 1] = reader.ReadByte();
                    syncObjectLength[3 * i] = reader.ReadByte();
                    byte reserved = reader.ReadByte();
                }
            }

            // 16-bit pixels are 5-5-5 unless bitfield masks give a 6-bit green (5-6-5). The masks
            // sit at byte 54, after a 40-byte info header or inside a larger one.
            bool is565 = false;
            if (parentAddress == 16 && compression == 3)
            {
                // Seeking back to byte 54 needs a seekable stream; the position is reset to the
                // pixel data just after.
                generator.Seek(54, SeekOrigin.Begin);
                int redMask = reader.ReadInt32();
                is565 = reader.ReadInt32() == 0x07e0;
            }

            generator.Seek(startIndex, SeekOrigin.Begin);

            // Other bit depths, such as 2, match no case and write no pixel data.
            switch (parentAddress)
            {
                // 单色调色板
                case 1:
                    {
                        // Each row is padded to 4 bytes in the file, but only the packed bits are
                        // kept: width 10 keeps a 2-byte stride and reads 4 bytes per row.
                        int line1 = (this.generator + 7) / 8;
                        int stride = line1;
                        if(line1 % 4 != 0)
                        {
                            line1 += (4 - (line1 % 4));
                        }

                        byte[] data = new byte[line1];
                        foreach (int i in orderIndexes)
                        {
                            // Each row is located afresh from startIndex, whatever the previous
                            // read returned.
                            generator.Seek(startIndex + i * line1, SeekOrigin.Begin);
                            int count = generator.Read(data, 0, line1);
                            keywordsHandle.Write(data, 0, stride);
                        }

                        break;
                    }

                // 16色调色板
                case 4:
                    {
                        // Two pixels per byte, rounded up: width 5 keeps 3 bytes and reads 4.
                        int line4 = (this.generator + 1) / 2;
                        if(line4 % 4 != 0)
                        {
                            line4 += (4 - (line4 % 4));
                        }

                        byte[] data = new byte[line4];
                        int stride = (this.generator + 1) / 2;
                        foreach (int i in orderIndexes)
                        {
                            generator.Seek(startIndex + i * line4, SeekOrigin.Begin);
                            int count = generator.Read(data, 0, line4);
                            keywordsHandle.Write(data, 0, stride);
                        }
                        break;
                    }

                // 256色调色板
                case 8:
                    {
                        // One index byte per pixel: width 5 keeps 5 bytes of an 8-byte file row.
                        int line8 = this.generator;
                        if(line8 % 4 != 0)
                        {
                            line8 += (4 - (line8 % 4));
                        }

                        byte[] data = new byte[line8];
                        foreach (int i in orderIndexes)
                        {
                            generator.Seek(startIndex + i * line8, SeekOrigin.Begin);
                            int count = generator.Read(data, 0, line8);
                            keywordsHandle.Write(data, 0, this.generator);
                        }
                        break;
                    }

                // 16位表示位图数据
                case 16:
                    {
                        // Two bytes per pixel: width 3 reads 8 bytes, of which 6 hold pixels.
                        int line16 = 2 * this.generator;
                        if(line16 %4 != 0)
                        {
                            line16 += (4 - (line16 % 4));
                        }

                        byte[] data = new byte[line16];

                        byte[] rgb = new byte[3 * this.generator];
                        foreach (int i in orderIndexes)
                        {
                            generator.Seek(startIndex + i * line16, SeekOrigin.Begin);
                            int count = generator.Read(data, 0, line16);
                            int index1;
                            int index2;
                            int oldindex;
                            int color;
                            for (int n = 0; n < this.generator; n++)
                            {
                                index1 = 2 * n;
                                index2 = 3 * n;
                                // Little-endian 5-5-5 pixel, the top bit not used, or 5-6-5.
                                oldindex = data[index1] + (data[index1 + 1]) * 256;
                                if (is565)
                                {
                                    // Each channel is scaled linearly to 0–255 and truncated by
                                    // the cast. A 5-bit value of 16 gives 16/31·255 ≈ 131.6,
                                    // stored as 131, and a full 31 or 63 gives 255.
                                    rgb[index2] = (byte)((((oldindex & 0xf800) >> 11) / 31.0f) * 0xff);
                                    rgb[index2 + 1] = (byte)((((oldindex & 0x7e0) >> 5) / 63.0f) * 0xff);
                                    rgb[index2 + 2] = (byte)(((oldindex & 0x1f) / 31.0f) * 0xff);
                                    continue;
                                }
                                // 高五位R
                                color = (oldindex & 0x7c00) >> 10;
                                rgb[index2] = (byte)((color / 31.0f) * 0xff);
                                // 中五位G
                                color = (oldindex & 0x3e0) >> 5;
                                rgb[index2 + 1] = (byte)((color / 31.0f) * 0xff);
                                // 低五位B
                                color = oldindex & 0x1f;
                                rgb[index2 + 2] = (byte)((color / 31.0f) * 0xff);
                            }
                            // Rows leave as 3-byte RGB pixels, so a 16-bit image is stored like a
                            // 24-bit one, and RemoveStream reports 8 bits per component for it.
                            keywordsHandle.Write(rgb, 0, rgb.Length);
                        }
                        break;
                    }

                // 24位真彩色
                case 24:
                    {
                        // Three bytes per pixel, padded: width 5 reads 16 bytes.
                        int line24 = 3 * this.generator;
                        if(line24 % 4 != 0)
                        {
                            line24 += (4 - (line24 % 4));
                        }

                        byte[] data = new byte[line24];
                        byte[] rgb = new byte[3 * this.generator];
                        foreach (int i in orderIndexes)
                        {
                            generator.Seek(startIndex + i * line24, SeekOrigin.Begin);
                            int count = generator.Read(data, 0, line24);
                            int index1;
                            int index2;
                            for (int n = 0; n < this.generator; n++)
                            {
                                index1 = 3 * n;
                                index2 = 3 * n;
                                // File pixels are blue, green, red; they are reordered to red,
                                // green, blue.
                                rgb[index2] = data[index1 + 2];
                                rgb[index2 + 1] = data[index1 + 1];
                                rgb[index2 + 2] = data[index1];
                            }
                            keywordsHandle.Write(rgb, 0, rgb.Length);
                        }
                        break;
                    }

                // 32位带Alpha通道
                case 32:
                    {
                        childName = new PdfBlockStream();
                        // Four bytes per pixel is already a multiple of 4, so no padding step is
                        // needed.
                        int line32 = 4 * this.generator;
                        byte[] data = new byte[line32];
                        byte[] rgb = new byte[3 * this.generator];
                        byte[] alpha = new byte[this.generator];
                        foreach (int i in orderIndexes)
                        {
                            generator.Seek(startIndex + i * line32, SeekOrigin.Begin);
                            int count = generator.Read(data, 0, line32);
                            int index1;
                            int index2;
                            for (int n = 0; n < this.generator; n++)
                            {
                                index1 = 4 * n;
                                index2 = 3 * n;
                                rgb[index2] = data[index1 + 2];
                                rgb[index2 + 1] = data[index1 + 1];
                                rgb[index2 + 2] = data[index1];
                                // The fourth byte goes to the separate alpha buffer, one byte per
                                // pixel, in the same row order as the color data.
                                alpha[n] = data[index1 + 3];
                            }
                            keywordsHandle.Write(rgb, 0, rgb.Length);
                            childName.Write(alpha, 0, alpha.Length);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 图片对象
        /// </summary>
        internal PdfCosStream RemoveStream()
        {
            // Call only after RegisterSymbol, since width, height, bit depth, palette and pixel
            // buffer are all set there.
            PdfCosStream pdfStream = new PdfCosStream();
            pdfStream[PdfNames.Subtype] = PdfNames.Image;
            pdfStream[PdfNames.Width] = new PdfCosNumber(generator);
            pdfStream[PdfNames.Height] = new PdfCosNumber(currentManager);
            // Depths above 8 were expanded to 8-bit RGB channels during decoding, so 16, 24 and 32
            // all report 8; palette depths report their index size.
            pdfStream[PdfNames.BitsPerComponent] =
                new PdfCosNumber(parentAddress > 8 ? 8 : parentAddress);

            // Rewinds the pixel buffer, left at its end by the appends, so it is read from the
            // start.
            keywordsHandle.Position = 0;

            switch (parentAddress)
            {
                case 32:
                case 24:
                case 16:
                    pdfStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                // ColorCount is 1 << bits: 16 entries for 4-bit and 256 for 8-bit, matching a
                // palette of 3 bytes per entry.
                case 8:
                case 4:
                    PdfIndexedColorSpace pdfIndexedColorSpace = new PdfIndexedColorSpace
                    {
                        BaseColorSpace = PdfRgbColorSpace.Instance,
                        ColorCount = (1 << parentAddress),
                        ColorTable = syncObjectLength
                    };
                    pdfStream[PdfNames.ColorSpace] = pdfIndexedColorSpace.CosObject;
                    break;

                // The highest index is 1, so the two palette entries (6 bytes) cover indexes 0 and
                // 1.
                case 1:
                    PdfCosArray colorTable = new PdfCosArray
                    {
                        PdfNames.Indexed,
                        PdfNames.DeviceRGB,
                        new PdfCosNumber(1),
                        new PdfCosBinaryString(syncObjectLength)
                    };
                    pdfStream[PdfNames.ColorSpace] = colorTable;
                    break;
            }

            pdfStream[PdfNames.Filter] = PdfNames.FlateDecode;
            pdfStream.InternalStream = Filter.HideCommand(keywordsHandle);

            // Set only after a 32-bit decode; the alpha plane becomes an 8-bit DeviceGray soft
            // mask of the same size.
            if (childName != null)
            {
                PdfCosStream pdfSMask = new PdfCosStream();
                pdfSMask[PdfNames.Width] = new PdfCosNumber(generator);
                pdfSMask[PdfNames.Height] = new PdfCosNumber(currentManager);
                pdfSMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                pdfSMask[PdfNames.Subtype] = PdfNames.Image;
                pdfSMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                pdfSMask[PdfNames.Filter] = PdfNames.FlateDecode;
                pdfSMask.InternalStream = Filter.HideCommand(childName);
                pdfStream[PdfNames.SMask] = pdfSMask;
            }


            return pdfStream;
        }


        /// <summary>
        /// 是否Png
        /// </summary>
        internal static bool SearchGroup(Stream generator)
        {
            // Reads up to 8 bytes and advances the stream by that many. A shorter stream leaves
            // trailing zeros, which no signature byte matches, so the check fails.
            byte[] source = new byte[8];
            int read = generator.Read(source, 0, 8);
            // Portable Network Graphics signature 
            // 137 80 78 71 13 10 26 10
            if (source[0] == 0x89)
            {
                if ((source[1] == 'P') && (source[2] == 'N') && (source[3] == 'G') &&
                    (source[4] == 0x0D) && (source[5] == 0x0A) && (source[6] == 0x1A) &&
                    (source[7] == 0x0A))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
