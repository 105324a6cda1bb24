/*
 * Holds an 8-bit grey image with alpha as an array of row arrays, two bytes per pixel (grey, then
 * alpha). The constructors either take a row array or allocate one through BatchBuildVector. The
 * clear and recolour methods fold any RGB input into a single grey value. CreateCompatibleSurface
 * cuts a sub-rectangle out of these rows into a new surface. AdjustAlpha scales the alpha byte of
 * every pixel.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.ComponentModel;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class BookmarkOptions : PdfStripRenderingSurface<byte>
	{
        internal BookmarkOptions(int width, int height) : this(0, 0, width, height)
        {
        }

        internal BookmarkOptions() : this(0, 0, 0, 0)
        {
        }

        internal BookmarkOptions(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal BookmarkOptions(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
        {
            // Every loop below steps by pixelSize or by 2, so the grey byte sits at an even index
            // in a row and its alpha byte at the next index.
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;
            // Storage is allocated here only when no row array was supplied; a supplied array goes
            // to the base constructor instead.
            if (bitmap == null)
            {
                this.BatchBuildVector(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void JoinToolbar(int height)
        {
            NodeProvider[] result = new ControlCollection[height];
            childPath = result;

            for (int i = 0; i < height; i++)
            {
                childPath[i] = new ControlCollection(this);
            }
        }

        internal override void BatchBuildVector(int x, int y, int width, int height)
        {
            base.BatchBuildVector(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Grey is the plain mean of the three channels; for example r=30, g=60, b=90 gives 60.
            // The sum is at most 765, so the result stays within 0..255.
            byte v = (byte)((r + g + b) / 3);
            foreach (var row in this.Bitmap)
            {
                for (int i = 0; i < row.Length; i += this.pixelSize)
                {
                    row[i] = v;
                    row[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)(argb & 0xFF);

            byte v = (byte)((r + g + b) / 3);

            foreach (var row in this.Bitmap)
            {
                for (int j = 0; j < row.Length; j += this.pixelSize)
                {
                    // Only pixels with a nonzero alpha byte take the new grey; fully transparent
                    // pixels keep their old value.
                    if (row[j + 1] != 0)
                    {
                        row[j] = v;
                    }
                }
            }
        }

        internal override void SplitControl()
        {
        }

        internal override bool DeployToolbar(int width, int height)
        {
            var data = Bitmap;
            // Needs at least height rows, and checks only the first row for width * pixelSize
            // bytes.
            return data.Length >= height && data[0].Length >= width * this.pixelSize;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            BookmarkOptions result = new BookmarkOptions(x, y, width, height);
            if (copyData)
            {
                var sourceData = this.Bitmap;
                var targetData = result.Bitmap;

                for (int row = 0; row < height; row++)
                {
                    // Source coordinates are made relative to this surface's origin. With Bounds
                    // at (10,20), x=15, y=25 and width 4, row 0 copies 8 bytes from source row 5,
                    // starting at byte 10.
                    System.Array.Copy(sourceData[y - this.Bounds.Y1 + row], (x - this.Bounds.X1) * 2, targetData[row], 0, width * 2);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
			foreach (var row in Bitmap)
			{
				for (int i = 0; i < row.Length; i += 2)
				{
					// Computes roughly alpha * a / 256, biased by 255. For a=255 and alpha=128:
					// (255 + 32640) >> 8 = 128; alpha=0 gives 0.
					row[i + 1] = (byte)((255 + row[i + 1] * alpha) >> 8);
				}
			}
        }
    }
}
