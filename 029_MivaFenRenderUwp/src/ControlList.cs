/*
 * A gray surface whose rows hold two bytes per pixel: a gray value followed by alpha. Colors
 * written to it are reduced to the plain average of red, green and blue. The methods fill,
 * recolor, copy and fade these byte pairs row by row through Bitmap.
 */
namespace MivaFen.Render.Uwp
{
    using System;
    using System.ComponentModel;
    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ControlList : PdfStripRenderingSurface<byte>
    {
        internal ControlList(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal ControlList()
            : this(0, 0, 0, 0)
        {
        }

        internal ControlList(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Fixes the layout at one color channel plus alpha, two bytes per pixel. When no data is
        /// given, HideEmulator is called with the bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ControlList(byte[][] data, int x, int y, int width, int height)
            : base(data, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;
            if (data == null)
            {
                HideEmulator(x, y, width, height);
            }
            hasAlphaChannel = true;
            channelCount = 1;
        }

        /// <summary>
        /// Creates count ControlInfo objects, each constructed with this surface.
        /// </summary>
        internal override void SplitActivity(int count)
        {
            previousUri = new ControlInfo[count];
            for (int i = 0; i < count; i++)
            {
                previousUri[i] = new ControlInfo(this);
            }
        }

        internal override void HideEmulator(int x, int y, int width, int height)
        {
            base.HideEmulator(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Uses a plain average, so r = 255, g = 0, b = 0 gives gray 85.
            byte gray = (byte)((r + g + b) / 3);
            foreach (byte[] line in Bitmap)
            {
                for (int x = 0; x < line.Length; x += pixelSize)
                {
                    line[x] = gray;
                    line[x + 1] = a;
                }
            }
        }

        /// <summary>
        /// Only pixels whose alpha byte is nonzero get the new gray. Alpha is kept, and the alpha
        /// bits of argb are ignored.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r, g, b, gray;
            r = (byte)(argb >> 16 & 255);
            g = (byte)(argb >> 8 & 255);
            b = (byte)(argb & 255);
            gray = (byte)((r + g + b) / 3);
            foreach (byte[] line in Bitmap)
            {
                for (int x = 0; x < line.Length; x += pixelSize)
                {
                    if (line[x + 1] != 0)
                    {
                        line[x] = gray;
                    }
                }
            }
        }

        internal override void ResolveBitmap()
        {
        }

        /// <summary>
        /// Checks that the rows already allocated can hold height rows of width pixels, judging
        /// width by the byte length of the first row.
        /// </summary>
        internal override bool OrderDockingPane(int width, int height)
        {
            byte[][] bm = Bitmap;
            return bm.Length >= height && bm[0].Length >= width * pixelSize;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ControlList surface = new ControlList(x, y, width, height);
            if (copyData)
            {
                byte[][] bm = Bitmap;
                byte[][] result_bm = surface.Bitmap;

                // Row and column offsets are relative to the Bounds origin, so a column offset of
                // 3 pixels starts the copy at byte 6.
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bm[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, result_bm[i], 0, width * 2);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] line in Bitmap)
            {
                for (int x = 0; x < line.Length; x += 2)
                {
                    // Scales alpha by alpha/256 with 255 added before the shift. Full alpha times
                    // 255 stays 255, and 255 times 128 gives 128.
                    line[x + 1] = (byte)((255 + line[x + 1] * alpha) >> 8);
                }
            }
        }
    }
}
