/*
 * Draws into a flat byte surface of three bytes per pixel through parentFilter.AttachServer,
 * taking source pixels that are four bytes wide. BatchBuildAction places spans queued on a Dialog
 * for one scanline. LoadDialog unpacks a row of packed ints into four-byte groups in a reusable
 * buffer. FindClient copies a rectangle from another byte surface under an optional gray clip. The
 * destination offset is (row * Width + column) * 3, and the source offset uses 4 in place of 3.
 */
using MivaFen.Rendering.Renderers;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TeltanexFactory : IconQueue
    {
        private PdfByteRenderingSurface _surface;

        private byte[] _pictureWithColor;

        /// <summary>
        /// Limits a LoadDialog row to 16384 pixels, since the buffer is 65536 bytes at four bytes
        /// per pixel.
        /// </summary>
        private const int _maxPixelCount = 16384;

        internal TeltanexFactory(PdfByteRenderingSurface surface)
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

                // With Bounds at (0, 0), Width 100, curY 2 and sessionCount 5, the byte offset is
                // (200 + 5) * 3 = 615. Entries 1 through length are read.
                parentFilter.AttachServer(_surface.Bitmap,
                    ((curY - _surface.Bounds.Y1) * _surface.Width + (info.sessionCount - _surface.Bounds.X1)) * 3,
                    info.activePath,
                    renderingColorConverter.colorToken,
                    renderingColorConverter.wrapper,
                    info.filterInitialized
                    );
            }
        }

        internal override void LoadDialog(int left, int top, int width, int[] pixels, int pixelStart, byte[] mask, int maskStart)
        {
            // Bytes are taken from bits 16-23, 8-15 and 0-7, with alpha from bits 24-31 stored
            // last, so 0x80FF4020 becomes FF 40 20 80.
            for (int x = 0; x < width; x++)
            {
                _pictureWithColor[4 * x + 3] = (byte)((pixels[pixelStart + x] >> 24) & 0xff);
                _pictureWithColor[4 * x] = (byte)((pixels[pixelStart + x] >> 16) & 0xff);
                _pictureWithColor[4 * x + 1] = (byte)((pixels[pixelStart + x] >> 8) & 0xff);
                _pictureWithColor[4 * x + 2] = (byte)(pixels[pixelStart + x] & 0xff);
            }

            parentFilter.AttachServer(_surface.Bitmap,
                ((top - _surface.Bounds.Y1) * _surface.Width + (left - _surface.Bounds.X1)) * 3,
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
            int clipOffset = dataSurface.Width;
            byte[] clipPixels;

            // With a clip surface, mask row i starts at i * dataSurface.Width + dataLeft.
            // Otherwise a single row of dataSurface.Width bytes, all 255, is read from index 0 for
            // every row.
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
                for (int i = 0; i < dataSurface.Width; i++)
                {
                    clipPixels[i] = 255;
                }
            }

            for (int dataBitmap = 0; dataBitmap < height; dataBitmap++)
            {
                // The destination and source are scaled differently: column 5 is byte 15 in the
                // surface but byte 20 in dataBitmaps.
                parentFilter.AttachServer(_surface.Bitmap,
                    ((dataBitmap + clipTop - _surface.Bounds.Y1) * _surface.Width + (clipLeft - _surface.Bounds.X1)) * 3,
                    width,
                    dataBitmaps,
                    ((dataBitmap + dataTop - dataSurface.Bounds.Y1) * dataSurface.Width + (dataLeft - dataSurface.Bounds.X1)) * 4,
                    clipPixels,
                    dataBitmap * clipOffset + clipBitmap);
            }
        }
    }
}
