using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Rendering surface that supports processing of GRAY pixel data with transparency type <see cref="PdfRenderingSurfaceType.Gray8"/>.
    /// </summary>
    internal class PaneList : PdfStripRenderingSurface<byte>
    {
        /// <summary>
        /// Creates blank pdf gray8 rendering surface with specified image width and height.
        /// </summary>
        /// <param name="width">Image width in pixels.</param>
        /// <param name="height">Image height in pixels.</param>
        internal PaneList(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Creates blank pdf gray8 rendering surface with specified position, image width and height.
        /// </summary>
        /// <param name="x">Start X position (should be equal or greater than 0).</param>
        /// <param name="y">Start Y position (should be equal or greater than 0).</param>
        /// <param name="width">Image width in pixels.</param>
        /// <param name="height">Image height in pixels.</param>
        internal PaneList(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        internal PaneList()
            : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Initializes pdf rendering surface with specified strips, image position, width and height.
        /// </summary>
        /// <param name="strips">Custom pixel data array.</param>
        /// <param name="x">Image x.</param>
        /// <param name="y">Image y.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PaneList(byte[][] strips, int x, int y, int width, int height)
            : base(strips, x, y, width, height)
        {
            // Each pixel uses two bytes, gray first and alpha second, even though there is only
            // one color channel.
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;
            // The base class allocates strips only when none are passed in; given strips are used
            // as they are.
            if (strips == null)
            {
                UncheckSelection(x, y, width, height);
            }
            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        internal override void ShowTreeNode(int count)
        {
            this.lastLock = new BuilderProvider[count];
            for (int i = 0; i < count; i++)
            {
                lastLock[i] = new BuilderProvider(this);
            }
        }

        internal override void UncheckSelection(int x, int y, int width, int height)
        {
            base.UncheckSelection(x, y, width, height);
        }

        /// <summary>
        /// Fill the rendering surface with the specifed RGBA value.
        /// </summary>
        /// <param name="r">The red value to fill with.</param>
        /// <param name="g">The green value to fill with.</param>
        /// <param name="b">The blue value to fill with.</param>
        /// <param name="a">The alpha value to fill with.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Gray is the plain average of r, g and b; for example 255,0,0 gives 85.
            byte gray = (byte)((r + g + b) / 3);
            foreach (var p in Bitmap)
            {
                for (int i = 0; i < p.Length; i += pixelSize)
                {
                    p[i] = gray;
                    p[i + 1] = a;
                }
            }
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="argb">Color in ARGB format.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            // The low byte of argb becomes r and bits 16 to 23 become b, so this reads the value
            // in the order the code gives, not the A,R,G,B order its name suggests.
            byte b = (byte)(argb >> 16 & 0xFF);
            byte g = (byte)(argb >> 8 & 0xFF);
            byte r = (byte)(argb & 0xFF);
            byte gray = (byte)((r + g + b) / 3);

            foreach (var p in Bitmap)
            {
                for (int j = 0; j < p.Length; j += pixelSize)
                {
                    // Gray-Alpha pdf pixel layout order.
                    if (p[j + 1] != 0)
                    {
                        p[j] = gray;
                    }
                }
            }
        }

        internal override void DeleteTemplate()
        {
        }

        /// <summary>
        /// Tests whether rendering surface is compatible with rendering surface of specified size.
        /// </summary>
        /// <param name="width">Image width to test.</param>
        /// <param name="height">Image height to test.</param>
        /// <returns></returns>
        internal override bool DetachPlugin(int width, int height)
        {
            var bitmap = Bitmap;
            // Only the first strip's length is checked, so all strips are assumed to have the same
            // width.
            return bitmap.Length >= height && !(bitmap[0].Length < width * pixelSize);
        }

        /// <summary>
        /// Creates compatible pdf gray8 rendering surface.
        /// </summary>
        /// <param name="x">Image x.</param>
        /// <param name="y">Image y.</param>
        /// <param name="width">Image width.</param>
        /// <param name="height">Image height.</param>
        /// <param name="copyData">Copy pixels data flag.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PaneList surface = new PaneList(x, y, width, height);
            if (copyData)
            {
                byte[][] src = Bitmap;
                byte[][] dst = surface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    // The source strip and column come from offsets relative to Bounds; the
                    // rectangle has to lie inside this surface.
                    Array.Copy(src[y - Bounds.Y1 + i], (x - Bounds.X1) * pixelSize, dst[i], 0, width * pixelSize);
                }
            }

            return surface;
        }

        /// <summary>
        /// Adjust this surface alpha values by the value provided.
        /// </summary>
        /// <param name="alpha">The value to adjust alpha channel with.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var p in Bitmap)
            {
                for (int i = 0; i < p.Length; i += pixelSize)
                {
                    // Scales alpha by alpha/256 with rounding up; 255 and 255 give 254, and any
                    // alpha times 0 gives 0.
                    p[i + 1] = (byte)((255 + p[i + 1] * alpha) >> 8);
                }
            }
        }
    }
}
