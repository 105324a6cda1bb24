/*
 * A rendering surface whose pixels sit in one int array, one int per pixel, packed as ARGB with
 * alpha in the top byte when cleared. PrintView, which every constructor reaches, sets the type
 * and bounds and either adopts a given array or allocates one. FreeComponent reorders each int in
 * place to (b << 24) | (g << 16) | (r << 8) | a, optionally flattening it onto white first.
 * DeployNetwork then writes bytes from that layout in red, green, blue, alpha order.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class OptionsLoader : MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface
    {
        internal OptionsLoader(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal OptionsLoader()
        {
            this.SortBookmark(0, 0, 0, 0);
        }

        internal OptionsLoader(int x, int y, int width, int height)
        {
            this.SortBookmark(x, y, width, height);
        }

        internal OptionsLoader(int[] pixels, int x, int y, int width, int height)
        {
            // Adopts the given array without copying, so later writes to the surface show up in
            // the caller's array.
            this.PrintView(pixels, x, y, width, height);
        }

        internal override void SortBookmark(int x, int y, int width, int height)
        {
            this.PrintView(null, x, y, width, height);
        }

        internal void PrintView(int[] pixels, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = pixels;
            if (pixels == null)
            {
                // Allocates width × height ints; a zero size gives an empty array.
                this.bitmap = new int[width * height];
            }
            this.channelCount = 4;
            this.type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void FreeComponent()
        {
            byte r, g, b, a;
            // With this flag set, partly transparent pixels are composited onto white and alpha is
            // forced to 255.
            if (this.ShowTreeNode)
            {
                int temp;
                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    r = (byte)((this.bitmap[i] >> 16) & 0xff);
                    g = (byte)((this.bitmap[i] >> 8) & 0xff);
                    b = (byte)((this.bitmap[i]) & 0xff);
                    a = (byte)((this.bitmap[i] >> 24));
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // Fully transparent pixels become plain white.
                            r = g = b = 0xff;
                        }
                        else
                        {
                            // Blend toward white: alpha 128 with red 0 gives (0 + 128 × 255) >> 8
                            // = 127, while red 255 stays 255.
                            temp = (256 - a) * 255;
                            r = (byte)((a * r + temp) >> 8);
                            g = (byte)((a * g + temp) >> 8);
                            b = (byte)((a * b + temp) >> 8);
                        }
                    }
                    this.bitmap[i] = (b << 24) | (g << 16) | (r << 8) | 0xff;
                }
                return;
            }

            // Without the flag, channels are only reordered, and alpha moves to the low byte
            // unchanged.
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                a = (byte)((this.bitmap[i] >> 24) & 0xff);
                r = (byte)((this.bitmap[i] >> 16) & 0xff);
                g = (byte)((this.bitmap[i] >> 8) & 0xff);
                b = (byte)((this.bitmap[i]) & 0xff);
                this.bitmap[i] = (b << 24) | (g << 16) | (r << 8) | a;
            }

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            OptionsLoader surface = new OptionsLoader(x, y, width, height);
            if (copyData)
            {
                for (int j = 0; j < height; j++)
                {
                    // The source index is row (y - Y1 + j) times this surface's width, plus column
                    // x - X1. The new surface's rows are packed at the requested width.
                    Array.Copy(this.bitmap, (y - this.Bounds.Y1 + j) * this.Width + (x - this.Bounds.X1), surface.bitmap, j * width, width);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Uses the same ARGB packing that FreeComponent reads.
            int argb = (a << 24) | (r << 16) | (g << 8) | b;
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = argb;
            }
        }

        internal override void DeployNetwork(Stream stream)
        {
            // Converts up to 8192 pixels per pass into a 32768-byte buffer, four bytes each: 10000
            // pixels go out as 8192, then 1808. An empty bitmap writes nothing.
            int step = Math.Min(8192, this.bitmap.Length);
            int length = this.bitmap.Length;
            int bitmapIndex = 0;
            int bufferIndex = 0;
            byte[] rgbaBuffer = new byte[32768];

            while (length > 0)
            {
                bufferIndex = 0;
                for (int i = 0; i < step; i++)
                {
                    // Byte positions follow the layout FreeComponent writes, giving red, green,
                    // blue, then alpha.
                    rgbaBuffer[4 * bufferIndex] = (byte)((this.bitmap[bitmapIndex] >> 8) & 0xff);
                    rgbaBuffer[4 * bufferIndex + 1] = (byte)((this.bitmap[bitmapIndex] >> 16) & 0xff);
                    rgbaBuffer[4 * bufferIndex + 2] = (byte)((this.bitmap[bitmapIndex] >> 24) & 0xff);
                    rgbaBuffer[4 * bufferIndex + 3] = (byte)((this.bitmap[bitmapIndex]) & 0xff);
                    bitmapIndex++;
                    bufferIndex++;
                }
                stream.Write(rgbaBuffer, 0, bufferIndex * 4);
                length -= step;
                step = Math.Min(8192, length);
            }
        }

        internal override bool SaveNetwork(int width, int height)
        {
            // True when the array holds at least width × height pixels.
            return width * height <= this.bitmap.Length;
        }

        internal override void RegisterControl(object data)
        {
            // Replaces the pixel array directly; data must be an int array, or the cast throws.
            this.bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int sourceBytesPerLine = this.Bounds.Width * 4;

            // Copies one row of raw int bytes, so their order in the buffer follows the host's
            // byte order.
            Buffer.BlockCopy(this.Bitmap, y * sourceBytesPerLine, buffer, offset, sourceBytesPerLine);

            byte temp;
            // Each 4-byte group is rotated one byte left, so the bytes [p, q, r, s] become [q, r,
            // s, p].
            for (int i = offset; i < sourceBytesPerLine + offset; i += 4)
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
