/*
 * Stores a strip bitmap of four-channel pixels with alpha, as four bytes per pixel when T is byte
 * and as one packed int per pixel otherwise, with alpha in the int's top byte. Every method
 * branches on typeof(T) and casts Bitmap to byte[][] or int[][]. After rendering, PostProcess
 * reorders byte pixels and, in native format, blends partly transparent pixels onto white.
 * WriteTiffStrips and ReadProcessedImageLine then copy rows into byte buffers with their own
 * per-pixel reordering. CreateCompatibleSurface copies a sub-rectangle into a new surface of the
 * same kind, and ConvertToSoftMask builds a one-byte-per-pixel mask, but only from the int form.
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
    /// <summary>
    /// pixelSize counts Bitmap elements per pixel, not bytes: 4 in the byte form and 1 in the int
    /// form. CanReuseBuffer measures rows in that unit.
    /// </summary>
    public class PdfArgbStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
    {
        public PdfArgbStripRenderingSurface(int width, int height) :
            this(0, 0, width, height)
        {
        }

        public PdfArgbStripRenderingSurface() :
            this(0, 0, 0, 0)
        {
        }

        internal PdfArgbStripRenderingSurface(int x, int y, int width, int height) :
            this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Sets type and pixelSize from T before any allocation, then fixes the alpha flag and the
        /// channel count of 4 for both layouts. When a bitmap is supplied, it goes to the base and
        /// nothing is allocated here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfArgbStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) :
            base(bitmap, x, y, width, height)
        {
            // typeof(T) is compared at run time, so any T other than byte takes the packed int
            // layout, where each row element holds a whole pixel.
            if (typeof(T) == typeof(byte))
            {
                type = PdfRenderingSurfaceType.ArgbByte;
                pixelSize = 4;
            }
            else
            {
                type = PdfRenderingSurfaceType.ArgbInt;
                pixelSize = 1;
            }

            // With no bitmap supplied, AllocateBitmap sets up the storage and bounds for the given
            // rectangle.
            if (bitmap == null)
            {
                AllocateBitmap(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 4;
        }

        /// <summary>
        /// Adds nothing to the base allocation; the constructor calls it only when no bitmap is
        /// passed.
        /// </summary>
        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            base.AllocateBitmap(x, y, width, height);
        }

        /// <summary>
        /// Fills every pixel with one color. The byte loop steps by 4 and writes four bytes, so
        /// each row length must be a multiple of 4. The int form packs alpha, red, green and blue
        /// from the high byte to the low byte, so r = 255, g = 0, b = 0, a = 255 gives 0xFFFF0000.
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
        /// Rotates each byte pixel by one position, so the last byte moves to the front; when
        /// IsNativeFormat is set, then blends partly transparent pixels onto white and makes them
        /// opaque.
        /// </summary>
        internal override void PostProcess()
        {
            if (typeof(T) == typeof(byte))
            {
                byte r;

                var bitmap = Bitmap as byte[][];

                // The rotation must finish before the blend pass, because that pass treats byte 0
                // of each rotated pixel as alpha and bytes 1 to 3 as red, green and blue.
                for (int h = 0; h < bitmap.Length; h++)
                {
                    byte[] line = bitmap[h];
                    for (int i = 0; i < line.Length;)
                    {
                        r = line[i + 3];
                        line[i + 3] = line[i + 2];
                        line[i + 2] = line[i + 1];
                        line[i + 1] = line[i];
                        line[i] = r;
                        i += 4;
                    }
                }

                if (IsNativeFormat)
                {
                    byte a;
                    byte g;
                    byte b;
                    int c;

                    for (int j = 0; j < bitmap.Length; j++)
                    {
                        byte[] line = bitmap[j];
                        for (int i = 0; i < line.Length; i += 4)
                        {
                            a = line[i];
                            if (a < 255)
                            {
                                // A fully transparent pixel skips the arithmetic and becomes
                                // opaque white, with its alpha byte set to 255 as well.
                                if (a == 0)
                                {
                                    line[i] = line[i + 1] = line[i + 2] = line[i + 3] = 255;
                                }
                                else
                                {
                                    r = line[i + 1];
                                    g = line[i + 2];
                                    b = line[i + 3];

                                    // c is the white share of the blend, scaled by 256 so that >>
                                    // 8 divides it back out. With a = 128 and r = 0, c = 32640 and
                                    // r becomes 32640 >> 8 = 127; with r = 255 the result stays
                                    // 255.
                                    c = (256 - a) * 255;
                                    r = (byte)((a * r + c) >> 8);
                                    g = (byte)((a * g + c) >> 8);
                                    b = (byte)((a * b + c) >> 8);

                                    line[i] = 255;
                                    line[i + 1] = r;
                                    line[i + 2] = g;
                                    line[i + 3] = b;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The int form needs no reordering, so only the native-format blend runs here, and
                // it reads alpha from bits 24 to 31.
                var bitmap = Bitmap as int[][];

                if (IsNativeFormat)
                {
                    byte a;
                    byte r;
                    byte g;
                    byte b;
                    int c;

                    foreach (int[] line in bitmap)
                    {
                        for (int x = 0; x < line.Length; x++)
                        {
                            // The cast to byte keeps only the low 8 bits of each shifted value, so
                            // the channels come out without masking even when the int is negative.
                            a = (byte)(line[x] >> 24);
                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    // A zero-alpha packed pixel becomes opaque white, as in the
                                    // byte path.
                                    line[x] = unchecked((int)0xFFFFFFFF);
                                }
                                else
                                {
                                    r = (byte)(line[x] >> 16);
                                    g = (byte)(line[x] >> 8);
                                    b = (byte)line[x];

                                    c = (256 - a) * 255;
                                    r = (byte)((a * r + c) >> 8);
                                    g = (byte)((a * g + c) >> 8);
                                    b = (byte)((a * b + c) >> 8);

                                    // Rebuilds the packed value with alpha 255. Each blended
                                    // channel is at most (a * 255 + (256 - a) * 255) >> 8 = 255,
                                    // so the additions never carry into a neighboring byte.
                                    line[x] = unchecked((int)0xFF000000) + (r << 16) + (g << 8) + b;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The current storage can be reused when it has at least y rows and a first row of at
        /// least x * pixelSize elements. For x = 100 that is 400 bytes in the byte form but only
        /// 100 ints in the int form. Only row 0 is measured.
        /// </summary>
        internal override bool CanReuseBuffer(int x, int y)
        {
            T[][] bitmap = Bitmap;
            return !(bitmap.Length < y || bitmap[0].Length < x * pixelSize);
        }

        /// <summary>
        /// Builds a new surface of the same T at page position (x, y) and, when copyData is set,
        /// copies the matching rows from this surface. Source indexes are shifted by Bounds.X1 and
        /// Bounds.Y1: with Bounds.X1 = 10 and x = 15, each byte row is copied from offset 20 for
        /// width * 4 bytes. The rectangle must lie inside Bounds, or the row index or Array.Copy
        /// throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var bitmap = new PdfArgbStripRenderingSurface<T>(x, y, width, height);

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
        /// Builds a gray mask with the same position and size, from the int form only; the byte
        /// form throws NotSupportedException. With luminosity set, each mask byte is the plain
        /// average of red, green and blue, so 0x00FF8000 gives (255 + 128 + 0) / 3 = 127. Otherwise
        /// the mask byte is the alpha byte.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            if (typeof(T) == typeof(int))
            {
                var mask = new PdfGray8StripRenderingSurface(X, Y, Width, Height);
                var maskBitmap = mask.Bitmap;
                var bitmap = Bitmap as int[][];

                if (luminosity)
                {
                    for (int i = 0; i < Height; i++)
                    {
                        for (int j = 0; j < Width; j++)
                        {
                            maskBitmap[i][j] = (byte)((((bitmap[i][j] & 0xFF0000) >> 16) + ((bitmap[i][j] & 0xFF00) >> 8) + (bitmap[i][j] & 0xFF)) / 3);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Height; i++)
                    {
                        for (int j = 0; j < Width; j++)
                        {
                            // Masking with the uint 0xFF000000 widens the operation to long, so
                            // the shift yields 0 to 255 even when the int is negative.
                            maskBitmap[i][j] = (byte)((bitmap[i][j] & 0xFF000000) >> 24);
                        }
                    }
                }

                return mask;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes each row as its own uncompressed strip of Width * 4 bytes and records the stream
        /// position in lineOffsets[y] and the byte count in lineLengths[y], so both arrays need at
        /// least Height entries. Rows pass through one reused buffer, which leaves the bitmap
        /// itself unchanged.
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

                    // Moves byte 0 of each pixel to the end, which undoes the PostProcess
                    // rotation: the alpha that PostProcess put first goes last.
                    for (int x = 0; x < width; x += 4)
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
            else
            {
                var bitmap = Bitmap as int[][];
                for (int y = 0; y < Height; y++)
                {
                    // Buffer.BlockCopy copies the ints in memory order. On a little-endian
                    // platform 0xAARRGGBB lands as bytes B, G, R, A, and swapping bytes 0 and 2
                    // gives R, G, B, A.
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
        }

        /// <summary>
        /// Fills buffer starting at offset with one row in the same RGBA byte order that
        /// WriteTiffStrips writes. count is not used.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // buffer must have room for Bounds.Width * 4 bytes after offset.
            int width = Bounds.Width * 4;
            byte temp;

            if (typeof(T) == typeof(byte))
            {
                var bitmap = Bitmap as byte[][];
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
            else
            {
                var bitmap = Bitmap as int[][];
                Buffer.BlockCopy(bitmap[y], 0, buffer, offset, width);

                for (int i = offset; i < width + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = temp;
                }
            }
        }
    }
}
