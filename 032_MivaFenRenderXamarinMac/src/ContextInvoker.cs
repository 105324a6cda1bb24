/*
 * Gray8 surface held in one flat byte array, two bytes per pixel with gray first and alpha second,
 * rows laid end to end at Width pixels each. ClearBookmark sets the size, channel count, type and
 * Bounds, and each constructor either calls it or chains to one that does. Color, alpha and copy
 * operations index that array directly, and OrderProcess writes it out unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class ContextInvoker : PdfByteRenderingSurface
    {

        /// <summary>
        /// Sets alpha explicitly on top of the chained constructor.
        /// </summary>
        internal ContextInvoker(int width, int height)
            : this(0, 0, width, height)
        {
            this.hasAlphaChannel = true;
        }

        internal ContextInvoker()
        {
            ClearBookmark(0, 0, 0, 0);
            this.hasAlphaChannel = true;
        }

        internal ContextInvoker(int x, int y, int width, int height)
        {
            ClearBookmark(x, y, width, height);
            this.hasAlphaChannel = true;
        }

        internal override void ClearBookmark(int x, int y, int width, int height)
        {
            // Allocates a fresh zeroed buffer, so earlier pixels are dropped; width*height*2 bytes
            // matches the stride the other methods assume.
            this.bitmap = new byte[width * height * 2];
            this.channelCount = 2;
            this.type = PdfRenderingSurfaceType.Gray8;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void InsertXmlFile(int count)
        {
            // Creates one PartitionDesigner per requested slot, each bound to this surface.
            pathSet = new PartitionDesigner[count];

            for (int i = 0; i < count; i++)
            {
                pathSet[i] = new PartitionDesigner(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)(argb & 0xff);
            byte gray = (byte)((red + green + blue) / 3);

            // The bound comes from Width and Height in Bounds rather than the array length, so
            // only pixels covered by Bounds are recoloured.
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }
            }
        }

        internal override void DisableComponent()
        {}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ContextInvoker result = new ContextInvoker(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source offset in bytes: with Bounds starting at (10,20), Width 100 and a
                    // request at x 15, y 25, row 0 starts at (5*100+5)*2 = 1010.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, result.bitmap, i * width * 2, width * 2);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte c = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = c;
                bitmap[i + 1] = a;
            }
        }

        internal override void OrderProcess(Stream stream)
        {
            // Writes Width*Height*2 bytes from the two-byte-per-pixel buffer.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool CheckDomain(int width, int height)
        {
            // Checks capacity only: true when a width by height gray-alpha image fits in the
            // current buffer.
            return (width * height * 2) <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Same rounding as the strip surface: a stored alpha of 255 with alpha 128 becomes
                // 128.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
