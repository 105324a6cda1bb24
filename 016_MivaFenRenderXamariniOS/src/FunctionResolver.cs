/*
 * Draws into a strip surface of byte rows that hold three bytes per pixel, passing each span to
 * parentFilter.AttachServer. BatchBuildAction places the spans queued on a Dialog for one
 * scanline. LoadDialog first unpacks a row of packed int pixels into a reusable
 * four-byte-per-pixel buffer. FindClient copies a rectangle row by row from another byte strip
 * surface whose pixels are four bytes wide. Destination columns are scaled by 3 and source columns
 * by 4 before each call.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class FunctionResolver : IconQueue
    {
        private PdfStripRenderingSurface<byte> _surface;

        /// <summary>
        /// A scratch buffer shared by every LoadDialog call and never reallocated, so a single row
        /// may hold at most _maxPixelCount pixels before the writes run past its end.
        /// </summary>
        private byte[] _pictureWithColor;

        private const int _maxPixelCount = 65536;

        internal FunctionResolver(PdfStripRenderingSurface<byte> surface)
        {
            _surface = surface;
            // 65536 pixels at four bytes each gives 262144 bytes.
            _pictureWithColor = new byte[_maxPixelCount * 4];
        }

        internal override void BatchBuildAction(Dialog renderingColorConverter)
        {
            int curY = renderingColorConverter.ResolveReference;
            int length = renderingColorConverter.DetachQueue();
            int batch = 1;
            DomainConverter info;

            var bitmaps = _surface.Bitmap;
            for (; batch <= length; batch++)
            {
                info = renderingColorConverter.nextPropStore[batch];
                // The column is multiplied by 3 because each destination pixel spans three bytes:
                // sessionCount 40 with Bounds.X1 0 starts at byte 120 of the row.
                parentFilter.AttachServer(bitmaps[curY - _surface.Bounds.Y1],
                    (info.sessionCount - _surface.Bounds.X1) * 3,
                    info.activePath,
                    renderingColorConverter.colorToken,
                    renderingColorConverter.wrapper,
                    info.filterInitialized);
            }
        }

        internal override void LoadDialog(int left, int top, int width, int[] pixels, int pixelStart, byte[] mask, int maskStart)
        {
            // Each int is split into bytes taken from bits 16-23, 8-15 and 0-7, with bits 24-31
            // stored last, so 0x80FF4020 becomes FF 40 20 80.
            for (int x = 0; x < width; x++)
            {
                _pictureWithColor[4 * x + 3] = (byte)((pixels[pixelStart + x] >> 24) & 0xff);
                _pictureWithColor[4 * x] = (byte)((pixels[pixelStart + x] >> 16) & 0xff);
                _pictureWithColor[4 * x + 1] = (byte)((pixels[pixelStart + x] >> 8) & 0xff);
                _pictureWithColor[4 * x + 2] = (byte)(pixels[pixelStart + x] & 0xff);
            }

            parentFilter.AttachServer(_surface.Bitmap[top - _surface.Bounds.Y1],
                (left - _surface.Bounds.X1) * 3,
                width,
                _pictureWithColor,
                0,
                mask,
                maskStart);
        }

        internal override void FindClient(PdfRenderingSurface dataSurface, int dataLeft, int dataTop, int width, int height, int clipLeft, int clipTop, IMaskRenderingSurface clipSurface, int clipStride)
        {
            // The as-cast gives null for any surface that is not a PdfStripRenderingSurface<byte>,
            // and reading Bitmap would then throw.
            var dataBitmaps = (dataSurface as PdfStripRenderingSurface<byte>).Bitmap;

            int clipBitmap = dataLeft;
            int clipOffset = 0;

            byte[][] clipBitmaps;

            // With a clip surface, mask row i pairs with output row i and reading starts at
            // dataLeft. Without one, a single row of 255 values the width of dataSurface stands in
            // for every mask row and is read from column 0.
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
                    ((byte[])clipBitmaps[0])[i] = 255;
            }

            var bitmaps = _surface.Bitmap;
            for (int dataBitmap = 0; dataBitmap < height; dataBitmap++)
            {
                // The destination column is scaled by 3 and the source column by 4, so column 5 is
                // byte 15 in the output row but byte 20 in the source row.
                parentFilter.AttachServer(bitmaps[dataBitmap + clipTop - _surface.Bounds.Y1],
                    (clipLeft - _surface.Bounds.X1) * 3,
                    width,
                    dataBitmaps[dataBitmap + dataTop - dataSurface.Bounds.Y1],
                    (dataLeft - dataSurface.Bounds.X1) * 4,
                    clipBitmaps[dataBitmap * clipOffset],
                    clipBitmap);
            }
        }
    }
}
