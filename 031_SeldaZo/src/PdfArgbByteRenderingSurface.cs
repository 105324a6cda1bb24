/*
 * Holds a rectangular raster as a flat byte array with four bytes per pixel in A, R, G, B order,
 * row after row, with a stride of Width * 4. Every constructor ends in ListCondition, which sets
 * up the buffer, flags and bounds. ConvertFromRgba reorders RGBA data into this layout and, when
 * CleanContext is set, flattens translucent pixels onto white. ClearDisk and
 * ReadProcessedImageLine go the other way and emit R, G, B, A bytes, while
 * CreateCompatibleSurface, UpdateWindow and UncheckGroup copy out a region, size-check or swap the
 * buffer.
 */
namespace SeldaZo
{
    using System;
    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class PdfArgbByteRenderingSurface : PdfByteRenderingSurface
    {
        internal PdfArgbByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }
        internal PdfArgbByteRenderingSurface()
        {
            ListCondition(0, 0, 0, 0);
        }
        internal PdfArgbByteRenderingSurface(int x, int y, int width, int height)
        {
            ListCondition(x, y, width, height);
        }
        /// <summary>
        /// Allocates a zero-filled buffer of width * height * 4 bytes with bounds from (x, y) to (x
        /// + width, y + height); for (5, 5, 10, 2) that is 80 bytes and bounds 5,5 to 15,7, while
        /// the parameterless constructor's zeros give an empty array.
        /// </summary>
        internal override void ListCondition(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        /// <summary>
        /// Creates count SolutionSerializer objects, each bound to this surface, and stores them in
        /// generatorDisposed; the array is created as SolutionSerializer[] though typed
        /// OutlineResolver[], so by array covariance only SolutionSerializer instances fit in it.
        /// </summary>
        internal override void TestAssembly(int count)
        {
            PdfArgbByteRenderingSurface surface = this;
            OutlineResolver[] resolvers = new SolutionSerializer[count];
            surface.generatorDisposed = resolvers;
            for (int i = 0; i < count; i++) {
                generatorDisposed[i] = new SolutionSerializer(this);
            }
        }
        public override void ConvertFromRgba()
        {
            // Each pixel is rotated from R, G, B, A to A, R, G, B, with alpha held in temp so it
            // survives until it lands in byte 0.
            byte temp;
            for (int i = 0;i < bitmap.Length;i += 4) {
                temp = bitmap[i + 3];
                // Alpha RRGGBB                 <- RGBA
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = temp;
            }
            // This pass reads alpha from byte 0, so it only works after the reorder above.
            if (CleanContext) {
                byte red, green, blue, alpha;
                int inverse;
                for (int i = 0;i < bitmap.Length;i += 4) {
                    alpha = bitmap[i];
                    // Opaque pixels are left alone, and fully transparent ones become opaque
                    // white.
                    if (alpha < 255) {
                        if (alpha == 0) {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        } else {
                            red = bitmap[i + 1];
                            green = bitmap[i + 2];
                            // colors are in range 0..255, multiply with alpha and shift to the right 8 bits, this mean action equals to dividing color value with 256.
                            blue = bitmap[i + 3];
                            // Composites onto white as (alpha * c + (256 - alpha) * 255) >> 8; for
                            // alpha 128, a channel of 0 gives 32640 >> 8 = 127 and a channel of
                            // 255 gives 65280 >> 8 = 255, so every result fits a byte.
                            inverse = (256 - alpha) * 255;
                            red = (byte) ((alpha * red + inverse) >> 8);
                            green = (byte) ((alpha * green + inverse) >> 8);
                            blue = (byte) ((alpha * blue + inverse) >> 8);
                            bitmap[i] = 255;
                            bitmap[i + 1] = red;
                            bitmap[i + 2] = green;
                            bitmap[i + 3] = blue;
                        }
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbByteRenderingSurface surface = new PdfArgbByteRenderingSurface(x, y, width, height);
            if (copyData) {
                for (int i = 0;i < height;i++) {
                    // Offsets are taken relative to Bounds.X1 and Bounds.Y1 with this surface's
                    // Width as stride, so the request must lie inside these bounds; with bounds
                    // starting at (10, 20), Width 100 and a request at (15, 22), the first row is
                    // read from byte ((2 * 100) + 5) * 4 = 820.
                    Array.Copy(bitmap, ((((y - Bounds.Y1) + i) * Width) + (x - Bounds.X1)) * 4, surface.bitmap, (i * width) * 4, width * 4);
                }
            }
            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the four arguments into bytes 0 to 3 of each pixel in the order given.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i+1] = g;
                bitmap[i+2] = b;
                bitmap[i+3] = a;
            }
        }

        internal override void ClearDisk(Stream stream)
        {
            byte[] buffer = new byte[4 * Width]; // One line.
            int bitmapPosition = 0; // Current index in byte array.
            // Writes Height rows of 4 * Width bytes, reusing one row buffer and reordering each
            // pixel from A, R, G, B to R, G, B, A.
            for (int j = 0; j < Height; j++)
            {
                bitmapPosition = 4 * j * Width;
                for (int k = 0; k < Width; k++)
                {
                    // Alpha R G B
                    // A R G B <-
                    buffer[4 * k] = bitmap[bitmapPosition + 1];
                    buffer[4 * k + 1] = bitmap[bitmapPosition + 2];
                    buffer[4 * k + 2] = bitmap[bitmapPosition + 3];
                    buffer[4 * k + 3] = bitmap[bitmapPosition];
                    bitmapPosition = bitmapPosition + 4;
                }
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool UpdateWindow(int width, int height)
        {
            // True when the existing buffer holds width * height pixels of 4 bytes; 10 by 10 needs
            // 400 bytes.
            return (((width * height) * 4) <= bitmap.Length);
        }
        internal override void UncheckGroup(object data)
        {
            // Adopts the given array as the pixel buffer, and anything other than a byte[] makes
            // the cast throw InvalidCastException.
            bitmap = (byte[])data;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Fast block copy from memory.
            int i = Bounds.Width * 4;
            // Copies row y, with a stride of Bounds.Width * 4 bytes, into buffer at offset, and
            // then rotates each pixel one byte left so that A, R, G, B becomes R, G, B, A.
            System.Buffer.BlockCopy(Bitmap, y * i, buffer, offset, i);
            // Convert ARGB to RGBA format.
            byte alpha;
            for (int j = offset;j < i + offset;j += 4) {
                alpha = buffer[j];
                buffer[j] = buffer[j + 1];
                buffer[j + 1] = buffer[j + 2];
                buffer[j + 2] = buffer[j + 3];
                buffer[j + 3] = alpha;
            }
        }
    }
}
