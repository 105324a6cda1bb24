/*
 * Keeps a grayscale-with-alpha strip surface as an array of byte rows, two bytes per pixel: gray
 * at the even offset, alpha right after it. Every per-pixel method walks each row in steps of
 * pixelSize and reads or writes that pair. Clear and SetColorForOpaquePixels reduce an RGB colour
 * to gray by averaging. CreateCompatibleSurface and BatchBuildComponent convert pixel widths to
 * byte counts by doubling.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;


namespace MivaFen.Render.Uwp
{
	internal class MemorySite : PdfStripRenderingSurface<byte>
    {
        internal MemorySite(int width, int height)
            :this(0, 0, width, height)
        {
        }

        internal MemorySite()
            :this(0,0,0,0)
        {

        }

        internal MemorySite(int x, int y, int width, int height)
            :this(null, x, y, width, height)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal MemorySite(byte[][] bitmap, int x, int y, int width, int height)
            :base(bitmap, x, y, width, height)
        {
            // pixelSize of 2 is the stride used by every loop below; row[i] is gray and row[i + 1]
            // is alpha.
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            // Rows are allocated only when no bitmap is supplied; a supplied jagged array is kept
            // as given.
            if (bitmap == null)
            {
                UncheckNetwork(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        /// <summary>
        /// Builds count ToolboxScope helpers, each bound to this surface, and replaces any earlier
        /// array.
        /// </summary>
        internal override void DeployAddin(int count)
        {
            lastReason = new ToolboxScope[count];

            for (int i = 0; i < count; i++)
            {
                lastReason[i] = new ToolboxScope(this);
            }
        }

        internal override void UncheckNetwork(int x, int y, int width, int height)
        {
            base.UncheckNetwork(x, y, width, height);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The colour collapses to the integer mean of its channels, for example r=30, g=60,
            // b=90 gives 60. Alpha is stored unchanged beside it.
            byte alpha = (byte)((r + g + b) / 3);

            foreach (byte[] row in Bitmap)
            {
                for (int i = 0; i < row.Length; i += pixelSize)
                {
                    row[i] = alpha;
                    row[i + 1] = a;
                }
            }
        }


        /// <summary>
        /// Recolours only pixels whose alpha byte is nonzero, leaving alpha as it is. Fully
        /// transparent pixels keep their old gray value.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)(argb & 0xFF);
            byte value = (byte)((red + green + blue) / 3);

            foreach (byte[] row in Bitmap)
            {

                for (int i = 0; i < row.Length; i += pixelSize)
                {
                    if (row[i + 1] != 0)
                    {
                        row[i] = value;
                    }
                }
            }
        }

        internal override void ExtractSelection()
        {

        }

        /// <summary>
        /// Reports whether the existing rows can hold a width by height area. There must be at
        /// least height rows, and the first row must hold width * 2 bytes.
        /// </summary>
        internal override bool BatchBuildComponent(int width, int height)
        {
            byte[][] bitmapArr = Bitmap;

            if (bitmapArr.Length < height)
                return false;

            if (bitmapArr[0].Length < width * pixelSize)
                return false;

            return true;
        }

        /// <summary>
        /// Creates new <see cref="PdfRenderingSurface"/> that is compatible with this instance.
        /// </summary>
        /// <param name="x">X coordinate of top left resulting surface.</param>
        /// <param name="y">Y coordinate of top left resulting surface.</param>
        /// <param name="width">Width of resulting surface.</param>
        /// <param name="height">Height of resulting surface.</param>
        /// <param name="copyData">Indicates if data from this instance to copy to resulting instance.</param>
        /// <returns></returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The copy works in bytes, so column offsets and widths are doubled. Source row (y -
            // Bounds.Y1) + i goes to result row i, starting at byte (x - Bounds.X1) * 2.
            MemorySite result = new MemorySite(x, y, width, height);

            if (copyData)
            {
                byte[][] thisBitmap = this.Bitmap;
                byte[][] resultBitmap = result.Bitmap;

                for (int i = 0; i < height; i++)
                    Array.Copy(thisBitmap[(y - Bounds.Y1) + i], (x - Bounds.X1) * 2, resultBitmap[i], 0, width * 2);
            }

            return result;
        }

        /// <summary>Adjust the alpha value for all the pixels.</summary>
        /// <param name="alpha">The new alpha value</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            // Scales each alpha by alpha/256 with a +255 bias, so full values stay full. For
            // example, 255 with 255 gives (65025+255)>>8 = 255, and 255 with 128 gives 128. Gray
            // bytes are untouched.
            foreach (byte[] row in Bitmap)
            {
                for (int i = 0; i < row.Length; i += 2)
                    row[i + 1] = (byte)((255 + ((row[i + 1] * alpha))) >> 8);
            }
        }
    }
}
