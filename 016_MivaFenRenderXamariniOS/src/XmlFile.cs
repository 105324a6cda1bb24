/*
 * Draws into a gray strip surface, one byte array per row, through parentFilter.SplitClient,
 * reducing colour to gray plus alpha on the way. OpenAddin packs one ARGB int into alpha and gray.
 * LoadDialog converts a whole row into a reusable two-byte-per-pixel buffer and draws it under a
 * mask. BatchBuildAction places spans queued on a Dialog for one scanline. FindClient copies a
 * rectangle row by row from a CommandSettings surface whose rows hold two bytes per pixel. Row
 * indices subtract Bounds.Y1 and columns subtract Bounds.X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class XmlFile : IconQueue
    {
        private PdfGray8StripRenderingSurface _surface;

        private byte[] _pictureWithColor;

        /// <summary>
        /// A LoadDialog row may hold up to 65536 pixels, and the buffer stores two bytes for each.
        /// </summary>
        private const int _maxPixelCount = 65536;

        internal XmlFile(PdfGray8StripRenderingSurface surface)
        {
            _surface = surface;
            _pictureWithColor = new byte[_maxPixelCount * 2];
        }

        /// <summary>
        /// The sum r + g + b is computed as an int, so it cannot wrap before the division. White
        /// with zero alpha, 0x00FFFFFF, gives 765 / 3 = 255 and returns 0x00FF.
        /// </summary>
        internal override int OpenAddin(int color)
        {
            byte t = (byte)((color >> 24) & 0xff);
            byte r = (byte)((color >> 16) & 0xff);
            byte g = (byte)((color >> 8) & 0xff);
            byte b = (byte)(color & 0xff);
            byte gray = (byte)((r + g + b) / 3);

            return  (t << 8) | gray;
        }

        internal override void BatchBuildAction(Dialog renderingColorConverter)
        {
            int curY = renderingColorConverter.ResolveReference;
            int length = renderingColorConverter.DetachQueue();
            int batch = 1;
            DomainConverter info;

            var bitmaps = _surface.Bitmap;

            // Reads nextPropStore[1] through nextPropStore[length]; each span goes to row curY -
            // Bounds.Y1 at column sessionCount - Bounds.X1.
            for (; batch <= length; batch++)
            {
                info = renderingColorConverter.nextPropStore[batch];
                parentFilter.SplitClient(bitmaps[curY - _surface.Bounds.Y1],
                    info.sessionCount - _surface.Bounds.X1,
                    info.activePath,
                    renderingColorConverter.colorToken,
                    renderingColorConverter.wrapper,
                    info.filterInitialized);
            }
        }

        internal override void LoadDialog(int left, int top, int width, int[] pixels, int pixelStart, byte[] mask, int maskStart)
        {
            byte t, r, g, b;
            // Gray, the truncated average of the three colour bytes, goes to the even byte of each
            // pair, and alpha goes to the odd byte.
            for (int x = 0; x < width; x++)
            {
                t = (byte)((pixels[pixelStart + x] >> 24) & 0xff);
                r = (byte)((pixels[pixelStart + x] >> 16) & 0xff);
                g = (byte)((pixels[pixelStart + x] >> 8) & 0xff);
                b = (byte)(pixels[pixelStart + x] & 0xff);
                _pictureWithColor[2 * x] = (byte)((r + g + b) / 3);
                _pictureWithColor[2 * x + 1] = t;
            }

            var bitmaps = _surface.Bitmap;

            parentFilter.SplitClient(bitmaps[top - _surface.Bounds.Y1],
                left - _surface.Bounds.X1,
                width,
                _pictureWithColor,
                0,
                mask,
                maskStart);
        }

        internal override void FindClient(PdfRenderingSurface dataSurface, int dataLeft, int dataTop, int width, int height, int clipLeft, int clipTop, IMaskRenderingSurface clipSurface, int clipStride)
        {
            // The as-cast to CommandSettings gives null for any other surface type, and reading
            // Bitmap would then throw.
            var dataBitmaps = (dataSurface as CommandSettings).Bitmap;
            int clipBitmap = dataLeft;
            // clipOffset is 1 with a clip surface, so mask row y serves output row y. It is 0
            // without one, so clipBitmaps[0] is reused; clipBitmap sets the starting column the
            // same way.
            int clipOffset = 0;

            byte[][] clipBitmaps;

            if (clipSurface != null)
            {
                clipBitmaps = (clipSurface as PdfGray8StripRenderingSurface).Bitmap;
                clipOffset = 1;
            }
            else
            {
                clipStride = 0;
                clipBitmap = 0;
                clipBitmaps = new byte[1][];
                clipBitmaps[0] = new byte[dataSurface.Width];
                for (int i = 0; i < clipBitmaps[0].Length; i++)
                {
                    ((byte[])clipBitmaps[0])[i] = 255;
                }
            }

            var bitmaps = _surface.Bitmap;
            for (int y = 0; y < height; y++)
            {
                // The output row y + clipTop and the source row y + dataTop are each shifted by
                // their own surface's Bounds.Y1. The source column is doubled, so dataLeft 6 with
                // Bounds.X1 2 starts at byte 8.
                parentFilter.SplitClient(bitmaps[(y + clipTop) - _surface.Bounds.Y1],
                    clipLeft - _surface.Bounds.X1,
                    width,
                    dataBitmaps[y + dataTop - dataSurface.Bounds.Y1],
                    (dataLeft - dataSurface.Bounds.X1) * 2,
                    clipBitmaps[y * clipOffset],
                    clipBitmap);
            }
        }
    }
}
