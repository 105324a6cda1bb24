using System;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// One byte per pixel with no alpha; reads and writes move exactly one byte per pixel.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SingleChannelRenderingSurface : PdfByteRenderingSurface
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SingleChannelRenderingSurface(int width, int height) : this(0, 0, width, height) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SingleChannelRenderingSurface(int x, int y, int width, int height)
        {
            this.bitmap = new byte[width * height];
            this.channelCount = 1;

            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal PdfRenderingSurface ShareBitmap()
        {
            // Shares this buffer; width 0 and height 1 do not describe the shared data.
            return new SingleChannelRenderingSurface(0, 0) 
            {
                bitmap = this.bitmap
            };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            SingleChannelRenderingSurface pars = new SingleChannelRenderingSurface(x, y, width, height);
            if (copyData)
            {
                // The region must lie inside this surface's bounds, with rows copied at this
                // surface's width as the stride.
                for (int i = 0; i < height; i++)
                    Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), pars.bitmap, i * width, width);
            }
            return pars;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Every pixel becomes the integer mean of r, g and b; a is ignored.
            byte v = (byte)(((int)r + (int)g + (int)b) / 3);

            for (int i = 0; i < this.bitmap.Length; i++)
                this.bitmap[i] = v;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            color[colorOffset] = this.bitmap[y * Width + x];

            return this.channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            this.bitmap[y * Width + x] = color[colorOffset];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // span must hold width bytes from spanOffset; the row must fit in one row of the
            // buffer.
            Array.Copy(this.bitmap, (y * this.Width + x), span, spanOffset, width);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            Array.Copy(span, spanOffset, this.bitmap, (y * this.Width + x), width);
        }

        internal override void WriteRaw(Stream stream)
        {
            stream.Write(this.bitmap, 0, this.bitmap.Length);
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            // Compares pixel counts, one byte per pixel.
            return (width * height <= this.bitmap.Length);
        }

        internal override void SetBitmap(object bitmap)
        {
            this.bitmap = (byte[])bitmap;
        }
    }
}
