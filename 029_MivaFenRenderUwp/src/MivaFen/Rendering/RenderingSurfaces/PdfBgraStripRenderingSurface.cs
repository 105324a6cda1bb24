/*
 * Stores a strip bitmap of four-channel pixels with alpha, as four bytes per pixel when T is byte
 * and as one packed int per pixel otherwise, with the int's alpha in its top byte. Every method
 * branches on typeof(T) and casts Bitmap to byte[][] or int[][]. PostProcess reorders the pixels
 * and, in native format, blends partly transparent ones onto white. WriteTiffStrips and
 * ReadProcessedImageLine then reorder each row again into a byte buffer, with matching code for
 * each layout. CreateCompatibleSurface copies a sub-rectangle into a new surface of the same T.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBgraStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
    {
        public PdfBgraStripRenderingSurface(int width, int height) :
            this(0, 0, width, height)
        {
        }

        public PdfBgraStripRenderingSurface() :
            this(0, 0, 0, 0)
        {
        }

        internal PdfBgraStripRenderingSurface(int x, int y, int width, int height) :
            this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Chooses type and pixelSize from T, allocates only when no bitmap is passed, and sets
        /// four channels with alpha for both layouts. pixelSize counts Bitmap elements per pixel: 4
        /// bytes or 1 int.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBgraStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) :
            base(bitmap, x, y, width, height)
        {
            if (typeof(T) == typeof(byte))
            {
                type = PdfRenderingSurfaceType.BgraByte;
                pixelSize = 4;
            }
            else
            {
                type = PdfRenderingSurfaceType.BgraInt;
                pixelSize = 1;
            }

            if (bitmap == null)
            {
                AllocateBitmap(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 4;
        }

        /// <summary>
        /// Adds nothing to the base allocation.
        /// </summary>
        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            base.AllocateBitmap(x, y, width, height);
        }

        /// <summary>
        /// Byte pixels are written r, g, b, a in that order with a step of 4, so row lengths must
        /// be multiples of 4. The int value packs alpha, red, green and blue from the high byte to
        /// the low byte, so r = 0, g = 0, b = 255, a = 128 gives 0x800000FF.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            if (typeof(T) == typeof(byte))
            {
                var bitmap = Bitmap as byte[][];
                foreach (byte[] line in bitmap)
                {
                    for (int i = 0; i < line.Length;)
                    {
                        line[i] = r;
                        line[i + 1] = g;
                        line[i + 2] = b;
                        line[i + 3] = a;

                        i += 4;
                    }
                }
            }
            else
            {
                var bitmap = Bitmap as int[][];
                var c = a << 24 | r << 16 | g << 8 | b;
                foreach (int[] line in bitmap)
                {
                    for (int i = 0; i < line.Length; i++)
                    {
                        line[i] = c;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps bytes 0 and 2 of every byte pixel. When IsNativeFormat is set, partly transparent
        /// pixels are first blended onto white, opaque pixels only get the swap, and alpha ends at
        /// 255. The int path reverses the byte order of each packed value.
        /// </summary>
        internal override void PostProcess()
        {
            byte a;
            byte b;
            byte c;
            byte d;
            int e;

            if (typeof(T) == typeof(byte))
            {
                var bitmap = Bitmap as byte[][];

                // In the byte layout, alpha is read from byte 3 and the color bytes from bytes 0
                // to 2.
                if (IsNativeFormat)
                {
                    for (int i = 0; i < bitmap.Length; i++)
                    {
                        var line = bitmap[i];
                        for (int j = 0; j < line.Length; j += 4)
                        {
                            a = line[j + 3];
                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    line[j] = line[j + 1] = line[j + 2] = line[j + 3] = 255;
                                }
                                else
                                {
                                    b = line[j];
                                    c = line[j + 1];
                                    d = line[j + 2];

                                    // e is the white part of the blend, scaled by 256. With a = 64
                                    // and a channel value of 200, e = 192 * 255 = 48960 and the
                                    // channel becomes (12800 + 48960) >> 8 = 241.
                                    e = (256 - a) * 255;
                                    b = (byte)((a * b + e) >> 8);
                                    c = (byte)((a * c + e) >> 8);
                                    d = (byte)((a * d + e) >> 8);

                                    // Writing d to byte 0 and b to byte 2 performs the swap of
                                    // bytes 0 and 2 in the same step as the blend.
                                    line[j] = d;
                                    line[j + 1] = c;
                                    line[j + 2] = b;
                                    line[j + 3] = 255;
                                }
                            }
                            else
                            {
                                // Opaque pixels keep their values and only get the swap.
                                d = line[j + 2];
                                line[j + 2] = line[j];
                                line[j] = d;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < bitmap.Length; i++)
                    {
                        var line = bitmap[i];
                        for (int j = 0; j < line.Length; j += 4)
                        {
                            d = line[j + 2];
                            line[j + 2] = line[j];
                            line[j] = d;
                        }
                    }
                }
            }
            else
            {
                byte b1;
                byte c1;
                byte d1;

                var bitmap = Bitmap as int[][];

                if (IsNativeFormat)
                {
                    for (int i = 0; i < bitmap.Length; i++)
                    {
                        var line = bitmap[i];
                        for (int j = 0; j < line.Length; j++)
                        {
                            // All four bytes are split out before the alpha test, so opaque pixels
                            // fall through unchanged to the rebuild below.
                            b1 = (byte)((line[j] >> 16) & 0xFF);
                            c1 = (byte)((line[j] >> 8) & 0xFF);
                            d1 = (byte)(line[j] & 0xFF);
                            a = (byte)(line[j] >> 24);
                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    d1 = c1 = b1 = 0xFF;
                                }
                                else
                                {
                                    e = (256 - a) * 255;
                                    b1 = (byte)((a * b1 + e) >> 8);
                                    c1 = (byte)((a * c1 + e) >> 8);
                                    d1 = (byte)((a * d1 + e) >> 8);
                                }
                            }

                            // Rebuilds the int with the three color bytes in reversed order and
                            // 255 in the low byte, so alpha moves from the top byte to the bottom.
                            // For example, 0x80FF0000 (a = 128) blends to 255, 127 and 127 and
                            // comes out as 0x7F7FFFFF.
                            line[j] = (d1 << 24) + (c1 << 16) + (b1 << 8) + 0xFF;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < bitmap.Length; i++)
                    {
                        var line = bitmap[i];
                        for (int j = 0; j < line.Length; j++)
                        {
                            d = (byte)((line[j] >> 24) & 0xFF);
                            b1 = (byte)((line[j] >> 16) & 0xFF);
                            c1 = (byte)((line[j] >> 8) & 0xFF);
                            d1 = (byte)(line[j] & 0xFF);
                            // Without native format, the packed value is fully byte-reversed, so
                            // 0x11223344 becomes 0x44332211.
                            line[j] = (d1 << 24) + (c1 << 16) + (b1 << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reuse requires at least y rows and a first row of x * pixelSize elements: 4 * x bytes in
        /// the byte form, or x ints in the int form.
        /// </summary>
        internal override bool CanReuseBuffer(int x, int y)
        {
            T[][] bitmap = Bitmap;
            return !(bitmap.Length < y || bitmap[0].Length < x * pixelSize);
        }

        /// <summary>
        /// Row i of the copy comes from source row y - Bounds.Y1 + i, starting at pixel x -
        /// Bounds.X1 (times 4 in the byte form). The rectangle must lie within Bounds, or the
        /// indexing or Array.Copy throws.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var bitmap = new PdfBgraStripRenderingSurface<T>(x, y, width, height);

            if (copyData)
            {
                if (typeof(T) == typeof(byte))
                {
                    var sourceBitmap = Bitmap as byte[][];
                    var destinationBitmap = bitmap.Bitmap as byte[][];

                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(sourceBitmap[y - Bounds.Y1 + i], (x - Bounds.X1) * 4, destinationBitmap[i], 0, width * 4);
                    }
                }
                else
                {
                    var sourceBitmap = Bitmap as int[][];
                    var destinationBitmap = bitmap.Bitmap as int[][];

                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(sourceBitmap[y - Bounds.Y1 + i], x - Bounds.X1, destinationBitmap[i], 0, width);
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Writes each row as an uncompressed strip of Width * 4 bytes through a reused buffer and
        /// records its position and length in lineOffsets[y] and lineLengths[y]. The byte form
        /// swaps bytes 0 and 2 back, and the int form moves byte 0 of each four-byte group to the
        /// end.
        /// </summary>
        internal override void WriteTiffStrips(Stream outputStream, int[] lineOffsets, int[] lineLengths)
        {
            int width = Width * 4;
            byte temp;
            var buffer = new byte[width];

            if (typeof(T) == typeof(byte))
            {
                var bitmap = Bitmap as byte[][];
                for (int y = 0; y < Height; y++)
                {
                    Buffer.BlockCopy(bitmap[y], 0, buffer, 0, width);

                    for (int x = 0; x < buffer.Length; x += 4)
                    {
                        temp = buffer[x + 2];
                        buffer[x + 2] = buffer[x];
                        buffer[x] = temp;
                    }

                    lineOffsets[y] = (int)outputStream.Position;
                    outputStream.Write(buffer, 0, width);
                    lineLengths[y] = width;
                }
            }
            else
            {
                var bitmap = Bitmap as int[][];
                for (int y = 0; y < Height; y++)
                {
                    // Buffer.BlockCopy copies the ints in memory order, so the bytes seen here
                    // depend on platform byte order. On a little-endian platform, 0x44332211 is
                    // laid out as 11 22 33 44, and the rotation gives 22 33 44 11.
                    Buffer.BlockCopy(bitmap[y], 0, buffer, 0, width);

                    for (int x = 0; x < buffer.Length; x += 4)
                    {
                        temp = buffer[x];
                        buffer[x] = buffer[x + 1];
                        buffer[x + 1] = buffer[x + 2];
                        buffer[x + 2] = buffer[x + 3];
                        buffer[x + 3] = temp;
                    }

                    lineOffsets[y] = (int)outputStream.Position;
                    outputStream.Write(buffer, 0, width);
                    lineLengths[y] = width;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies Bounds.Width * 4 bytes of row y into buffer at offset and applies the same
            // reordering as WriteTiffStrips for each layout. count is not read.
            int width = Bounds.Width * 4;
            byte temp;

            if (typeof(T) == typeof(byte))
            {
                var bitmap = Bitmap as byte[][];
                Buffer.BlockCopy(bitmap[y], 0, buffer, offset, width);

                for (int i = offset; i < width + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = temp;
                }
            }
            else
            {
                var bitmap = Bitmap as int[][];
                Buffer.BlockCopy(bitmap[y], 0, buffer, offset, width);

                for (int i = offset; i < width + offset; i += 4)
                {
                    temp = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = temp;
                }
            }
        }
    }
}
