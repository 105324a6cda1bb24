using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Xamarin.Mac;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Int surface with one int per pixel, typed as BgraInt.
    /// </summary>
    internal class PartitionSerializer : PdfIntRenderingSurface
    {
        internal PartitionSerializer(int width, int height) : this(0, 0, width, height)
        {
        }

        internal PartitionSerializer()
        {
            TestStub(0, 0, 0, 0);
        }

        internal PartitionSerializer(int x, int y, int width, int height)
        {
            TestStub(x, y, width, height);
        }

        internal PartitionSerializer(int[] pixels, int x, int y, int width,
                                    int height)
        {
            OpenStream(pixels, x, y, width, height);
        }

        internal override void TestStub(int x, int y, int width, int height)
        {
            OpenStream(null, x, y, width, height);
        }

        /// <summary>
        /// A non-null pixels array is used directly as the bitmap. Null allocates width*height
        /// zeroed ints.
        /// </summary>
        internal void OpenStream(int[] pixels, int x, int y, int width,
                                int height)
        {
            hasAlphaChannel = true;
            bitmap = pixels;
            if (pixels == null)
            {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + width, y+ height);
        }

        /// <summary>
        /// Reads each int as A, R, G, B from the high bits down and rewrites it as B, G, R, A from
        /// the high bits down. With EnableMemory, alpha is blended onto white and the stored alpha
        /// becomes 0xFF.
        /// </summary>
        internal override void PrintActivity()
        {
            byte r, g, b, a;
            if (EnableMemory)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    // The cast to byte keeps only the low 8 bits, so sign extension from the shift
                    // has no effect.
                    a = (byte)(bitmap[i] >> 24);

                    if (a < 0xFF)
                    {
                        if (a == 0)
                        {
                            b = g = r = 0xFF;
                        }
                        else
                        {
                            // Same white blend as the byte surfaces. For example, a=64 and r=200
                            // gives (12800 + 192*255) >> 8 = 241.
                            int bgReverseAlpha = (0x100 - a) * 0xFF;

                            r = (byte)((a * r + bgReverseAlpha) >> 8);
                            g = (byte)((a * g + bgReverseAlpha) >> 8);
                            b = (byte)((a * b + bgReverseAlpha) >> 8);
                        }
                    }

                    // b << 24 can set the sign bit. The four fields do not overlap, so adding them
                    // gives the same bits as OR.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 0xFF;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);

                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        /// <summary>
        /// Creates a new rendering surface with its position and dimensions relative to the current rendering surface, optionally copying pixels from the current surface.
        /// </summary>
        /// <param name="x">The x-coordinate of the created rendering surface.</param>
        /// <param name="y">The y-coordinate of the created rendering surface.</param>
        /// <param name="width">The width of the created rendering surface.</param>
        /// <param name="height">The height of the created rendering surface.</param>
        /// <param name="copyData">Flag indicating whether to copy pixel data from the current rendering surface to the created rendering surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PartitionSerializer(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets count ints, one per pixel. The rectangle must lie within this
                    // surface's bounds.
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), surface.bitmap, i * width, width);
                }
            }
            return surface;
        }

        /// <summary>
        /// Clears the current transparency group with the specified background color.
        /// </summary>
        /// <param name="r">The red value of the background color.</param>
        /// <param name="g">The green value of the background color.</param>
        /// <param name="b">The blue value of the background color.</param>
        /// <param name="a">The alpha value of the background color.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs A, R, G, B from the high byte down.
            int abgr = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = abgr;
            }
        }

        internal override void ToggleForm(Stream stream)
        {
            // Streams in chunks of up to 8192 pixels, which is 32768 bytes. An empty bitmap writes
            // nothing.
            var limit = Math.Min(8192, bitmap.Length);
            var remaining = bitmap.Length;
            var bitmapIndex = 0;
            var resultIndex = 0;
            var resultBuffer = new byte[32768];
            while (remaining > 0)
            {
                resultIndex = 0;
                for (var i = 0; i < limit; i++)
                {
                    // Each pixel is written as bits 8-15, 16-23, 24-31, then 0-7.
                    resultBuffer[4 * resultIndex] = (byte)((bitmap[bitmapIndex] >> 8) & 0xFF);
                    resultBuffer[4 * resultIndex + 1] = (byte)((bitmap[bitmapIndex] >> 16) & 0xFF);
                    resultBuffer[4 * resultIndex + 2] = (byte)((bitmap[bitmapIndex] >> 24) & 0xFF);
                    resultBuffer[4 * resultIndex + 3] = (byte)(bitmap[bitmapIndex] & 0xFF);
                    bitmapIndex++;
                    resultIndex++;
                }
                stream.Write(resultBuffer, 0, resultIndex * 4);
                remaining -= limit;
                // The last chunk may be shorter, and the loop ends when remaining reaches 0.
                limit = Math.Min(8192, remaining);
            }
        }

        internal override bool AllocateResource(int width, int height)
        {
            return width * height <= bitmap.Length;
        }

        internal override void AllocateReference(object data)
        {
            bitmap = (int[])data;
        }

        /// <summary>
        /// Reads the processed image line at the specified index.
        /// </summary>
        /// <param name="y">The line index.</param>
        /// <param name="buffer">The buffer to read image data into.</param>
        /// <param name="offset">The buffer offset.</param>
        /// <param name="count">The number of bytes to read.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Buffer.BlockCopy uses byte offsets on the int array, so the bytes of each int arrive
            // in machine order. count is not used.
            var lenLine = Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * lenLine, buffer, offset, lenLine);

            byte b;
            for (var i = offset; i < lenLine + offset; i += 4)
            {
                // Rotates each pixel's bytes left by one, moving byte 0 to the end.
                b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
