/*
 * A grey surface stored as one byte array per row, two bytes per pixel: grey level first, then
 * alpha. Clear, SetColorForOpaquePixels and AdjustAlpha walk every row in steps of pixelSize.
 * CreateCompatibleSurface copies rows by index from this surface's Bounds. Colours are reduced to
 * grey by averaging r, g and b.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Mac
{
    class ToolbarLayout : PdfStripRenderingSurface<byte>
    {
        internal ToolbarLayout(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal ToolbarLayout()
            : this(0, 0, 0, 0)
        {
        }

        internal ToolbarLayout(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ToolbarLayout(byte[][] bitmap, int x, int y, int width, int height)
            : base(bitmap, x, y, width, height)
        {
            // type and pixelSize are set before the UpdateEditor call below.
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            // Only when no rows are given are they allocated, through the base class's
            // UpdateEditor.
            if (bitmap == null)
            {
                UpdateEditor(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;

        }

        internal override void RebuildDirectory(int contextCount)
        {
            // Creates contextCount ContextSite objects, each bound to this surface.
            currentUrl = new ContextSite[contextCount];

            for (int x = 0; x < contextCount; x++)
            {
                currentUrl[x] = new ContextSite(this);
            }
        }

        internal override void UpdateEditor(int x, int y, int width, int height)
        {
            base.UpdateEditor(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer average: r = 255, g = 0, b = 0 gives grey 85; a fills each alpha byte.
            byte alpha = (byte)((r + g + b) / 3);

            foreach (byte[] bitmapData in Bitmap)
            {
                for (int i = 0; i < bitmapData.Length; i += pixelSize)
                {
                    bitmapData[i] = alpha;
                    bitmapData[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)(argb & 0xff);

            // Same integer average of the argb colour bytes, with the argb alpha byte ignored.
            byte destAlpha = (byte)((red + green + blue) / 3);

            foreach (byte[] bitmapData in Bitmap)
            {
                for (int j = 0; j < bitmapData.Length; j += pixelSize)
                {
                    // Only pixels with nonzero alpha get the new grey.
                    if (bitmapData[j + 1] != 0)
                        bitmapData[j] = destAlpha;
                }
            }
        }

        internal override void DetachContext()
        {
        }

        internal override bool ExitTeltanex(int offset, int count)
        {
            byte[][] bitmap = Bitmap;

            // Checks that there are at least count rows and that row 0 holds at least offset
            // pixels.
            return ((bitmap.Length >= count) && ((bitmap[0].Length >= (offset * pixelSize))));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ToolbarLayout rsData = new ToolbarLayout(x, y, width, height);

            if (copyData == true)
            {
                byte[][] data = Bitmap;
                byte[][] destData = rsData.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    // Row i comes from source row y − Bounds.Y1 + i, starting at byte (x −
                    // Bounds.X1) × 2: with Bounds from (10, 20), x = 15 and y = 25, row 0 copies
                    // from row 5, byte 10.
                    Array.Copy(data[(y - Bounds.Y1 + i)], (x - Bounds.X1) * 2, destData[i], 0, width * 2);
                }
            }

            return rsData;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] bitmapData in Bitmap)
            {
                for (int i = 0; i < bitmapData.Length; i += 2)
                {
                    // Same scaling as elsewhere: 200 at 128 gives (255 + 25600) >> 8 = 100.
                    bitmapData[i + 1] = (byte)(((255) + (bitmapData[i + 1] * alpha)) >> 8);
                }
            }
        }
    }
}
