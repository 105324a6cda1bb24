/*
 * Packs each pixel into one int, with blue in the top byte, then green and red, and alpha in the
 * low byte. The get, set and stream methods hand out bytes in R,G,B,A order. Every constructor and
 * PublishPath route through SearchDatabase, which either wraps a caller-supplied int array or
 * allocates a new one. CloseMenu repacks ints in place from A,R,G,B bit order into that layout.
 */
using MivaFen.Graphics;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents bgra rendering surface with single 32 bit integer per pixel.
    /// </summary>
    public class PdfBgraIntRenderingSurface : PdfIntRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the PdfBgraIntRenderingSurface class with specified width and height.
        /// </summary>
        /// <param name="width">Surface width in pixels.</param>
        /// <param name="height">Surface height in pixels.</param>
        public PdfBgraIntRenderingSurface(int width, int height) : this(0, 0, width, height) { }

        /// <summary>
        /// Initializes a new instance of the PdfBgraIntRenderingSurface class.
        /// </summary>
        public PdfBgraIntRenderingSurface()
        {
            PublishPath(0, 0, 0, 0);
        }

        internal PdfBgraIntRenderingSurface(int x, int y, int width, int height)
        {
            PublishPath(x, y, width, height);
        }

        internal PdfBgraIntRenderingSurface(int[] buffer, int x, int y, int width, int height)
        {
            SearchDatabase(buffer, x, y, width, height);
        }

        internal override void PublishPath(int x, int y, int width, int height)
        {
            SearchDatabase(null, x, y, width, height);
        }

        internal void SearchDatabase(int[] buffer, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.childManager = width;
            this.lastId = height;
            // A supplied buffer is used as is, not copied, so the caller and the surface share
            // pixels; null gets a new zeroed array of width*height ints.
            this.bitmap = buffer;
            if (buffer == null)
                this.bitmap = new int[width * height];
            this.channelCount = 4;
            this.colorSpace = new PdfRgbColorSpace();
            this.type = PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new BoundingBox(x, y, x + this.childManager, y + this.lastId);
        }

        internal override PdfRenderingSurface ViewOutline()
        {
            // Zero-sized surface whose bitmap is replaced by this surface's array, so both share
            // one buffer.
            return new PdfBgraIntRenderingSurface(0, 0) 
            {
                bitmap = this.bitmap
            };
        }

        internal override void CloseMenu()
        {
            byte r, g, b, a;

            for (int i = 0; i < this.bitmap.Length; i++)
            {
                // Reads each int as alpha, red, green, blue from high to low byte and writes it
                // back as blue, green, red, alpha; e.g. 0x11223344 becomes 0x44332211.
                a = (byte)(((this.bitmap[i] >> 24) & 0x00ff));
                r = (byte)(((this.bitmap[i] >> 16) & 0x000000ff));
                g = (byte)(((this.bitmap[i] >> 8) & 0x000000ff));
                b = (byte)((this.bitmap[i] & 0x000000ff));

                this.bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraIntRenderingSurface pars = new PdfBgraIntRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                    Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.childManager + (x - this.Bounds.X1), pars.bitmap, i * width, width);
            }
            return pars;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Shifting b by 24 can set the sign bit, but the result is still the intended bit
            // pattern because the four bytes never overlap.
            int clr = (int)((b << 24) + (g << 16) + (r << 8) + a);

            for (int i = 0; i < this.bitmap.Length; i++)
                this.bitmap[i] = clr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int bgra = this.bitmap[y * this.childManager + x];

            // Masking after each shift drops the bits that the arithmetic right shift extends from
            // the sign, so a negative int still yields bytes from 0 to 255.
            color[colorOffset] = (byte)((bgra >> 8) & 0x0000ff);
            color[colorOffset + 1] = (byte)((bgra >> 16) & 0x0000ff);
            color[colorOffset + 2] = (byte)((bgra >> 24) & 0x0000ff);
            color[colorOffset + 3] = (byte)(bgra & 0x0000ff);

            return this.channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Inverse of GetPixel: the R,G,B,A bytes at colorOffset are packed as B,G,R,A from
            // high to low byte.
            int bgra = (color[colorOffset + 2] << 24) + (color[colorOffset + 1] << 16) + (color[colorOffset] << 8) + color[colorOffset + 3];
            this.bitmap[y * this.childManager + x] = bgra;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // Unpacks one pixel at a time through GetPixel, advancing 4 bytes in span per pixel.
            for (int i = 0; i < width; i++)
            {
                int color = this.GetPixel(x + i, y, span, spanOffset);
                spanOffset += 4;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int i = 0;
            while (width-- > 0)
            {
                this.SetPixel(x + i, y, span, spanOffset + i * 4);
                i++;
            }
        }

        internal override void TestDialog(Stream stream)
        {
            // Converts and writes at most 8192 pixels per pass through a 32 KB byte buffer. E.g.
            // 10000 pixels: the first pass handles 8192, leaving 1808; the second pass handles
            // 1808, the count reaches 0 and the loop ends. An empty bitmap writes nothing.
            int blockSize = Math.Min(8192, this.bitmap.Length);
            int chunks = this.bitmap.Length;
            int offset = 0;
            int chunk = 0;
            byte[] data = new byte[8192 * 4];
            while (chunks > 0)
            {
                chunk = 0;
                for (int i = 0; i < blockSize; i++)
                {
                    data[4 * chunk] = (byte)((this.bitmap[offset] >> 8) & 0x0000ff);
                    data[4 * chunk + 1] = (byte)((this.bitmap[offset] >> 16) & 0x0000ff);
                    data[4 * chunk + 2] = (byte)((this.bitmap[offset] >> 24) & 0x0000ff);
                    data[4 * chunk + 3] = (byte)(this.bitmap[offset] & 0x0000ff);
                    offset++;
                    chunk++;
                }

                // Only chunk*4 bytes are written, so a shorter last pass does not emit bytes left
                // over from the previous pass.
                stream.Write(data, 0, chunk * 4);

                chunks = chunks - blockSize;
                blockSize = Math.Min(8192, chunks);
            }
        }

        internal override SolutionInfo NavigateAssistant()
        {
            // Returns a new AssemblyInvoker over this surface; FindMethod builds the same type.
            return new AssemblyInvoker(this);
        }

        internal override XmlFileConverter FindMethod()
        {
            return new AssemblyInvoker(this);
        }

        internal override bool BuildAddin(int width, int height)
        {
            // Compares a pixel count with the array length, since each int holds a whole pixel.
            return (width * height <= this.bitmap.Length);
        }

        internal override void DetachSelection(object bitmap)
        {
            // Replaces the array without touching width, height or Bounds; the cast throws unless
            // the object is an int[].
            this.bitmap = (int[])bitmap;
        }
    }
}
