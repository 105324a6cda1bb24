/*
 * Draws into a strip surface whose rows are int arrays, passing every span to
 * parentFilter.PrintTeltanex with a destination row, a column and a pixel count. BatchBuildAction
 * places the spans queued on a Dialog for one scanline. LoadDialog places one row of packed int
 * pixels under a byte mask. FindClient copies a rectangle row by row from another int strip
 * surface. All three turn page coordinates into array positions by subtracting the surface's
 * Bounds.X1 and Bounds.Y1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ClientLoader : IconQueue
    {
        private PdfStripRenderingSurface<int> _surface;

        internal ClientLoader(PdfStripRenderingSurface<int> surface)
        {
            _surface = surface;
        }

        internal override void BatchBuildAction(Dialog renderingColorConverter)
        {
            int curY = renderingColorConverter.ResolveReference;
            int length = renderingColorConverter.DetachQueue();
            int batch = 1;
            DomainConverter info;

            var bitmaps = _surface.Bitmap;
            // The loop is 1-based and inclusive. For example, with Bounds at X1=50 and Y1=100,
            // curY 103 and sessionCount 60, the span lands in row 3 at column 10.
            for (; batch <= length; batch++)
            {
                info = renderingColorConverter.nextPropStore[batch];
                parentFilter.PrintTeltanex(bitmaps[curY - _surface.Bounds.Y1],
                    info.sessionCount - _surface.Bounds.X1,
                    info.activePath,
                    renderingColorConverter.colorToken,
                    renderingColorConverter.wrapper,
                    info.filterInitialized
                    );
            }
        }

        internal override void LoadDialog(int left, int top, int width, int[] pixels, int pixelStart, byte[] mask, int maskStart)
        {
            // The int pixels go to the row unchanged, and only the row and column are shifted into
            // surface space.
            parentFilter.PrintTeltanex(_surface.Bitmap[top - _surface.Bounds.Y1],
                left - _surface.Bounds.X1,
                width,
                pixels,
                pixelStart,
                mask,
                maskStart);
        }

        internal override void FindClient(PdfRenderingSurface dataSurface, int dataLeft, int dataTop, int width, int height, int clipLeft, int clipTop, IMaskRenderingSurface clipSurface, int clipStride)
        {
            // The as-cast gives null for any other surface type, and reading Bitmap would then
            // throw, so dataSurface must be a PdfStripRenderingSurface<int>.
            var dataBitmaps = (dataSurface as PdfStripRenderingSurface<int>).Bitmap;

            int clipBitmap = dataLeft;
            int clipOffset = 0;

            byte[][] clipBitmaps;

            // With a clip surface, mask row i serves output row i and reading starts at column
            // dataLeft. Without one, a single row of 255 values as wide as dataSurface serves
            // every output row from column 0, because clipOffset stays 0.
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
            for (int dataBitmap = 0; dataBitmap < height; dataBitmap++)
            {
                parentFilter.PrintTeltanex(bitmaps[dataBitmap + clipTop - _surface.Bounds.Y1],
                    clipLeft - _surface.Bounds.X1,
                    width,
                    dataBitmaps[dataBitmap + dataTop - dataSurface.Bounds.Y1],
                    dataLeft - dataSurface.Bounds.X1,
                    clipBitmaps[dataBitmap * clipOffset],
                    clipBitmap
                );
            }
        }
    }
}
