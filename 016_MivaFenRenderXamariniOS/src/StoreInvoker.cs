/*
 * Holds an 8-bit grey image with alpha in one flat byte array, two bytes per pixel (grey, then
 * alpha), with a row stride of Width * 2. Clear and SetColorForOpaquePixels fold RGB input into a
 * mean grey. CreateCompatibleSurface copies sub-rectangles row by row, and ClearClient writes the
 * raw buffer to a stream.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class StoreInvoker : PdfByteRenderingSurface
    {
        internal StoreInvoker(int width, int height) : this(0, 0, width, height)
        {
            // Only this constructor sets hasAlphaChannel; BatchBuildVector does not set it.
            hasAlphaChannel = true;
        }

        internal StoreInvoker() : base() 
        {
            BatchBuildVector(0, 0, 0, 0);
        }

        internal StoreInvoker(int x, int y, int width, int height) : base()
        {
            BatchBuildVector(x, y, width, height);
        }

        internal override void BatchBuildVector(int x, int y, int width, int height)
        {
            // Two bytes per pixel, so a 10 x 4 surface takes 80 bytes.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void JoinToolbar(int height)
        {
            NodeProvider[] result = new TextFileService[height];
            childPath = result;

            for (int i = 0; i < height; i++)
            {
                childPath[i] = new TextFileService(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)(argb & 0xFF);

            byte v = (byte)((r + g + b) / 3);

            // The loop bound comes from Width * Height, not from the array length.
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels whose alpha byte is nonzero are recoloured.
                if (bitmap[(i + 1)] != 0)
                {
                    bitmap[i] = v;
                }
            }
        }

        internal override void SplitControl()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            StoreInvoker result = new StoreInvoker(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source offset is ((row within this surface) * Width + column) * 2. With the
                    // origin at (0,0), Width 50, x=4 and y=2, row 0 copies width * 2 bytes from
                    // offset 208.
                    System.Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 2, result.bitmap, i * width * 2, width * 2);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // For example, r=255, g=0, b=0 gives grey 85, and a is written unchanged into every
            // alpha byte.
            byte v = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = v;
                bitmap[i + 1] = a;
            }
        }

        /// <summary>
        /// Writes Width * Height * 2 bytes, which is the whole interleaved grey and alpha buffer.
        /// </summary>
        internal override void ClearClient(Stream syncObjectCollection)
        {
            syncObjectCollection.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool DeployToolbar(int width, int height)
        {
            // Only the total byte count is compared, not the width and height separately.
            return width * height * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales alpha by roughly alpha / 256. For a=255 and alpha=255, (255 + 65025) >> 8
                // = 255; alpha=0 makes every pixel transparent.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
