/*
 * A strip surface of gray pixels with alpha, stored as one byte array per row with two bytes per
 * pixel: gray first, alpha second. Colour inputs are reduced to gray by averaging red, green and
 * blue. Constructors given no row data allocate storage through SortBookmark.
 * CreateCompatibleSurface builds a sibling surface for a sub-rectangle and can copy its pixels.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class MenuDesigner : MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>
    {
        internal MenuDesigner(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal MenuDesigner()
            : this(0, 0, 0, 0)
        {
        }

        internal MenuDesigner(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal MenuDesigner(byte[][] lines, int x, int y, int width, int height)
            : base(lines, x, y, width, height)
        {
            this.type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
            // Two bytes per pixel although the type is Gray8, because alpha is stored next to
            // gray; the loops below step by this value.
            this.pixelSize = 2;
            if (lines == null)
            {
                this.SortBookmark(x, y, width, height);
            }
            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        internal override void LoadGroup(int count)
        {
            // Creates one ActivityTable per requested slot, each bound to this surface.
            this.childColor = new ActivityTable[count];
            for (int i = 0; i < count; i++)
            {
                this.childColor[i] = new ActivityTable(this);
            }
        }

        internal override void SortBookmark(int x, int y, int width, int height)
        {
            base.SortBookmark(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Plain average: pure red (255, 0, 0) becomes 85.
            byte gray = (byte)((r + g + b) / 3);
            foreach (byte[] bitmap in this.Bitmap)
            {
                for (int i = 0; i < bitmap.Length; )
                {
                    bitmap[i] = gray;
                    bitmap[i + 1] = a;
                    i += this.pixelSize;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xff);
            byte g = (byte)((argb >> 8) & 0xff);
            byte b = (byte)((argb) & 0xff);

            // calculate gray
            byte gray = (byte)((r + g + b) / 3);
            foreach (byte[] bitmap in this.Bitmap)
            {
                for (int j = 0; j < bitmap.Length; j += this.pixelSize)
                {
                    // Only pixels with non-zero alpha are recoloured; fully transparent ones keep
                    // their gray byte.
                    if (bitmap[j + 1] != 0)
                    {
                        bitmap[j] = gray;
                    }
                }
            }
        }

        internal override void SelectBookmark()
        {
        }

        internal override bool SaveNetwork(int width, int height)
        {
            byte[][] bytes = this.Bitmap;
            // Checks only the row count and the length of the first row, so it relies on all rows
            // being the same length.
            return !(bytes.Length < height || bytes[0].Length < width * this.pixelSize);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MenuDesigner surface = new MenuDesigner(x, y, width, height);
            if (copyData)
            {
                byte[][] bytes = this.Bitmap;
                byte[][] copy = surface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    // Row and byte offsets are relative to this surface's origin: with bounds
                    // starting at (10, 20), x = 12 and y = 25 copy from row 5, byte 4.
                    Array.Copy(bytes[y - this.Bounds.Y1 + i], (x - this.Bounds.X1) * 2, copy[i], 0, width * 2);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] bitmap in this.Bitmap)
            {
                for (int i = 0; i < bitmap.Length; i += 2)
                {
                    // Scales alpha by alpha/256 with a rounding bias: 255 at alpha 128 gives (255
                    // + 32640) >> 8 = 128, and alpha 255 keeps 255 at 255.
                    bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
                }
            }
        }
    }
}
