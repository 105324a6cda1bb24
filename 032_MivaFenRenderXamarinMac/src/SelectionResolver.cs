/*
 * Draws into a surface that stores two bytes per pixel, gray then alpha, converting colors to that
 * layout. Colors become gray by averaging red, green and blue, and alpha is kept as is. Spans,
 * converted pixel rows and copied rectangles each compute a destination byte offset from the
 * surface bounds and width. pathLength.TestDevice then performs the write with its mask.
 */
using MivaFen.Rendering.Caching;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SelectionResolver : PageEditor
    {
        private PdfByteRenderingSurface surface;

        private byte[] grayAlphaRow;

        private const int MaxRowLength = 16384;

        internal SelectionResolver(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            // Two bytes per pixel for up to MaxRowLength pixels: 16384 × 2 = 32768.
            grayAlphaRow = new byte[32768];
        }

        internal override int NavigateAssembly(int color)
        {
            var a = (byte) ((color >> 24) & 0xff);
            var r = (byte) ((color >> 16) & 0xff);
            var g = (byte) ((color >> 8) & 0xff);
            var b = (byte) ((color >> 0) & 0xff);
            var avg = (byte) ((r + g + b)/3);

            // Packs alpha above gray; e.g. 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85,
            // so 0x8055.
            return (a << 8) | avg;
        }

        internal override void CheckNetwork(MenuToken token)
        {
            var y = token.FindDockingPane;
            var n = token.DisposePartition();
            for (var i = 1; i <= n; i++)
            {
                var point = token.firstCaption[i];
                // Pixel offset doubled because each pixel takes two bytes; the token buffer and
                // its offset are the span's source.
                pathLength.TestDevice(surface.Bitmap,
                    ((y - surface.Bounds.Y1)*surface.childContainer +
                     (point.captionAvailable - surface.Bounds.X1))*2,
                    point.handlerInitialized, token.colorEnabled, token.idCache,
                    point.activeKeywords);
            }
        }

        internal override void RebuildToolbar(int x, int y, int count,
            int[] pixels,
            int pixelOffset, byte[] mask, int maskOffset)
        {
            {
                byte alpha, r, g, b;
                // Each ARGB pixel becomes a gray byte and an alpha byte at 2*i and 2*i+1 in the
                // scratch row.
                for (var i = 0; i < count; i++)
                {
                    alpha = (byte) ((pixels[pixelOffset + i] >> 24) & 0xff);
                    r = (byte) ((pixels[pixelOffset + i] >> 16) & 0xff);
                    g = (byte) ((pixels[pixelOffset + i] >> 8) & 0xff);
                    b = (byte) ((pixels[pixelOffset + i] >> 0) & 0xff);
                    grayAlphaRow[2*i] = (byte) ((r + g + b)/3);
                    grayAlphaRow[2*i + 1] = alpha;
                }
            }
            var destinationIndex = ((y - surface.Bounds.Y1)*surface.childContainer +
                             (x - surface.Bounds.X1))*2;
            // The converted pixels start at index 0, so the source offset passed is 0.
            pathLength.TestDevice(surface.Bitmap, destinationIndex, count, grayAlphaRow,
                0,
                mask, maskOffset);
        }

        internal override void ConnectFile(PdfRenderingSurface source, int sourceX,
            int sourceY,
            int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask,
            int maskOffset)
        {
            var pageBitmapArray = ((PdfByteRenderingSurface) source).Bitmap;


            var skipMask = sourceX;
            var maskStride = source.childContainer;

            byte[] sourceBitmapArray;
            // A mask surface is read with the source width as its stride and starts each row at
            // sourceX.
            if (mask != null)
            {
                sourceBitmapArray = ((PdfGray8RenderingSurface) mask).Bitmap;
            }
            else
            {
                // Without a mask, one row of 255 bytes of the source width is built; with stride
                // 0, every row reuses it.
                maskOffset = 0;
                skipMask = 0;
                maskStride = 0;
                sourceBitmapArray = new byte[source.childContainer];
                for (var i = 0; i < source.childContainer; i++)
                    sourceBitmapArray[i] = byte.MaxValue;
            }


            // Copies the rectangle one row at a time, with destination and source offsets in bytes
            // at two per pixel.
            for (var i = 0; i < height; i++)
            {
                pathLength.TestDevice(surface.Bitmap,
                    ((i + destinationY - surface.Bounds.Y1)*surface.childContainer +
                     (destinationX - surface.Bounds.X1))*2, width, pageBitmapArray,
                    ((i + sourceY - source.Bounds.Y1)*source.childContainer +
                     sourceX)*2, sourceBitmapArray, i*maskStride + skipMask);
            }
        }
    }
}
