/*
 * Writes gray-plus-alpha pixels into a byte surface that stores two bytes per pixel, gray first
 * and alpha second. Each entry point turns its target into the byte offset ((row − Bounds.Y1) ×
 * userDataHeader + (x − Bounds.X1)) × 2 and leaves the blending to nextWrapper.FreePath.
 * ExitAspect handles the coverage spans of a scanline, FreeFunction a row of ARGB colors converted
 * through lineBuffer, and SortBuilder rows copied from another byte surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class EmulatorEventArgs : XmlFileFactory
    {
        private PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int MaxLinePixels = 0x4000;

        internal EmulatorEventArgs(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            // 0x8000 bytes hold MaxLinePixels (0x4000) pixels at two bytes each, so FreeFunction's
            // count must not exceed 0x4000.
            lineBuffer = new byte[0x8000];
        }

        /// <summary>
        /// Packs alpha into the high byte and the integer mean of red, green and blue into the low
        /// byte; 0x80FF0000 gives alpha 0x80 and gray 255 / 3 = 85, so the result is 0x8055.
        /// </summary>
        internal override int LoadDrive(int color)
        {
            byte a = (byte)((color >> 24) & 0xFF);
            byte b = (byte)((color >> 16) & 0xFF);
            byte c = (byte)((color >> 8) & 0xFF);
            byte d = (byte)((color) & 0xFF);
            byte e = (byte)((b + c + d) / 3);

            return (a << 8 | e);
        }

        internal override void ExitAspect(PackageConverter scanline)
        {
            int row = scanline.AllocateDrive;

            int spanCount = scanline.RegisterAction();

            // Spans are numbered from 1, as PackageConverter fills them. Row 10, Bounds at (0, 0),
            // userDataHeader 100 and span start 5 give byte offset (10 × 100 + 5) × 2 = 2010, and
            // the span's coverage is read from lastUri onward.
            for (int i = 1; i <= spanCount; i++)
            {
                StoreResolver span = scanline.uriToken[i];

                nextWrapper.FreePath(surface.Bitmap, ((row - surface.Bounds.Y1) * surface.userDataHeader + (span.lockID - surface.Bounds.X1)) << 1, span.pathHeader, scanline.addressID, scanline.versionHandle, span.lastUri);
            }
        }

        internal override void FreeFunction(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            {
                byte red, green, blue, alpha;

                for (int i = 0; i < count; i++)
                {
                    alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                    red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                    green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                    blue = (byte)((colors[colorOffset + i]) & 0xFF);
                    // Gray goes to the even index and alpha to the following odd index, matching
                    // the surface's pixel layout.
                    this.lineBuffer[i << 1] = (byte)((red + green + blue) / 3);
                    this.lineBuffer[(i << 1) + 1] = alpha;
                }
            }

            // The line buffer was filled from index 0, so it is read from index 0 as well.
            this.nextWrapper.FreePath(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.userDataHeader + (x - this.surface.Bounds.X1)) << 1, count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void SortBuilder(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be a PdfByteRenderingSurface and a non-null mask a
            // PdfGray8RenderingSurface; the as-casts give null for any other type, and reading
            // Bitmap then fails.
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.userDataHeader;
            byte[] maskBitmap;

            if (mask == null)
            {
                // Without a mask, one row of 0xFF bytes sized to the source stride is built, and
                // maskStride 0 makes every row read that same row from index 0, so every pixel
                // gets full mask.
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.userDataHeader];

                for (int i = 0; i < source.userDataHeader; i++)
                {
                    maskBitmap[i] = 0xFF;
                }
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            // With a mask, row i reads its mask bytes from i × source stride + sourceX.
            for (int i = 0; i < height; i++)
            {
                // Source rows and columns are taken relative to the source's Y and X bounds.
                this.nextWrapper.FreePath(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.userDataHeader + (destX - this.surface.Bounds.X1)) << 1, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.userDataHeader + (sourceX - source.Bounds.X1)) << 1, maskBitmap, i * maskStride + maskX);
            }
        }
    }
}
