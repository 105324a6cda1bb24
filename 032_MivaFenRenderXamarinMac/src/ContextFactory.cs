/*
 * Gray8 strip surface that stores each row as its own byte array, with two bytes per pixel: gray,
 * then alpha. Constructors given no data let ClearBookmark allocate the rows through the base
 * class. Color operations average red, green and blue into one gray byte, and alpha edits touch
 * only the odd bytes. CreateCompatibleSurface builds a new surface of the same kind for a
 * sub-rectangle and can copy this surface's rows into it.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class ContextFactory : PdfStripRenderingSurface<byte>
    {

        internal ContextFactory(int width, int height)
            : this(0, 0, width, height)
        { }

        internal ContextFactory()
            : this(0, 0, 0, 0)
        { }

        internal ContextFactory(int x, int y, int width, int height)
            : this(null, x, y, width, height) 
        {}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ContextFactory(byte[][] data, int x, int y, int width, int height)
            : base(data, x, y, width, height)
        {

            this.type = PdfRenderingSurfaceType.Gray8;
            // Two bytes per pixel, gray at even offsets and alpha at odd ones; Clear,
            // SetColorForOpaquePixels and CheckDomain step by this size.
            this.pixelSize = 2;
            if (data == null)
            {
                ClearBookmark(x, y, width, height);
            }

            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        internal override void InsertXmlFile(int count)
        {
            // Creates count ProcessFactory objects, each bound to this surface, and replaces any
            // earlier set.
            pathSet = new ProcessFactory[count];
            for (int i = 0; i < count; i++)
            {
                pathSet[i] = new ProcessFactory(this);
            }
        }

        internal override void ClearBookmark(int x, int y, int width, int height)
        {
            base.ClearBookmark(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer average of the three channels: (255+0+0)/3 = 85.
            byte grayColor = (byte)((r + g + b) / 3);

            foreach (byte[] buffer in Bitmap)
            {
                for (int i = 0; i < buffer.Length; i += pixelSize)
                {
                    buffer[i] = grayColor;
                    buffer[i + 1] = a;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)(argb & 0xff);
            byte gray = (byte)((red + green + blue) / 3);

            foreach (byte[] buffer in Bitmap)
            {
                for (int j = 0; j < buffer.Length; j += pixelSize)
                {
                    // Only pixels with nonzero alpha get the new gray, and their alpha is left
                    // unchanged.
                    if (buffer[j + 1] != 0)
                    {
                        buffer[j] = gray;
                    }
                }
            }
        }

        internal override void DisableComponent()
        { }

        internal override bool CheckDomain(int width, int height)
        {
            byte[][] bitmap = Bitmap;
            // True when there are at least height rows and the first row holds width*2 bytes.
            return (bitmap.Length >= height && bitmap[0].Length >= (width * pixelSize));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ContextFactory result = new ContextFactory(x, y, width, height);
            if (copyData)
            {
                byte[][] srcBitmap = Bitmap, dstBitmap = result.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    // Source row and column are taken relative to this surface's top-left corner,
                    // so the requested rectangle must lie within Bounds; each row copies width*2
                    // bytes.
                    Array.Copy(srcBitmap[(y - Bounds.Y1 + i)], (x - Bounds.X1) * 2, dstBitmap[i], 0, width * 2);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] buffer in Bitmap)
            {
                for (int i = 0; i < buffer.Length; i += 2)
                {
                    // Scales alpha by alpha/256 with a +255 bias: 255 with alpha 128 gives
                    // (255+32640)>>8 = 128, and alpha 255 keeps 255 at 255.
                    buffer[i + 1] = (byte)((255 + buffer[i + 1] * alpha) >> 8);
                }
            }
        }
    }
}
