/*
 * Holds a rectangular raster as one int per pixel, which Clear packs as alpha, red, green and blue
 * from the high byte down. Initialize sets up the buffer, either adopting a caller's array or
 * allocating a new one. RegisterMemory repacks every pixel into blue, green, red and alpha from
 * the high byte down, and composites it onto white when CleanContext is set. ClearDisk and
 * ReadProcessedImageLine produce R, G, B, A bytes from that repacked order, and
 * CreateCompatibleSurface, UpdateWindow and UncheckGroup copy out a region, size-check or swap the
 * int buffer.
 */
namespace SeldaZo
{
    using System;
    using System.IO;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;
    using System.ComponentModel;

    internal class PdfBgraIntRenderingSurface : PdfIntRenderingSurface
    {
        internal PdfBgraIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }
        internal PdfBgraIntRenderingSurface()
        {
            ListCondition(0, 0, 0, 0);
        }
        internal PdfBgraIntRenderingSurface(int x, int y, int width, int height)
        {
            ListCondition(x, y, width, height);
        }
        internal PdfBgraIntRenderingSurface(int[] pixels, int x, int y, int width, int height)
        {
            Initialize(pixels, x, y, width, height);
        }
        internal override void ListCondition(int x, int y, int width, int height)
        {
            Initialize(null, x, y, width, height);
        }
        internal void Initialize(int[] pixels, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // A non-null pixels array becomes the buffer itself without being copied, and its
            // length is not checked against width * height; only null leads to a fresh zero-filled
            // array.
            bitmap = pixels;
            if (pixels == null) {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        internal override void RegisterMemory()
        {
            byte red, green, blue, alpha;
            int inverse;
            if (CleanContext) {
                for (int i = 0;i < bitmap.Length;i++) {
                    red = (byte) ((bitmap[i] >> 0x10) & 0xFF);
                    green = (byte) ((bitmap[i] >> 0x8) & 0xFF);
                    blue = (byte) (bitmap[i] & 0xFF);
                    // Casting to byte keeps only the low 8 bits, so the sign extension of >> on
                    // pixels with alpha of 128 or more does not affect alpha.
                    alpha = (byte) (bitmap[i] >> 0x18);
                    if (alpha < 255) {
                        if (alpha == 0) {
                            blue = green = red = 255;
                        } else {
                            // The ARGB pixel 0x80000000 (alpha 128, black) gives 32640 >> 8 = 127
                            // per channel and is stored as 0x7F7F7FFF.
                            inverse = (256 - alpha) * 255;
                            red = (byte) ((alpha * red + inverse) >> 8);
                            green = (byte) ((alpha * green + inverse) >> 8);
                            blue = (byte) ((alpha * blue + inverse) >> 8);
                        }
                    }
                    // Shifting a byte of 128 or more into bits 24 to 31 makes the int negative,
                    // but the sum still carries the intended bits.
                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 0xFF;
                }
                return;
            }
            // Without CleanContext, pixels are only repacked from A, R, G, B to B, G, R, A, high
            // byte first, and alpha is kept.
            for (int j = 0;j < bitmap.Length;j++) {
                alpha = (byte) ((bitmap[j] >> 0x18) & 0xFF);
                red = (byte) ((bitmap[j] >> 0x10) & 0xFF);
                green = (byte) ((bitmap[j] >> 0x8) & 0xFF);
                blue = (byte) (bitmap[j] & 0xFF);
                bitmap[j] = (blue << 24) + (green << 16) + (red << 8) + alpha;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraIntRenderingSurface surface = new PdfBgraIntRenderingSurface(x, y, width, height);
            if (copyData) {
                // Indices here count ints, not bytes; with bounds starting at (10, 20), Width 100
                // and a request at (15, 22), the first row begins at index 205.
                for (int i = 0;i < height;i++) Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width) + (x - Bounds.X1), surface.bitmap, i * width, width);
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs alpha, red, green and blue from the high byte down, so (1, 2, 3, 255) gives
            // 0xFF010203.
            int color = (a << 0x18) + (r << 0x10) + (g << 0x8) + b;
            for (int i = 0; i < bitmap.Length; i++) bitmap[i] = color;
        }

        internal override void ClearDisk(Stream stream)
        {
            // Streams pixels in chunks of up to 8192 into a 32768-byte array; 10000 pixels go out
            // as 8192 and then 1808, and an empty bitmap writes nothing.
            int chunk = Math.Min(8192, bitmap.Length);
            int remaining = bitmap.Length;
            int index = 0;
            int written = 0;
            byte[] array = new byte[8192 * 4];
            while (remaining > 0) {
                written = 0;
                for (int i = 0;i < chunk;i++) {
                    // Takes bits 8, 16, 24 and 0 in turn, which turns the order RegisterMemory
                    // produces into R, G, B, A.
                    array[4 * written] = (byte)((bitmap[index] >> 8) & 0xFF);
                    array[(4 * written) + 1] = (byte)((bitmap[index] >> 0x10) & 0xFF);
                    array[(4 * written) + 2] = (byte)((bitmap[index] >> 0x18) & 0xFF);
                    array[(4 * written) + 3] = (byte)(bitmap[index] & 0xFF);
                    index++;
                    written++;
                }
                stream.Write(array, 0, written * 4);
                remaining -= 8192;
                chunk = Math.Min(8192, remaining);
            }
        }

        internal override bool UpdateWindow(int width, int height)
        {
            // Counts whole int pixels, so 10 by 10 needs a length of 100.
            return ((width * height) <= bitmap.Length);
        }
        internal override void UncheckGroup(object data)
        {
            // Adopts the given array as the buffer, and anything other than an int[] makes the
            // cast throw InvalidCastException.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Buffer.BlockCopy counts bytes, so row y starts at byte y * Bounds.Width * 4 of the
            // int array; on a little-endian machine an int packed B, G, R, A from the high byte
            // sits as A, R, G, B, and the one-byte left rotation yields R, G, B, A.
            int lineLength = this.Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
            for (int i = offset; i < (lineLength + offset); i += 4) {
                byte first = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = first;
            }
        }
    }
}
