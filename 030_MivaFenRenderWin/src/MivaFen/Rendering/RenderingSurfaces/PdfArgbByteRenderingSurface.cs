/*
 * Keeps an RGB image with alpha as four bytes per pixel, stored in A,R,G,B order, while every get,
 * set and stream method exchanges pixels with callers in R,G,B,A order. PublishPath sets all size,
 * format and bounds fields and allocates a fresh array. Each constructor goes through it, so
 * calling it again discards the old pixels. LoadForm rotates bytes in place to turn R,G,B,A data
 * into the stored order.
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
    /// Represents argb rendering surface with byte per color channel.
    /// </summary>
    public class PdfArgbByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the PdfArgbByteRenderingSurface class with specified width and height.
        /// </summary>
        /// <param name="width">Surface width in pixels.</param>
        /// <param name="height">Surface height in pixels.</param>
        public PdfArgbByteRenderingSurface(int width, int height) : this(0, 0, width, height) { }

        /// <summary>
        /// Initializes a new instance of the PdfArgbByteRenderingSurface class.
        /// </summary>
        public PdfArgbByteRenderingSurface()
        {
            PublishPath(0, 0, 0, 0);
        }

        internal PdfArgbByteRenderingSurface(int x, int y, int width, int height)
        {
            PublishPath(x, y, width, height);
        }

        internal override void PublishPath(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.childManager = width;
            this.lastId = height;
            // A new zeroed array replaces any previous one, so a resize loses existing pixels;
            // e.g. a 3x2 surface gets 24 bytes.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.colorSpace = new PdfRgbColorSpace();
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + this.childManager, y + this.lastId);
        }

        internal override PdfRenderingSurface ViewOutline()
        {
            // The constructor allocates an empty array, which the initializer then swaps for this
            // surface's array, so both surfaces share one pixel buffer.
            return new PdfArgbByteRenderingSurface(0, 0) 
            {
                bitmap = this.bitmap
            };
        }

        internal override void LoadForm()
        {
            byte temp;

            // Rotates each pixel one byte to the right: bytes p0,p1,p2,p3 become p3,p0,p1,p2, so
            // R,G,B,A input ends up as A,R,G,B.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                temp = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = temp;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbByteRenderingSurface pars = new PdfArgbByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                // Offsets subtract this surface's Bounds origin, so x and y here are in Bounds
                // coordinates. E.g. Bounds X1=10, Y1=5 with x=12, y=7 starts row i at pixel
                // (2+i)*childManager+2.
                for (int i = 0; i < height; i++)
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.childManager + (x - this.Bounds.X1)) * 4, pars.bitmap, i * width * 4, width * 4);
            }
            return pars;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes alpha first to match the stored A,R,G,B layout, even though the parameters
            // arrive in r,g,b,a order.
            for (int i = 0; i < this.bitmap.Length; i+=4)
            {
                this.bitmap[i] = a;
                this.bitmap[i + 1] = r;
                this.bitmap[i + 2] = g;
                this.bitmap[i + 3] = b;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // x and y are buffer-local; each pixel is 4 bytes, so pixel (x,y) starts at
            // 4*(y*width+x).
            int offset = 4 * (y * this.childManager + x);

            // The stored A,R,G,B bytes are returned as R,G,B,A at colorOffset.
            color[colorOffset] = this.bitmap[offset + 1];
            color[colorOffset + 1] = this.bitmap[offset + 2];
            color[colorOffset + 2] = this.bitmap[offset + 3];
            color[colorOffset + 3] = this.bitmap[offset];

            return this.channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int offset = 4 * (y * this.childManager + x);

            // Inverse of GetPixel: the caller's R,G,B,A becomes the stored A,R,G,B.
            this.bitmap[offset] = color[colorOffset + 3];
            this.bitmap[offset + 1] = color[colorOffset];
            this.bitmap[offset + 2] = color[colorOffset + 1];
            this.bitmap[offset + 3] = color[colorOffset + 2];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int offset = 4 * (y * this.childManager + x);

            for (int i = 0; i < width; i++)
            {
                span[spanOffset] = this.bitmap[offset + 1];
                span[spanOffset + 1] = this.bitmap[offset + 2];
                span[spanOffset + 2] = this.bitmap[offset + 3];
                span[spanOffset + 3] = this.bitmap[offset];

                spanOffset += 4;
                offset += 4;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int offset = 4 * (y * this.childManager + x);

            // width counts down to zero, so a width of 0 or less writes nothing.
            while (width-- > 0)
            {
                this.bitmap[offset] = span[spanOffset + 3];
                this.bitmap[offset + 1] = span[spanOffset];
                this.bitmap[offset + 2] = span[spanOffset + 1];
                this.bitmap[offset + 3] = span[spanOffset + 2];

                spanOffset += 4;
                offset += 4;
            }
        }

        internal override void TestDialog(Stream stream)
        {
            int offset = 0;
            // One row buffer is reused for every row and written whole, so the stream receives
            // width*height*4 bytes in R,G,B,A order.
            byte[] buffer = new byte[4 * this.childManager];
            int i = 0;
            for (int n = 0; n < this.lastId; n++)
            {
                offset = 4 * n * this.childManager;

                for (i = 0; i < this.childManager; i++)
                {
                    buffer[4 * i] = this.bitmap[offset + 1];
                    buffer[4 * i + 1] = this.bitmap[offset + 2];
                    buffer[4 * i + 2] = this.bitmap[offset + 3];
                    buffer[4 * i + 3] = this.bitmap[offset];

                    offset += 4;
                }

                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override SolutionInfo NavigateAssistant()
        {
            // Returns a new MethodFactory over this surface; FindMethod builds the same type, so
            // one class serves both return types.
            return new MethodFactory(this);
        }

        internal override XmlFileConverter FindMethod()
        {
            return new MethodFactory(this);
        }

        internal override bool BuildAddin(int width, int height)
        {
            // True when a width by height image at 4 bytes per pixel fits the current array; e.g.
            // 10x10 needs 400 bytes.
            return (width * height * 4 <= this.bitmap.Length);
        }

        internal override void DetachSelection(object bitmap)
        {
            // Swaps in the caller's array without changing width, height or Bounds; the cast
            // throws if the object is not a byte[].
            this.bitmap = (byte[])bitmap;
        }
    }
}
