/*
 * Draws into a flat byte surface through parentFilter.SplitClient, reducing colour to a gray byte
 * plus alpha. OpenAddin packs one ARGB int that way. LoadDialog converts a whole row into a
 * reusable two-byte-per-pixel buffer before drawing it under a mask. BatchBuildAction places spans
 * queued on a Dialog for one scanline, and FindClient copies a rectangle from another byte surface
 * whose pixels are two bytes wide. Destination offsets here are one unit per pixel, while source
 * offsets in FindClient are doubled.
 */
using MivaFen.Rendering.Renderers;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TeltanexInfo : IconQueue
    {
        private PdfByteRenderingSurface _surface;

        private byte[] _pictureWithColor;

        private const int _maxPixelCount = 16384;

        internal TeltanexInfo(PdfByteRenderingSurface surface)
        {
            _surface = surface;
            // The buffer lets a LoadDialog row hold up to 16384 pixels, at two bytes each.
            _pictureWithColor = new byte[_maxPixelCount * 2];
        }

        /// <summary>
        /// Averages the three colour bytes with integer division and puts alpha above the gray
        /// byte. For 0x80102030 the average is (16 + 32 + 48) / 3 = 32, giving 0x8020.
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

                // Unlike NetworkType, which writes to the same kind of surface, this offset is not
                // multiplied, so row 3 and column 7 of a 100-wide surface with Bounds at (0, 0)
                // give 307.
                parentFilter.SplitClient(_surface.Bitmap,
                    (curY - _surface.Bounds.Y1) * _surface.Width + (info.sessionCount - _surface.Bounds.X1),
                    info.activePath,
                    renderingColorConverter.colorToken,
                    renderingColorConverter.wrapper,
                    info.filterInitialized);
            }
        }

        internal override void LoadDialog(int left, int top, int width, int[] pixels, int pixelStart, byte[] mask, int maskStart)
        {
            byte t, r, g, b;
            for (int x = 0; x < width; x++)
            {
                t = (byte)((pixels[pixelStart + x] >> 24) & 0xff);
                r = (byte)((pixels[pixelStart + x] >> 16) & 0xff);
                g = (byte)((pixels[pixelStart + x] >> 8) & 0xff);
                b = (byte)(pixels[pixelStart + x] & 0xff);
                // Gray comes first and alpha second, and integer division drops any remainder, so
                // red 1, green 1 and blue 2 give a gray of 1.
                _pictureWithColor[2 * x] = (byte)((r + g + b) / 3);
                _pictureWithColor[2 * x + 1] = t;
            }

            parentFilter.SplitClient(_surface.Bitmap,
                (top - _surface.Bounds.Y1) * _surface.Width + (left - _surface.Bounds.X1),
                width,
                _pictureWithColor,
                0,
                mask,
                maskStart);
        }

        internal override void FindClient(PdfRenderingSurface dataSurface, int dataLeft, int dataTop, int width, int height,
            int clipLeft, int clipTop, IMaskRenderingSurface clipSurface, int clipStride)
        {
            // The as-cast gives null unless dataSurface is a PdfByteRenderingSurface, and reading
            // Bitmap would then throw.
            var dataBitmaps = (dataSurface as PdfByteRenderingSurface).Bitmap;

            int clipBitmap = dataLeft;
            // With a clip surface, mask row i starts at i * dataSurface.Width + dataLeft. The
            // fallback sets both terms to 0 and reuses one all-255 row.
            int clipOffset = dataSurface.Width;
            byte[] clipBitmaps;

            if (clipSurface != null)
            {
                clipBitmaps = (clipSurface as PdfGray8RenderingSurface).Bitmap;
            }
            else
            {
                clipStride = 0;
                clipBitmap = 0;
                clipOffset = 0;
                clipBitmaps = new byte[dataSurface.Width];
                for (int i = 0; i < dataSurface.Width; i++)
                {
                    clipBitmaps[i] = 255;
                }
            }

            for (int dataBitmap = 0; dataBitmap < height; dataBitmap++)
            {
                // For dataLeft 4 with Bounds.X1 0, the source starts at byte 8 of its row, while
                // the destination column stays 4.
                parentFilter.SplitClient(_surface.Bitmap,
                    (dataBitmap + clipTop - _surface.Bounds.Y1) * _surface.Width + (clipLeft - _surface.Bounds.X1),
                    width,
                    dataBitmaps,
                    ((dataBitmap + dataTop - dataSurface.Bounds.Y1) * dataSurface.Width + (dataLeft - dataSurface.Bounds.X1)) * 2,
                    clipBitmaps,
                    dataBitmap * clipOffset + clipBitmap
                );
            }
        }
    }
}
