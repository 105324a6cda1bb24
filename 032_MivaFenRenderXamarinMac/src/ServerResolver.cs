/*
 * A grey surface that stores two bytes per pixel in one flat array: byte 0 holds the grey level
 * and byte 1 the alpha. Colours are reduced to grey by averaging r, g and b, and
 * CreateCompatibleSurface copies rows using a stride of Width × 2 bytes.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Mac
{
    class ServerResolver : PdfByteRenderingSurface
    {
        internal ServerResolver(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal ServerResolver()
        {
            UpdateEditor(0, 0, 0, 0);
        }

        internal ServerResolver(int x, int y, int width, int height)
        {
            UpdateEditor(x, y, width, height);
        }

        internal override void UpdateEditor(int x, int y, int width, int height)
        {
            // Holds width × height pixels of two bytes each, zero-filled.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void RebuildDirectory(int contextCount)
        {
            // Creates contextCount ResourceContext objects, each bound to this surface.
            currentUrl = new ResourceContext[contextCount];

            for (int x = 0; x < contextCount; x++)
            {
                currentUrl[x] = new ResourceContext(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)(argb & 0xff);

            // Integer average of r, g and b: 0xFF8040 gives (255 + 128 + 64) / 3 = 149; the argb
            // alpha byte is ignored.
            byte destAlpha = (byte)((red + green + blue) / 3);

            for (int i = 0; i < (Width * Height * 2); i += 2)
            {
                // Any nonzero alpha counts as opaque here.
                if (bitmap[i + 1] != 0)
                    bitmap[i] = destAlpha;
            }
        }


        internal override void DetachContext()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ServerResolver renderingSurface = new ServerResolver(x, y, width, height);

            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, renderingSurface.bitmap, i * width * 2, width * 2);
                }
            }

            return renderingSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Grey comes from the same integer average and a goes straight into each alpha byte.
            byte alpha = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = alpha;
                bitmap[i + 1] = a;
            }
        }

        internal override void UncheckAddin(System.IO.Stream stream)
        {
            // Writes Width * Height * 2 bytes, the whole of the buffer's 2-byte-per-pixel length.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool ExitTeltanex(int offset, int count)
        {
            // Checks that offset × count two-byte pixels fit in the array.
            return ((offset * count * 2) <= bitmap.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales alpha by alpha / 256, rounding up slightly: 200 at 128 gives (255 +
                // 25600) >> 8 = 100, 255 at 255 stays 255, and alpha 0 gives 0.
                bitmap[i + 1] = (byte)(((255) + (bitmap[i + 1] * alpha)) >> 8);
            }
        }
    }
}
