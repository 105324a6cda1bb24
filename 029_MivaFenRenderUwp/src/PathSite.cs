/*
 * A strip surface of gray-plus-alpha pixels: each row array stores two bytes per pixel, gray then
 * alpha, as Clear, AdjustAlpha and the row copy all assume. The constructors chain to the
 * five-argument one, which sets the format fields. It allocates rows through ResolveDirectory only
 * when no pixel rows are supplied. ExitToolbar builds one AspectSite per column, each bound to
 * this surface.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class PathSite : PdfStripRenderingSurface<byte>
    {
        /// <summary>
        /// Forwards width and height as the last two of the four values, the positions where
        /// CreateCompatibleSurface passes its size, with zeros before them.
        /// </summary>
        internal PathSite(int width, int height) : this(0, 0, width, height)
        {
        }

        internal PathSite() : this(0, 0, 0, 0)
        {
        }

        internal PathSite(int width, int height, int pixelCount, int colorCount) : this(null, width, height, pixelCount, colorCount)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PathSite(byte[][] pixels, int width, int height, int pixelCount, int colorCount) : base(pixels, width, height, pixelCount, colorCount)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            if (pixels == null)
            {
                this.ResolveDirectory(width, height, pixelCount, colorCount);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void ExitToolbar(int columnCount)
        {
            addressLength = new AspectSite[columnCount];

            for (int i = 0; i < columnCount; i++)
            {
                addressLength[i] = new AspectSite(this);
            }
        }

        internal override void ResolveDirectory(int width, int height, int pixelCount, int colorCount)
        {
            base.ResolveDirectory(width, height, pixelCount, colorCount);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Gray is the truncated mean of the three channels, so pure red 255, 0, 0 gives 85.
            byte gray = (byte)((r + g + b) / 3);

            foreach (byte[] row in Bitmap)
            {
                int byteIndex = 0;

                while (byteIndex < row.Length)
                {
                    row[byteIndex] = gray;
                    row[byteIndex + 1] = a;

                    byteIndex += pixelSize;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            var r = (byte)(argb >> 16 & 0xFF);
            var g = (byte)(argb >> 8 & 0xFF);
            var b = (byte)(argb & 0xFF);

            var gray = (byte)((r + g + b) / 3);

            foreach (var row in Bitmap)
            {
                int byteIndex = 0;
                while (byteIndex < row.Length)
                {
                    // Only pixels whose alpha byte is non-zero take the new gray; the alpha byte
                    // itself is left unchanged.
                    if (row[byteIndex + 1] != 0)
                    {
                        row[byteIndex] = gray;
                    }
                    byteIndex += pixelSize;
                }
            }
        }

        internal override void ResolveRegistry()
        {
        }

        /// <summary>
        /// Test the bitmap.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <returns>True if the bitmap is large enough.</returns>
        internal override bool TestPlugin(int width, int height)
        {
            var bitmap = Bitmap;
            // Checks only the row count and the byte length of row 0, so all rows are taken to
            // share that length. A width needs width * 2 bytes.
            return bitmap.Length >= height && !(bitmap[0].Length < width * pixelSize);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PathSite(x, y, width, height);

            if (copyData)
            {
                var sourceRows = Bitmap;
                var targetRows = surface.Bitmap;

                for (int row = 0; row < height; row++) //Copy by rows
                {
                    // Source row y - Bounds.Y1 + row, starting at byte (x - Bounds.X1) * 2, fills
                    // target row row with width * 2 bytes. The region must lie inside this
                    // surface.
                    System.Array.Copy(sourceRows[y - Bounds.Y1 + row], (x - Bounds.X1) * 2, targetRows[row], 0, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] row in Bitmap)
            {
                for (int index = 0; index < row.Length; index += 2)
                {
                    // Scales alpha by alpha / 256 with a bias of 255. A stored 255 with alpha 128
                    // gives (255 + 32640) >> 8 = 128; 255 with 255 stays 255, and 0 stays 0.
                    row[index + 1] = (byte)(((255 + row[index + 1] * alpha) >> 8));
                }
            }
        }
    }
}
