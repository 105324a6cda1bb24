/*
 * Surface that stores one int per pixel as 0xAARRGGBB, either in a new array or in one passed in
 * by the caller. ResolveProject rearranges every pixel into 0xBBGGRRAA, optionally flattening
 * transparency onto white first. HideSolution and ReadProcessedImageLine both emit R, G, B, A
 * bytes from ints in that rearranged form. Sub-surfaces, clearing and buffer reuse work on whole
 * ints.
 */
using System;
using System.IO;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class MethodHelper : PdfIntRenderingSurface
    {
        internal MethodHelper(int width, int height) : this(0, 0, width, height)
        {
        }

        internal MethodHelper()
        {
            CleanServer(0, 0, 0, 0);
        }

        internal MethodHelper(int x, int y, int width, int height)
        {
            CleanServer(x, y, width, height);
        }

        internal MethodHelper(int[] data, int x, int y, int width, int height)
        {
            CleanPath(data, x, y, width, height);
        }

        internal override void CleanServer(int x, int y, int width, int height)
        {
            CleanPath(null, x, y, width, height);
        }

        /// <summary>
        /// Uses the caller's array as given, without checking its length; otherwise allocates width
        /// × height zeroed ints.
        /// </summary>
        internal void CleanPath(int[] data, int x, int y, int width,
            int height)
        {
            hasAlphaChannel = true;

            bitmap = data;

            if (data == null)
            {
                bitmap = new int[width*height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;

            Bounds = new BoundingBox(x, y, x + width,
                y + height);
        }

        /// <summary>
        /// Converts each 0xAARRGGBB int into 0xBBGGRRAA. With HideWindow set, alpha becomes 255 and
        /// the color is blended onto white; otherwise the bytes are only reordered, e.g. 0x11223344
        /// becomes 0x44332211.
        /// </summary>
        internal override void ResolveProject()
        {
            byte red, green, blue, alpha;

            if (HideWindow)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte) ((bitmap[i] >> 16) & 0xff);
                    green = (byte) ((bitmap[i] >> 8) & 0xff);
                    blue = (byte) (bitmap[i] & 0xff);
                    alpha = (byte) (bitmap[i] >> 24);

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            blue = green = red = 255;
                        }
                        else
                        {
                            // E.g. 0x80FF0000 (alpha 128, pure red) gives red (32640 + 32640) >> 8
                            // = 255 and green and blue 32640 >> 8 = 127, stored as 0x7F7FFFFF.
                            var background = (0x100 - alpha)*0xff; // 0xff = 255

                            red = (byte) ((alpha*red + background) >> 8);
                            green = (byte) ((alpha*green + background) >> 8);
                            blue = (byte) ((alpha*blue + background) >> 8);
                        }
                    }

                    bitmap[i] = ((blue << 24) + (green << 16) + (red << 8) +
                                 0xff);
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte) ((bitmap[i] >> 24) & 0xff);
                    red = (byte) ((bitmap[i] >> 16) & 0xff);
                    green = (byte) ((bitmap[i] >> 8) & 0xff);
                    blue = (byte) (bitmap[i] & 0xff);

                    bitmap[i] = ((blue << 24) + (green << 16) + (red << 8) +
                                 alpha);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            var surface = new MethodHelper(x, y, width, height);

            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // Copies width ints per row, starting at the source pixel relative to this
                    // surface's origin; the rectangle must lie inside these bounds.
                    Array.Copy(bitmap, (y - Bounds.Y1 + row)*Width + (x - Bounds.X1),
                        surface.bitmap,
                        row*width, width);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the color as 0xAARRGGBB, the layout before ResolveProject.
            int color = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void HideSolution(System.IO.Stream stream)
        {
            // Converts at most 8192 pixels at a time into the 32768-byte buffer, e.g. 10000 pixels
            // are written as 8192 and then 1808; an empty bitmap writes nothing.
            int chunkSize = Math.Min(8192, bitmap.Length);
            int remaining = bitmap.Length, source = 0, target = 0;
            var buffer = new byte[32768];

            while (remaining > 0)
            {
                target = 0;

                for (int i = 0; i < chunkSize; i++)
                {
                    // The shifts take bits 8–15, 16–23, 24–31 and then 0–7, so an int laid out as
                    // 0xBBGGRRAA comes out as R, G, B, A.
                    buffer[target << 2] = (byte) ((bitmap[source] >> 8) & 0xff);
                    buffer[(target << 2) + 1] = (byte) ((bitmap[source] >> 16) & 0xff);
                    buffer[(target << 2) + 2] = (byte) ((bitmap[source] >> 24) & 0xff);
                    buffer[(target << 2) + 3] = (byte) (bitmap[source] & 0xff);

                    source++;
                    target++;
                }

                stream.Write(buffer, 0, target*4);
                remaining -= chunkSize;
                chunkSize = Math.Min(8192, remaining);
            }
        }

        internal override bool OpenStream(int width, int height)
        {
            // Counts ints, one per pixel, where the byte surfaces count bytes.
            return width*height <= bitmap.Length;
        }

        internal override void ConnectFile(object data)
        {
            bitmap = (int[]) data;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies Bounds.Width ints of row y as raw bytes and moves each pixel's first byte to
            // the end; on a little-endian machine an int 0xBBGGRRAA is stored as AA, RR, GG, BB,
            // so the result is R, G, B, A.
            int lineLength = Bounds.Width << 2;

            Buffer.BlockCopy(Bitmap, y*lineLength, buffer, offset, lineLength);

            for (int i = offset; i < lineLength + offset; i += 4)
            {
                var first = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = first;
            }
        }
    }
}
