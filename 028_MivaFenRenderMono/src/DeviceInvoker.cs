/*
 * Rendering surface backed by one int per pixel, packed as ARGB while drawing, as Clear shows.
 * EditFile is the single place that sets size, bounds and the backing array; every constructor
 * path goes through it. ReplaceClient rewrites the whole array into a byte-swapped layout and can
 * flatten transparency onto white. SelectPackage and ReadProcessedImageLine then emit bytes from
 * that rewritten layout. CreateCompatibleSurface copies a sub-rectangle using coordinates relative
 * to Bounds.
 */
using System;
using System.Linq;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Mono
{
    internal class DeviceInvoker : PdfIntRenderingSurface
    {
        internal DeviceInvoker(int width, int height)
            : this(0, 0, width, height)
        {

        }

        internal DeviceInvoker()
        {
            InsertAssistant(0, 0, 0, 0);
        }

        internal DeviceInvoker(int x, int y, int width, int height)
        {
            InsertAssistant(x, y, width, height);
        }

        internal DeviceInvoker(int[] pixels, int x, int y, int width, int height)
        {
            EditFile(pixels, x, y, width, height);
        }

        internal override void InsertAssistant(int x, int y, int width, int height)
        {
            EditFile(null, x, y, width, height);
        }

        /// <summary>
        /// Stores the size in node and captionMap, then allocates width * height ints when pixels
        /// is null. Bounds spans (x, y) to (x + width, y + height), so pixel (px, py) sits at index
        /// (py - y) * width + (px - x).
        /// </summary>
        internal void EditFile(int[] pixels, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;

            node = width;
            captionMap = height;
            bitmap = pixels;

            if (pixels == null)
            {
                bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + node, y + captionMap);
        }

        /// <summary>
        /// Rewrites every pixel in place from ARGB to (b &lt;&lt; 24) | (g &lt;&lt; 16) | (r
        /// &lt;&lt; 8) | a. With DisableDialog set, each pixel is also composited over white and
        /// made opaque.
        /// </summary>
        internal override void ReplaceClient()
        {
            if (DisableDialog)
            {
                for (int i = 0; i < bitmap.Length; ++i)
                {
                    byte r = (byte)(bitmap[i] >> 16 & 255);
                    byte g = (byte)(bitmap[i] >> 8 & 255);
                    byte b = (byte)(bitmap[i] & 255);
                    byte a = (byte)(bitmap[i] >> 24);

                    // Fully opaque pixels keep their colour, fully transparent ones become white,
                    // and the rest blend as (a * c + (256 - a) * 255) >> 8; for example a = 128, c
                    // = 0 gives 32640 >> 8 = 127.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            b = g = r = 255;
                        }
                        else
                        {
                            int subFill = (256 - a) * 255;

                            r = (byte)((a * r + subFill) >> 8);
                            g = (byte)((a * g + subFill) >> 8);
                            b = (byte)((a * b + subFill) >> 8);
                        }
                    }

                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; ++i)
                {
                    byte a = (byte)(bitmap[i] >> 24 & 255);
                    byte r = (byte)(bitmap[i] >> 16 & 255);
                    byte g = (byte)(bitmap[i] >> 8 & 255);
                    byte b = (byte)(bitmap[i] & 255);

                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DeviceInvoker deviceDialog = new DeviceInvoker(x, y, width, height);

            if (copyData)
            {
                for (int j = 0; j < height; ++j)
                {
                    // Source rows are offset by the requested origin minus this surface's Bounds,
                    // so x and y must lie inside this surface's bounds.
                    Array.Copy(bitmap, (y - Bounds.Y1 + j) * node + (x - Bounds.X1), deviceDialog.bitmap, j * width, width);
                }
            }

            return deviceDialog;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the colour the same way the drawing code reads pixels, alpha in the top byte.
            int argb = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; ++i)
            {
                bitmap[i] = argb;
            }
        }

        /// <summary>
        /// Streams the pixels in blocks of at most 8192, which fills the 32768-byte buffer exactly;
        /// for 10000 pixels it writes 8192 and then 1808, after which leftItems reaches 0.
        /// </summary>
        internal override void SelectPackage(System.IO.Stream stream)
        {
            int blockMax = Math.Min(8192, bitmap.Length);
            int leftItems = bitmap.Length;
            int offset = 0;
            int bufferSize = 0;
            byte[] buffer = new byte[32768];

            while (leftItems > 0)
            {
                bufferSize = 0;

                for (int i = 0; i < blockMax; ++i)
                {
                    // Bytes are taken from bits 8, 16, 24 and then 0; for a pixel in the layout
                    // ReplaceClient leaves, this yields R, G, B, A.
                    buffer[4 * bufferSize] = (byte)(bitmap[offset] >> 8 & 255);
                    buffer[4 * bufferSize + 1] = (byte)(bitmap[offset] >> 16 & 255);
                    buffer[4 * bufferSize + 2] = (byte)(bitmap[offset] >> 24 & 255);
                    buffer[4 * bufferSize + 3] = (byte)(bitmap[offset] & 255);

                    offset++;
                    bufferSize++;
                }

                stream.Write(buffer, 0, bufferSize * 4);
                leftItems = leftItems - blockMax;
                blockMax = Math.Min(8192, leftItems);
            }
        }

        internal override bool SearchDialog(int width, int height)
        {
            // Capacity test only: the area must fit in the current array, so a smaller surface can
            // reuse it.
            return width * height <= bitmap.Length;
        }

        internal override void ChangeDirectory(object data)
        {
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies row y counted from the top of the array, Bounds.Width * 4 bytes, ignoring
            // count.
            int len = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * len, buffer, offset, len);

            // Rotates each 4-byte group left by one; on a little-endian machine a pixel in
            // ReplaceClient's layout is stored as A, R, G, B, so the result is R, G, B, A.
            for (int i = offset; i < len + offset; i += 4)
            {
                byte temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
