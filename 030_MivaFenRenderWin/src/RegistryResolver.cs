/*
 * Writes packed ARGB ints straight onto an int surface, one int per pixel, with no color
 * conversion. Each method computes the destination index from the surface bounds and row width and
 * passes the pixels to the filterLength helper's SelectToolbar, which must be set beforehand.
 * PublishAssembly is not overridden, so colors pass through the base class unchanged.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class RegistryResolver : SolutionLayout
    {
        private PdfIntRenderingSurface surface;

        internal RegistryResolver(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override void AttachLine(ConnectionInfo scanline)
        {
            int _outer = scanline.CheckSolution;
            int _repeatInner = scanline.BatchBuildDeployment();
            for (int _inner = 1; _inner <= _repeatInner; _inner++)
            {
                XmlFile _run = scanline.logAvailable[_inner];
                // The destination index is (row - Y1) * row width + (x - X1), the same origin rule
                // the byte surfaces use.
                filterLength.SelectToolbar(
                    captionLength: surface.Bitmap,
                    previousUrl: (_outer - surface.Bounds.Y1) * surface.managerCache + (_run.captionLength - surface.Bounds.X1),
                    childCancel: _run.previousUrl,
                    wrapperDisposed: scanline.categoryID,
                    childCategory: scanline.currentOptions,
                    filterLength: _run.childCancel
                );
            }
        }

        internal override void Join(int x, int y, int length, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            // pixels and pixelOffset are passed on untouched, since the surface stores the same
            // packed format.
            this.filterLength.SelectToolbar(
                surface.Bitmap,
                (y - surface.Bounds.Y1) * surface.managerCache + (x - surface.Bounds.X1),
                length,
                pixels,
                pixelOffset,
                mask,
                maskOffset
            );
        }

        internal override void ListMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            int[] _bitmap = (source as PdfIntRenderingSurface).Bitmap;
            int _u = sourceX;
            int _tW = source.managerCache;

            byte[] _mask;

            // A missing mask is replaced by one all-0xFF row, reused for every row by setting the
            // row step and column start to 0.
            if (mask == null)
            {
                maskOffset = 0;
                _u = 0;
                _tW = 0;
                _mask = new byte[source.managerCache];
                for (int _l = 0; _l < source.managerCache; _l++)
                {
                    _mask[_l] = 0xFF;
                }
            }
            else
            {
                _mask = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int _v = 0; _v < height; _v++)
            {
                // Source offsets count ints, so no scaling by pixel size is applied.
                this.filterLength.SelectToolbar(
                    surface.Bitmap,
                    (_v + destinationY - surface.Bounds.Y1) * surface.managerCache + (destinationX - surface.Bounds.X1),
                    width,
                    _bitmap,
                    (_v + sourceY - source.Bounds.Y1) * source.managerCache + sourceX,
                    _mask,
                    _v * _tW + _u
                );
            }
        }
    }
}
