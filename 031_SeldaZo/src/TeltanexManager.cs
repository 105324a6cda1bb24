/*
 * Implements a strip-based gray surface whose rows are separate byte arrays, with two bytes per
 * pixel: gray, then alpha. The constructors funnel into the data constructor, which sets the
 * surface type and pixel size and lets the base class allocate rows when no data is given. Color
 * operations reduce RGB to a gray level by plain averaging. The remaining overrides copy regions,
 * check capacity and scale alpha in that two-byte layout.
 */
namespace SeldaZo
{
    using System;
    using System.ComponentModel;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class TeltanexManager : PdfStripRenderingSurface<byte>
    {
        #region constructors

        internal TeltanexManager(int width, int height)
            : this(0, 0, width, height)
        {

        }

        internal TeltanexManager()
            : this(0, 0, 0, 0)
        {

        }

        internal TeltanexManager(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TeltanexManager(byte[][] data, int x, int y, int width, int height)
            : base(data, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            // pixelSize is set before ShowOptions runs below, so anything that method reads sees
            // two bytes per pixel.
            pixelSize = 2;
            if (data == null)
            {
                ShowOptions(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        #endregion

        #region methods

        internal override void ShowConnection(int count)
        {
            // Replaces the scope array with count new entries, each tied to this surface.
            rootValues = new ActivityScope[count];
            for (int i = 0; i < count; i++)
            {
                rootValues[i] = new ActivityScope(this);
            }
        }

        internal override void ShowOptions(int x, int y, int width, int height)
        {
            base.ShowOptions(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Plain average of the three channels: (255,0,0) gives 85.
            byte gray = (byte)((r + g + b) / 3);
            foreach (byte[] area in Bitmap)
            {
                for (int i = 0; i < area.Length; )
                {
                    area[i] = gray;
                    area[i + 1] = a;
                    i += pixelSize;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)((argb) & 0xFF);
            byte gray = (byte)((r + g + b) / 3);
            for (int i = 0; i < Width * Height * 2;)
            {
                foreach (byte[] area in Bitmap)
                {
                    for (int j = 0; j < area.Length;)
                    {
                        // Only pixels with nonzero alpha take the new gray; fully transparent ones
                        // keep their old value.
                        if (area[j + 1] != 0)
                        {
                            area[j] = gray;
                        }

                        j += pixelSize;
                    }
                }

                i += 2;
            }
        }

        internal override void ReplacePlugin()
        {
            
        }

        internal override bool ChangePage(int width, int height)
        {
            byte[][] rawBitmap = Bitmap;
            // Needs at least height rows and a first row of width*2 bytes.
            return rawBitmap.Length >= height && rawBitmap[0].Length >= (width * pixelSize);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            TeltanexManager bitmap = new TeltanexManager(x, y, width, height);
            if (copyData)
            {
                byte[][] rawBitmap = Bitmap;
                byte[][] dest = bitmap.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    // Offsets are in bytes, so columns count double: with Bounds.X1 = 10 and x =
                    // 15, each row copy starts at byte 10 and takes width*2 bytes.
                    Array.Copy(rawBitmap[(y - Bounds.Y1) + i], (x - Bounds.X1) * 2, dest[i], 0, (width * 2));
                }
            }

            return bitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] area in Bitmap)
            {
                for (int i = 0; i < area.Length; i += 2)
                {
                    // Scales alpha by alpha/256 with +255 rounding: 255 with alpha 128 gives 32895
                    // >> 8 = 128, and 255 with alpha 255 stays 255.
                    area[i + 1] = (byte)((255 + (area[i + 1] * alpha)) >> 8);
                }
            }
        }

        #endregion
    }
}
