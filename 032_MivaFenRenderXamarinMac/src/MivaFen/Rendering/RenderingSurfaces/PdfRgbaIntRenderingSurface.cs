using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Xamarin.Mac;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a surface on which PDF content can be rendered with 4 100% opaque channels in each pixel.
    /// The order of channels is R, G, B, A.
    /// </summary>
    public class PdfRgbaIntRenderingSurface : PdfIntRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfRgbaIntRenderingSurface class.
        /// </summary>
        public PdfRgbaIntRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }


        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfRgbaIntRenderingSurface class.
        /// </summary>
        public PdfRgbaIntRenderingSurface()
        {
            TestStub(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfRgbaIntRenderingSurface class.
        /// </summary>
        /// <param name="bitmap">The bitmap bytes of the surface.</param>
        /// <param name="x">X coordinate of the surface.</param>
        /// <param name="y">Y coordinate of the surface.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRgbaIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            OpenStream(bitmap, x, y, width, height);
        }

        internal PdfRgbaIntRenderingSurface(int x, int y, int width, int height)
        {
            TestStub(x, y, width, height);
        }

        internal override void TestStub(int x, int y, int width, int height)
        {
            // Always passes a fresh array, so OpenStream never sees null from this path.
            OpenStream(new int[width * height], x, y, width, height);
        }

        /// <summary>
        /// A non-null pixels array is used directly. Null allocates width*height zeroed ints.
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
            type = PdfRenderingSurfaceType.RgbaInt;
            Bounds = new BoundingBox(x, y, x + width,
                                     y + height);
        }

        /// <summary>
        /// Reads A, R, G, B from the high bits down and writes R, G, B, A from the high bits down.
        /// With EnableMemory, a fully transparent pixel becomes opaque white. A partly transparent
        /// pixel is blended but keeps its alpha value.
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
                    a = (byte)((bitmap[i] >> 24) & 0xFF);

                    if (a < 0xFF)
                    {
                        if (a == 0)
                        {
                            a = b = g = r = 0xFF;
                        }
                        else
                        {
                            int bgReverseAlpha = (0x100 - a) * 0xFF;

                            r = (byte)((a * r + bgReverseAlpha) >> 8);
                            g = (byte)((a * g + bgReverseAlpha) >> 8);
                            b = (byte)((a * b + bgReverseAlpha) >> 8);
                        }
                    }

                    // The fields do not overlap, so the addition gives the same bits as OR even
                    // when r sets the sign bit.
                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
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

                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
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
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PdfRgbaIntRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets count ints. The rectangle must lie within this surface's bounds.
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
            // Chunks of up to 8192 pixels (32768 bytes). The last chunk may be shorter.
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
                    // Writes the low byte first, from bits 0-7 up to bits 24-31.
                    resultBuffer[4 * resultIndex] = (byte)(bitmap[bitmapIndex] & 0xFF);
                    resultBuffer[4 * resultIndex + 1] = (byte)((bitmap[bitmapIndex] >> 8) & 0xFF);
                    resultBuffer[4 * resultIndex + 2] = (byte)((bitmap[bitmapIndex] >> 16) & 0xFF);
                    resultBuffer[4 * resultIndex + 3] = (byte)((bitmap[bitmapIndex] >> 24) & 0xFF);
                    bitmapIndex++;
                    resultIndex++;
                }
                stream.Write(resultBuffer, 0, resultIndex * 4);
                remaining -= limit;
                limit = Math.Min(8192, remaining);
            }
        }

        internal override bool AllocateResource(int width, int height)
        {
            return width * height <= bitmap.Length;
        }
        
        internal override void AllocateReference(object data)
        {
            bitmap = (int[]) data;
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
            // count is not used. One row is copied with its bytes in machine order.
            var lenLine = Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * lenLine, buffer, offset, lenLine);

            byte b;
            for (var i = offset; i < lenLine + offset; i += 4)
            {
                // Swaps bytes 0 with 3 and 1 with 2, which reverses each pixel's byte order.
                b = buffer[i + 3];
                buffer[i + 3] = buffer[i];
                buffer[i] = b;

                b = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = b;
            }
        }
    }
}
