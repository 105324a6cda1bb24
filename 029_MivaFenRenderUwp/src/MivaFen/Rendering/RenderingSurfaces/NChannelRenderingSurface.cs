using MivaFen.Graphics;
using System;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Stores channelCount bytes per pixel, interleaved, with no reordering between storage and the
    /// accessors.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NChannelRenderingSurface : PdfByteRenderingSurface
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public NChannelRenderingSurface(int width, int height, int channelCount) : this(0, 0, width, height, channelCount) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public NChannelRenderingSurface(int x, int y, int width, int height, int channelCount)
        {
            this.bitmap = new byte[width * height * channelCount];
            this.channelCount = channelCount;

            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal PdfRenderingSurface ShareBitmap()
        {
            // The new surface has width 0 and height 1 but shares this buffer, so its size fields
            // do not describe the data.
            return new NChannelRenderingSurface(0, 0, 1) 
            {
                bitmap = this.bitmap
            };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            NChannelRenderingSurface pars = new NChannelRenderingSurface(x, y, width, height, this.channelCount);
            if (copyData)
            {
                // The region must lie inside this surface's bounds; each row moves width times
                // channelCount bytes.
                for (int i = 0; i < height; i++)
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * this.channelCount, pars.bitmap, i * width * this.channelCount, width * this.channelCount);
            }
            return pars;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Every channel, including any alpha or extra channel, is set to the integer mean of
            // r, g and b; a is ignored. For example 10, 20 and 31 give 20.
            byte v = (byte)(((int)r + (int)g + (int)b) / 3);

            for (int i = 0; i < this.bitmap.Length; i++)
                this.bitmap[i] = v;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int index = (y * this.Width + x) * this.channelCount;
            Array.Copy(this.bitmap, index, color, colorOffset, this.channelCount);

            return this.channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int index = (y * this.Width + x) * this.channelCount;
            Array.Copy(color, colorOffset, this.bitmap, index, this.channelCount);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int index = (y * this.Width + x) * this.channelCount;
            // span must hold width times channelCount bytes from spanOffset.
            Array.Copy(this.bitmap, index, span, spanOffset, width * this.channelCount);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int index = (y * this.Width + x) * this.channelCount;
            Array.Copy(span, spanOffset, this.bitmap, index, width * this.channelCount);
        }

        internal override void WriteRaw(Stream stream)
        {
            stream.Write(this.bitmap, 0, this.bitmap.Length);
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            // True when a width by height image with this channel count fits in the current
            // buffer.
            return (width * height * this.channelCount <= this.bitmap.Length);
        }

        internal override void SetBitmap(object bitmap)
        {
            this.bitmap = (byte[])bitmap;
        }
    }
}
