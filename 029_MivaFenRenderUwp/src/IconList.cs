/*
 * Strip-based gray surface that stores each pixel as a gray byte followed by an alpha byte, so
 * pixelSize is 2 and each strip holds one row. It allocates its own strips when none are passed
 * and builds DomainInfo helpers on request. It also clears, recolours, scales alpha and copies
 * sub-rectangles into new surfaces of the same kind.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class IconList : PdfStripRenderingSurface<byte>
    {
        internal IconList(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal IconList()
            : this(0, 0, 0, 0)
        {
        }

        internal IconList(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IconList(byte[][] strips, int x, int y, int width, int height)
            : base(strips, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            if (strips == null)
            {
                DeleteGroup(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void FormatBitmap(int count)
        {
            // Replaces any earlier array with count fresh DomainInfo objects, each bound to this
            // surface.
            wrapperAvailable = new DomainInfo[count];
            for (int i = 0; i < count; i++)
            {
                wrapperAvailable[i] = new DomainInfo(this);
            }
        }

        internal override void DeleteGroup(int x, int y, int width, int height)
        {
            base.DeleteGroup(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // RGB is collapsed to a plain average, e.g. (255, 0, 0) becomes 85.
            byte gray = (byte)((r + g + b) / 3);

            foreach (byte[] data in Bitmap)
            {
                for (int i = 0; i < data.Length; i += pixelSize)
                {
                    data[i] = gray;
                    data[i + 1] = a; //for gray and alpha image alpha channel is at second byte 
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)(argb >> 16 & 0xff);
            byte g = (byte)(argb >> 8 & 0xff);
            byte b = (byte)(argb & 0xff);

            byte newGray = (byte)((r + g + b) / 3);

            foreach (byte[] data in Bitmap)
            {
                for (int j = 0; j < data.Length; j += pixelSize)
                {
                    // Only pixels with nonzero alpha get the new gray; alpha itself is left
                    // unchanged.
                    if (data[j + 1] != 0)
                    {
                        data[j] = newGray;
                    }
                }
            }
        }

        internal override void ProcessCondition()
        {
        }

        internal override bool IncreaseXmlFile(int width, int height)
        {
            var bitmap = Bitmap;
            // Capacity check: enough rows for height, and a first row holding width pixels of 2
            // bytes each.
            return bitmap.Length >= height
                && bitmap[0].Length >= width * pixelSize;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new IconList(x, y, width, height);

            if (copyData)
            {
                var thisBitmap = Bitmap;
                var surfaceBitmap = surface.Bitmap;

                for (int y1 = 0; y1 < height; y1++)
                {
                    // Source row and byte offset are relative to this surface's Bounds, e.g. x 14
                    // with Bounds.X1 10 starts 8 bytes into the row.
                    Array.Copy(thisBitmap[y - Bounds.Y1 + y1], (x - Bounds.X1) * 2, surfaceBitmap[y1], 0, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] data in Bitmap)
            {
                for (int x = 0; x < data.Length; x += 2)
                {
                    // Scales alpha by alpha/256, with +255 so full stays full: 255 at 255 stays
                    // 255, 255 at 128 gives 128, and 0 stays 0.
                    data[x + 1] = (byte)((255 + data[x + 1] * alpha) >> 8);
                }
            }
        }
    }
}
