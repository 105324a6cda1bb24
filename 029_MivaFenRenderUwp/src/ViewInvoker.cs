/*
 * A surface holding one int per pixel in a flat row-major array of currentNames by cancelHandle
 * entries. Pixels are written as ARGB ints. GenerateSelection reorders each int so blue sits in
 * the top byte and alpha or 255 in the bottom, after compositing over white when ChangeConnection
 * is set. ChangeTeltanex and ReadProcessedImageLine turn that layout into red, green, blue, alpha
 * bytes. Every constructor ends in CleanTemplate, which sets size, bounds and storage together.
 */
namespace MivaFen.Render.Uwp
{
    using System;
    using System.IO;
    using System.Linq;
    using System.ComponentModel;
    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ViewInvoker : PdfIntRenderingSurface
    {
        internal ViewInvoker(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal ViewInvoker()
        {
            HideEmulator(0, 0, 0, 0);
        }

        internal ViewInvoker(int x, int y, int width, int height)
        {
            HideEmulator(x, y, width, height);
        }

        internal ViewInvoker(int[] data, int x, int y, int width, int height)
        {
            CleanTemplate(data, x, y, width, height);
        }

        internal override void HideEmulator(int x, int y, int width, int height)
        {
            CleanTemplate(null, x, y, width, height);
        }

        /// <summary>
        /// Uses the given array itself as the bitmap, or allocates width * height ints when none is
        /// given. Bounds spans x to x + width and y to y + height.
        /// </summary>
        internal void CleanTemplate(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            currentNames = width;
            cancelHandle = height;
            bitmap = data;
            if (data == null)
            {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + currentNames, y + cancelHandle);
        }

        internal override void GenerateSelection()
        {
            byte alpha, blue, green, red;
            // Composites each pixel over white and makes it opaque. Alpha 0 turns white; alpha 128
            // with red 0 gives (0 + 128 * 255) >> 8 = 127.
            if (ChangeConnection)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte)((bitmap[i] >> 16) & 255);
                    green = (byte)((bitmap[i] >> 8) & 255);
                    blue = (byte)((bitmap[i]) & 255);
                    alpha = (byte)((bitmap[i] >> 24));
                    if (alpha < 255)
                    {
                        if (0 == alpha)
                        {
                            red = blue = green = 255;
                        }
                        else
                        {
                            int a = (256 - alpha) * 255;
                            red = (byte)((alpha * red + a) >> 8);
                            green = (byte)((alpha * green + a) >> 8);
                            blue = (byte)((alpha * blue + a) >> 8);
                        }
                    }
                    // Stores blue in the highest byte, then green and red, with 255 in the low
                    // byte.
                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 255;
                }

                return;
            }

            // Only the byte order changes here, and alpha moves to the low byte.
            for (int i = 0; i < bitmap.Length; i++)
            {
                alpha = (byte)((bitmap[i] >> 24) & 255);
                red = (byte)((bitmap[i] >> 16) & 255);
                green = (byte)((bitmap[i] >> 8) & 255);
                blue = (byte)((bitmap[i]) & 255);
                bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + (alpha);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ViewInvoker surface = new ViewInvoker(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source rows are currentNames ints apart and destination rows are width ints
                    // apart. Offsets are taken from the Bounds origin.
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * currentNames + (x - Bounds.X1), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int v = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = v;
            }
        }

        internal override void ChangeTeltanex(Stream stream)
        {
            // Writes at most 8192 pixels per chunk through one 32 KiB buffer; an empty bitmap
            // writes nothing.
            int chunkPixelsCount = Math.Min(8192, bitmap.Length);
            int pixelsToCopy = bitmap.Length;
            int k = 0;
            int q = 0;
            byte[] values = new byte[4 * 8192];
            while (pixelsToCopy > 0)
            {
                q = 0;
                for (int i = 0; i < chunkPixelsCount; i++)
                {
                    // Bytes are taken from bits 8, 16, 24 and then 0, so a pixel laid out by
                    // GenerateSelection comes out as red, green, blue, alpha.
                    values[4 * q] = (byte)((bitmap[k] >> 8) & 255);
                    values[4 * q + 1] = (byte)((bitmap[k] >> 16) & 255);
                    values[4 * q + 2] = (byte)((bitmap[k] >> 24) & 255);
                    values[4 * q + 3] = (byte)((bitmap[k]) & 255);
                    k++;
                    q++;
                }

                stream.Write(values, 0, q * 4);

                pixelsToCopy -= chunkPixelsCount;
                chunkPixelsCount = Math.Min(8192, pixelsToCopy);
            }
        }

        internal override bool OrderDockingPane(int width, int height)
        {
            // Compares only the total pixel count with the array length.
            return width * height <= bitmap.Length;
        }

        internal override void OrderNode(object data)
        {
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width_component_count = Bounds.Width * 4;

            // Copies width * 4 bytes of row y from the int array in memory byte order.
            Buffer.BlockCopy(Bitmap, y * width_component_count, buffer, offset, width_component_count);
            byte b;
            // Rotates each four-byte group left by one byte. On little-endian platforms a
            // GenerateSelection pixel sits in memory as alpha, red, green, blue and comes out as
            // red, green, blue, alpha.
            for (int i = offset; i < width_component_count + offset; i += 4)
            {
                b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
