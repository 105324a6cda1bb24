/*
 * Draws into a flat byte surface that stores two bytes per pixel, gray then alpha, through
 * parentFilter.UncheckTemplate. OpenAddin reduces an ARGB int to alpha and gray. LoadDialog makes
 * the same reduction for a whole row into a reusable buffer and then draws it under a mask.
 * BatchBuildAction places the spans queued on a Dialog for one scanline, and FindClient copies a
 * rectangle from another two-byte surface. Every offset is (row * Width + column) * 2.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class NetworkType : IconQueue
    {
        private PdfByteRenderingSurface _surface;

        private byte[] _pictureWithColor;

        private const int _maxPixelCount = 16384;

        internal NetworkType(PdfByteRenderingSurface surface)
        {
            _surface = surface;
            // The buffer holds one converted row of 16384 pixels at two bytes each, and wider rows
            // would write past its end.
            _pictureWithColor = new byte[_maxPixelCount * 2];
        }

        /// <summary>
        /// Averages red, green and blue with integer division and puts alpha in bits 8-15 and the
        /// gray value in bits 0-7. For 0xFF306090 the average is (48 + 96 + 144) / 3 = 96, so the
        /// result is 0xFF60. Because alpha is a byte before the shift, the result never exceeds
        /// 0xFFFF.
        /// </summary>
        internal override int OpenAddin(int color)
        {
            byte t = (byte)((color >> 24) & 0xff);
            byte r = (byte)((color >> 16) & 0xff);
            byte g = (byte)((color >> 8) & 0xff);
            byte b = (byte)(color & 0xff);
            byte gray = (byte)((r + g + b) / 3);
            return (t << 8) | gray;
        }

        internal override void BatchBuildAction(Dialog renderingColorConverter)
        {
            int curY = renderingColorConverter.ResolveReference;
            int length = renderingColorConverter.DetachQueue();
            int batch = 1;
            DomainConverter info;

            for (; batch <= length; batch++)
            {
                info = renderingColorConverter.nextPropStore[batch];

                // With Bounds at (0, 0), Width 100, curY 3 and sessionCount 7, the byte offset is
                // (300 + 7) * 2 = 614. Entries 1 through length are read.
                parentFilter.UncheckTemplate(_surface.Bitmap,
                    ((curY - _surface.Bounds.Y1) * _surface.Width + (info.sessionCount - _surface.Bounds.X1)) * 2,
                    info.activePath,
                    renderingColorConverter.colorToken,
                    renderingColorConverter.wrapper,
                    info.filterInitialized);
            }
        }

        internal override void LoadDialog(int left, int top, int width, int[] pixels, int pixelStart, byte[] mask, int maskStart)
        {
            byte t, r, g, b;
            // Uses the same per-pixel reduction as OpenAddin, but stores the gray byte first and
            // alpha second in the buffer.
            for (int x = 0; x < width; x++)
            {
                t = (byte)((pixels[pixelStart + x] >> 24) & 0xff);
                r = (byte)((pixels[pixelStart + x] >> 16) & 0xff);
                g = (byte)((pixels[pixelStart + x] >> 8) & 0xff);
                b = (byte)(pixels[pixelStart + x] & 0xff);
                _pictureWithColor[2 * x] = (byte)((r + g + b) / 3);
                _pictureWithColor[2 * x + 1] = t;
            }

            parentFilter.UncheckTemplate(_surface.Bitmap,
                ((top - _surface.Bounds.Y1) * _surface.Width + (left - _surface.Bounds.X1)) * 2,
                width,
                _pictureWithColor,
                0,
                mask,
                maskStart);
        }

        internal override void FindClient(PdfRenderingSurface dataSurface, int dataLeft, int dataTop, int width, int height, int clipLeft, int clipTop, IMaskRenderingSurface clipSurface, int clipStride)
        {
            // The as-cast gives null unless dataSurface is a PdfByteRenderingSurface, and reading
            // Bitmap would then throw.
            var dataBitmaps = (dataSurface as PdfByteRenderingSurface).Bitmap;

            int clipBitmap = dataLeft;
            // With a clip surface, mask row i begins at i * dataSurface.Width + dataLeft, so the
            // mask is stepped by the data surface's width.
            int clipOffset = dataSurface.Width;
            byte[] clipBitmaps;

            if (clipSurface != null)
            {
                clipBitmaps = (clipSurface as PdfGray8RenderingSurface).Bitmap;
            }
            else
            {
                // Without a clip surface, both stride and start are 0, so every row reads the same
                // all-255 row from index 0.
                clipStride = 0;
                clipBitmap = 0;
                clipOffset = 0;
                clipBitmaps = new byte[dataSurface.Width];
                for (int i = 0; i < clipBitmaps.Length; i++)
                {
                    clipBitmaps[i] = 255;
                }
            }

            for (int dataBitmap = 0; dataBitmap < height; dataBitmap++)
            {
                // Both sides use two bytes per pixel: source row 1 at column 3 of a 50-wide data
                // surface with Bounds at (0, 0) starts at (50 + 3) * 2 = 106.
                parentFilter.UncheckTemplate(_surface.Bitmap,
                    ((dataBitmap + clipTop - _surface.Bounds.Y1) * _surface.Width + (clipLeft - _surface.Bounds.X1)) * 2,
                    width,
                    dataBitmaps,
                    ((dataBitmap + dataTop - dataSurface.Bounds.Y1) * dataSurface.Width + (dataLeft - dataSurface.Bounds.X1)) * 2,
                    clipBitmaps,
                    dataBitmap * clipOffset + clipBitmap);
            }
        }
    }
}
