/*
 * Implements a two-channel gray-plus-alpha byte surface: every pixel takes two bytes, gray first
 * and alpha second, and colors given as RGB are reduced to gray by averaging the three channels.
 * UncheckDatabase allocates the buffer and bounds, and the other methods fill, tint, fade, crop,
 * size-check or serialize that same buffer, so they all depend on its two-byte stride.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Render.Mono
{
    internal class DatabaseInvoker : PdfByteRenderingSurface
    {
        internal DatabaseInvoker(int width, int height)
            : this(0, 0, width, height)
        {
            // Only this constructor marks the surface as having alpha; the chained call has
            // already allocated the buffer.
            this.hasAlphaChannel = true;
        }

        internal DatabaseInvoker()
        {
            UncheckDatabase(0, 0, 0, 0);
        }

        internal DatabaseInvoker(int x, int y, int width, int height)
        {
            UncheckDatabase(x, y, width, height);
        }

        internal override void UncheckDatabase(int x, int y, int width, int height)
        {
            this.bitmap = new byte[width * height * 2];
            this.channelCount = 2;
            this.type = PdfRenderingSurfaceType.Gray8;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void OrderClient(int count)
        {
            lockInstance = new OptionsSite[count];
            for (int i = 0; i < count; i++)
                lockInstance[i] = new OptionsSite(this);
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xff);
            byte g = (byte)((argb >> 8) & 0xff);
            byte b = (byte)((argb) & 0xff);
            // Integer average, so pure red (255, 0, 0) becomes 85.
            byte gray = (byte)((r + g + b) / 3);

            //Set the color for opaque pixels.
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels with nonzero alpha get the new gray; alpha bytes stay as they were.
                if (bitmap[i + 1] > 0)
                {
                    bitmap[i] = gray;
                }
            }
        }

        internal override void IncreaseDockingPane()
        {
        }

        /// <summary> 
        /// Creates a rendering surface compatible with the given rendering surface and copies the target area data into it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new DatabaseInvoker(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source offset is the row and column relative to this surface's origin, times
                    // two bytes; with origin (10, 20), width 100 and request (15, 25), row 0
                    // starts at (5 * 100 + 5) * 2 = 1010.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
                }
            }
            return surface;
        }

        /// <summary> 
        /// Clears the rendering surface and initializes it with the specified RGBA color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void InsertTemplate(Stream stream)
        {
            // Writes Width * Height * 2 bytes: the gray and alpha bytes of every pixel.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool IncreasePartition(int width, int height)
        {
            // True when the existing buffer can hold a width by height image without reallocating.
            return width * height * 2 <= bitmap.Length;
        }

        /// <summary>   
        /// Adjusts the opacity of the static alpha layer of the rendering surface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales alpha by factor/256 with a +255 bias, so alpha 255 at factor 255 stays
                // 255 ((255 + 65025) >> 8) and alpha 255 at factor 128 becomes 128.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
