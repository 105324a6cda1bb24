/*
 * Draws into a flat byte surface with four bytes per pixel through parentFilter.PrintTeltanex, and
 * the source data is also four bytes per pixel. BatchBuildAction places the spans queued on a
 * Dialog for one scanline. LoadDialog unpacks a row of packed int pixels into a reusable buffer
 * and draws it under a byte mask. FindClient copies a rectangle from another such surface,
 * optionally through a gray clip surface. Offsets are (row * Width + column) * 4 on both sides.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PackageList : IconQueue
    {
        private PdfByteRenderingSurface _surface;

        private byte[] _pictureWithColor;

        /// <summary>
        /// A row passed to LoadDialog may hold at most 32768 pixels, which is the 131072-byte
        /// buffer divided by four.
        /// </summary>
        private const int _maxPixelCount = 32768;

        internal PackageList(PdfByteRenderingSurface surface)
        {
            _surface = surface;
            _pictureWithColor = new byte[_maxPixelCount * 4];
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

                // With Bounds at (10, 20), Width 640, curY 22 and sessionCount 15, the byte offset
                // is (2 * 640 + 5) * 4 = 5140.
                parentFilter.PrintTeltanex(_surface.Bitmap,
                    ((curY - _surface.Bounds.Y1) * _surface.Width + (info.sessionCount - _surface.Bounds.X1)) * 4,
                    info.activePath,
                    renderingColorConverter.colorToken,
                    renderingColorConverter.wrapper,
                    info.filterInitialized);
            }
        }

        internal override void LoadDialog(int left, int top, int width, int[] pixels, int pixelStart, byte[] mask, int maskStart)
        {
            // Bytes are taken per pixel from bits 16-23, 8-15 and 0-7, with alpha from bits 24-31
            // stored last. This is the same layout FunctionResolver and TeltanexFactory build.
            for (int x = 0; x < width; x++)
            {
                _pictureWithColor[4 * x + 3] = (byte)((pixels[pixelStart + x] >> 24) & 0xff);
                _pictureWithColor[4 * x] = (byte)((pixels[pixelStart + x] >> 16) & 0xff);
                _pictureWithColor[4 * x + 1] = (byte)((pixels[pixelStart + x] >> 8) & 0xff);
                _pictureWithColor[4 * x + 2] = (byte)(pixels[pixelStart + x] & 0xff);
            }

            parentFilter.PrintTeltanex(_surface.Bitmap,
                ((top - _surface.Bounds.Y1) * _surface.Width + (left - _surface.Bounds.X1)) * 4,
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
            // With a clip surface, mask row i starts at i * dataSurface.Width + dataLeft. In the
            // 255-filled fallback both terms are 0, so one row serves every output row.
            int clipOffset = dataSurface.Width;
            byte[] clipPixels;

            if (clipSurface != null)
            {
                clipPixels = (clipSurface as PdfGray8RenderingSurface).Bitmap;
            }
            else
            {
                clipStride = 0;
                clipBitmap = 0;
                clipOffset = 0;
                clipPixels = new byte[dataSurface.Width];
                for (int i = 0; i < clipPixels.Length; i++)
                {
                    clipPixels[i] = 255;
                }
            }

            for (int dataPixel = 0; dataPixel < height; dataPixel++)
            {
                // The mask index advances by clipOffset per row. With dataSurface.Width 200 and
                // dataLeft 8, row 3 reads the mask from index 608.
                parentFilter.PrintTeltanex(_surface.Bitmap,
                    ((dataPixel + clipTop - _surface.Bounds.Y1) * _surface.Width + (clipLeft - _surface.Bounds.X1)) * 4,
                    width,
                    dataBitmaps,
                    ((dataPixel + dataTop - dataSurface.Bounds.Y1) * dataSurface.Width + (dataLeft - dataSurface.Bounds.X1)) * 4,
                    clipPixels,
                    dataPixel * clipOffset + clipBitmap);
            }
        }
    }
}
