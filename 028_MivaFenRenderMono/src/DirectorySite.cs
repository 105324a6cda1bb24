namespace MivaFen.Render.Mono
{
    using System.ComponentModel;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Represents 8-bit image data with one byte per pixel.
    /// Additional byte is used for alpha mask per pixel data.
    /// This format is used for intermediate rendering surfaces
    /// to compose multiple layers into final color image.
    /// </summary>
    internal class DirectorySite : PdfStripRenderingSurface<byte>
    {
        internal DirectorySite(int width, int height)
            : this(null, 0, 0, width, height)
        {
        }

        internal DirectorySite()
            : this(null, 0, 0, 0, 0)
        {
        }

        internal DirectorySite(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectorySite"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DirectorySite(byte[][] data, int x, int y, int width, int height)
             : base(data, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            // Two bytes per pixel: gray value followed by alpha.
            pixelSize = 2;
            if (data == null)
            {
                // Only allocates rows when no data was supplied; supplied rows are used as they
                // are.
                LoadAspect(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        /// <summary>
        /// Prepares the managed image buffer.
        /// </summary>
        /// <param name="size">Image buffer row count.</param>
        internal override void FindControl(int size)
        {
            uriList = new MethodEditor[size];
            for (int i = 0; i < size; i++)
            {
                uriList[i] = new MethodEditor(this);
            }
        }

        internal override void LoadAspect(int x, int y, int width, int height)
        {
            base.LoadAspect(x, y, width, height);
        }

        /// <summary>
        /// Clears the surface.
        /// </summary>
        /// <param name="r">The r.</param>
        /// <param name="g">The g.</param>
        /// <param name="b">The b.</param>
        /// <param name="a">The alpha.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Color is reduced to gray by a plain average; (255, 0, 0) gives 85.
            var value = (byte)((r + g + b) / 3);
            foreach (var scanLine in Bitmap)
            {
                for (int i = 0; i < scanLine.Length; i += pixelSize)
                {
                    scanLine[i] = value;
                    scanLine[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)((argb) & 0xFF);
            byte value = (byte)((r + g + b) / 3);

            foreach (var scanLine in Bitmap)
            {
                for (int j = 0; j < scanLine.Length; j += pixelSize)
                {
                    // Only pixels with non-zero alpha are recolored; fully transparent ones keep
                    // their gray value.
                    if (scanLine[j + 1] != 0)
                    {
                        scanLine[j] = value;
                    }
                }
            }
        }

        internal override void ResolveAssembly()
        {
        }

        internal override bool CleanPartition(int width, int height)
        {
            var rows = Bitmap;

            // Checks only the first row's length, assuming all rows share one size; needs at least
            // one row.
            return rows.Length >= height && rows[0].Length >= width * pixelSize;
        }

        /// <summary>
        /// Creates the compatible surface.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="copyData">if set to <c>true</c> [copy data].</param>
        /// <returns>New rendering surface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var s = new DirectorySite(x, y, width, height);
            if (copyData)
            {
                var rows = Bitmap;
                var nrows = s.Bitmap;
                for (int yi = 0; yi < height; yi++)
                {
                    // Offsets and lengths are doubled because each pixel takes two bytes.
                    System.Array.Copy(rows[y - Bounds.Y1 + yi], (x - Bounds.X1) * 2, nrows[yi], 0, width * 2);
                }
            }

            return s;
        }

        /// <summary>
        /// Adjusts the surface alpha.
        /// </summary>
        /// <param name="alpha">The alpha.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var scanLine in Bitmap)
            {
                for (int i = 0; i < scanLine.Length; i += 2)
                {
                    // Scales alpha by alpha / 256 with a small rounding bias; 255 over 255 gives
                    // (255 + 65025) >> 8 = 255.
                    scanLine[i + 1] = (byte)((0xFF + scanLine[i + 1] * alpha) >> 8);
                }
            }
        }
    }
}
