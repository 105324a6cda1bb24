/*
 * Holds a gray-plus-alpha raster as two bytes per pixel in one flat byte array, with gray at even
 * offsets and alpha at odd offsets. Allocation sets the array size, the channel count and the
 * bounds rectangle. Copying, clearing, recoloring, alpha scaling and raw writing all walk that
 * same interleaved layout. CreateRenderers gives each renderer this surface, so they all share one
 * buffer.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class GrayAlphaRenderingSurface : PdfByteRenderingSurface
    {
        internal GrayAlphaRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        internal GrayAlphaRenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
            this.hasAlphaChannel = true;
        }

        internal GrayAlphaRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
            this.hasAlphaChannel = true;
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            // For a 100x50 surface this makes 10000 bytes, and the bounds run from (x, y) to
            // (x+width, y+height).
            this.bitmap = new byte[width * height * 2];
            this.channelCount = 2;
            this.type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(
                x,
                y,
                x + width,
                y + height);
        }

        internal override void CreateRenderers(int count)
        {
            this.renderers = new GrayAlphaSurfaceRenderer[count];
            for(int i = 0; i < count; i++)
            {
                renderers[i] = new GrayAlphaSurfaceRenderer(this);
            }
        }

        #region Access Methods

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xff);
            byte g = (byte)((argb >> 8) & 0xff);
            byte b = (byte)(argb & 0xff);

            // This is an unweighted mean, summed as int so that it can reach 765 without overflow;
            // red 255 alone gives 85.
            byte gray = (byte)(((r + g + b)) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels with nonzero alpha are recolored, and their alpha is left unchanged.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }
            }
        }
        internal override void PostProcess()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new GrayAlphaRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int iy = 0; iy < height; ++iy)
                {
                    // The source row offset is measured from the Bounds origin, so the requested
                    // region must lie inside this surface's bounds or Array.Copy throws.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + iy) * Width + (x - Bounds.X1)) * 2, surface.bitmap, iy * width * 2, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray = (byte)((r + g + b) / 3);
            // Two bytes are written per pass, which relies on the array length being even, as
            // AllocateBitmap ensures.
            for (int i = 0; i < this.bitmap.Length;)
            {
                this.bitmap[i++] = gray;
                this.bitmap[i++] = a;
            }
        }
        internal override void WriteRaw(Stream stream)
        {
            stream.Write(bitmap, 0, Width * Height * 2);
        }
        internal override bool CanReuseBuffer(int x, int y)
        {
            // A smaller request can reuse a larger existing buffer.
            return (x * y * 2) <= this.bitmap.Length;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // This approximates a*alpha/255: 255 and 255 give 255, 128 and 255 give 128, and
                // alpha 0 gives 0.
                this.bitmap[i + 1] = (byte)(((255 + this.bitmap[i + 1] * alpha) >> 8));
            }
        }

        #endregion
    }
}
