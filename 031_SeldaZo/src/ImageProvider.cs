using System.ComponentModel;
using System.IO;
using System.Windows;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Represents the bitmap in a general format that can be populated with a PDF segment.
    /// </summary>
    internal class ImageProvider : PdfIntRenderingSurface
    {
        /// <summary>
        /// Delegates to the positioned constructor with the surface placed at page origin (0, 0).
        /// </summary>
        internal ImageProvider(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Creates the new instance of this class.
        /// </summary>
        internal ImageProvider()
        {
            // Sets up a zero-sized surface with an empty pixel array, so the bitmap is never null.
            IncreaseDevice(0, 0, 0, 0);
        }

        /// <summary>
        /// Creates the new instance of this class with specified width and height.
        /// </summary>
        /// <param name="x">X coordinate of the bitmap on the page in device pixels.</param>
        /// <param name="y">Y coordinate of the bitmap on the page in device pixels.</param>
        /// <param name="width">Width of the bitmap in device pixels.</param>
        /// <param name="height">Height of the bitmap in device pixels.</param>
        internal ImageProvider(int x, int y, int width, int height)
        {
            IncreaseDevice(x, y, width, height);
        }

        /// <summary>
        /// Creates the new instance of this class for given int array with specified width and height.
        /// </summary>
        /// <param name="data">The int array.</param>
        /// <param name="x">X coordinate of the bitmap on the page in device pixels.</param>
        /// <param name="y">Y coordinate of the bitmap on the page in device pixels.</param>
        /// <param name="width">Width of the array in device pixels.</param>
        /// <param name="height">Height of the array in device pixels.</param>
        internal ImageProvider(int[] data, int x, int y, int width, int height)
        {
            // The given array is used as the pixel store itself; the caller should not keep
            // writing to it.
            ReduceMenu(data, x, y, width, height);
        }

        internal override void IncreaseDevice(int x, int y, int width, int height)
        {
            // Passing null makes ReduceMenu allocate a fresh width * height array.
            ReduceMenu(null, x, y, width, height);
        }

        /// <summary>
        /// Sets up the surface as a 4-channel BGRA int surface. Each int holds one pixel, so the
        /// array length must be at least width * height. Bounds run from (x, y) to (x + width, y +
        /// height). For example, x = 10 and width = 100 give X1 = 10 and X2 = 110.
        /// </summary>
        internal void ReduceMenu(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;

            parentName = width;
            windowCache = height;

            bitmap = data;

            if (data == null)
            {
                // A new array starts with all zeros. Clear must be called if a different
                // background is needed.
                bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + parentName, y + windowCache);
        }

        /// <summary>
        /// Changes each pixel in place from the A-R-G-B int layout to a layout with the bytes
        /// reversed. When DeployCommand is set, every pixel is also made opaque over a white
        /// background.
        /// </summary>
        internal override void BatchBuildFunction()
        {
            byte a, b, c, d;

            if (DeployCommand)
            {
                for (int i = 0; i < bitmap.Length; ++i)
                {
                    a = (byte)((bitmap[i] >> 16) & 0xff);
                    b = (byte)((bitmap[i] >> 8) & 0xff);
                    c = (byte)(bitmap[i] & 0xff);
                    d = (byte)(bitmap[i] >> 24);

                    // Fully opaque pixels keep their colour channels unchanged.
                    if (d < 255)
                    {
                        if (d == 0)
                        {
                            // A fully transparent pixel becomes pure white.
                            a = b = c = 0xff;
                        }
                        else
                        {
                            // Blends the channel with white by weight d/256: (d * channel + (256 -
                            // d) * 255) >> 8. For example, d = 128 and channel = 0 give 32640 >> 8
                            // = 127, a mid grey.
                            int x = (256 - d) * 255;
                            a = (byte)((d * a + x) >> 8);
                            b = (byte)((d * b + x) >> 8);
                            c = (byte)((d * c + x) >> 8);
                        }
                    }

                    // The blue byte moves to the top and the alpha byte is forced to 255. This
                    // runs in the default unchecked context, so a high byte of 128 or more wraps
                    // the int negative instead of throwing.
                    bitmap[i] = (c << 24) + (b << 16) + (a << 8) + 255;
                }

                return;
            }

            // With no compositing, alpha is kept and only the byte order is reversed.
            for (int i = 0; i < bitmap.Length; ++i)
            {
                d = (byte)((bitmap[i] >> 24) & 0xff);
                a = (byte)((bitmap[i] >> 16) & 0xff);
                b = (byte)((bitmap[i] >> 8) & 0xff);
                c = (byte)(bitmap[i] & 0xff);

                bitmap[i] = (c << 24) + (b << 16) + (a << 8) + d;
            }
        }

        /// <summary>
        /// Creates a compatible surface with specified position and size.
        /// </summary>
        /// <param name="width">Width of the array in device pixels.</param>
        /// <param name="height">Height of the array in device pixels.</param>
        /// <param name="x">X coordinate of the bitmap on the page in device pixels.</param>
        /// <param name="y">Y coordinate of the bitmap on the page in device pixels.</param>
        /// <param name="copyData">Value indicating whether to copy existing data into a new instance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ImageProvider v = new ImageProvider(x, y, width, height);
            if (copyData)
            {
                for (int h = 0; h < height; h++)
                {
                    // Source offsets are relative to this surface's Bounds. The requested
                    // rectangle must lie inside them, or Array.Copy throws. Rows are copied one at
                    // a time because the two surfaces have different strides (parentName and
                    // width).
                    System.Array.Copy(bitmap, (y - Bounds.Y1 + h) * parentName + (x - Bounds.X1), v.bitmap, h * width, width);
                }
            }
            return v;
        }

        /// <summary>
        /// Sets all the pixels in the image to a color specified by the arguments.
        /// </summary>
        /// <param name="r">Red color component of the fill color. Expected value range is 0 - 255.</param>
        /// <param name="g">Green color component of the fill color. Expected value range is 0 - 255.</param>
        /// <param name="b">Blue color component of the fill color. Expected value range is 0 - 255.</param>
        /// <param name="a">Alpha color component of the fill color. Expected value range is 0 - 255.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the colour in the same A-R-G-B int layout that BatchBuildFunction expects as
            // input.
            int npixel = (a << 24) + (r << 16) + (g << 8) + b;

            for (var i = 0; i < bitmap.Length; ++i) bitmap[i] = npixel;
        }

        /// <summary>
        /// Writes the pixels in chunks of 8192, four bytes per pixel, so the 32768-byte buffer is
        /// always large enough. An empty bitmap writes nothing.
        /// </summary>
        internal override void ClearView(Stream stream)
        {
            int nl0 = System.Math.Min(8192, bitmap.Length);
            var length = bitmap.Length;
            int i = 0;
            int j = 0;
            var buf = new byte[32768];

            while (length > 0)
            {
                j = 0;
                for (int k = 0; k < nl0; k++)
                {
                    // The bytes go out in the order bits 8-15, 16-23, 24-31, then 0-7. This is a
                    // rotation of the int, not a plain little-endian dump.
                    buf[4 * j] = (byte)((bitmap[i] >> 8) & 0xff);
                    buf[4 * j + 1] = (byte)((bitmap[i] >> 16) & 0xff);
                    buf[4 * j + 2] = (byte)((bitmap[i] >> 24) & 0xff);
                    buf[4 * j + 3] = (byte)(bitmap[i] & 0xff);
                    i++;
                    j++;
                }

                stream.Write(buf, 0, j * 4);

                length -= nl0;
                // Sizes the last chunk to the remaining pixels. For example, 10000 pixels are
                // written as 8192 and then 1808.
                nl0 = System.Math.Min(8192, length);
            }
        }

        internal override bool DisposeServer(int width, int height)
        {
            // True when the current array can hold a width x height image without reallocating.
            return width * height <= bitmap.Length;
        }

        internal override void AllocateAssembly(object data)
        {
            // Replaces the pixel store without checking it against Bounds. The caller must supply
            // an int[] of a matching size.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies one full row of Bounds.Width pixels starting at row y. The buffer must have
            // room for Width * 4 bytes after offset, whatever count is.
            int length = Bounds.Width * 4;

            System.Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

            // Rotates each 4-byte pixel left by one byte, so the first byte moves to the end.
            for (int i = offset; i < (length + offset); i += 4)
            {
                byte m = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = m;
            }
        }
    }
}
