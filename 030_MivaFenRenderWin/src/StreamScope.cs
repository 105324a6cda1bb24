/*
 * Writes spans, image rows and rectangles into an integer surface whose Bitmap is one flat int
 * array, one element per pixel, with surface.parentTimer elements per row. Each position becomes a
 * single index, (y - Bounds.Y1) * parentTimer + (x - Bounds.X1). With Bounds at the origin and a
 * stride of 100, the point (10, 5) maps to 510. The copying is delegated to
 * parentCancel.SelectRegistry, which is given the destination array and that index.
 */
namespace MivaFen.Render.Win
{
    internal class StreamScope : DomainService
    {
        Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface;

        internal StreamScope(Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override void DetachProcess(ControlAttribute scanline)
        {
            int y = scanline.SelectProject,
                count = scanline.BuildPackage();

            // Span slots run from 1 through the BuildPackage count; slot 0 is not read.
            for(int i = 1; i <= count; i++)
            {
                AssistantHelper selector = scanline.childOutput[i];
                parentCancel.SelectRegistry(surface.Bitmap, (y - surface.Bounds.Y1) * surface.parentTimer + (selector.outputAvailable - surface.Bounds.X1), selector.lastId, scanline.windowDisposed, scanline.categoryLength, selector.lastFilter);
            }
        }

        internal override void ViewImage(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            parentCancel.SelectRegistry(surface.Bitmap, (y - surface.Bounds.Y1) * surface.parentTimer + (x - surface.Bounds.X1), count, pixels, offset, mask, maskOffset);
        }

        internal override void CleanActivator(Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, Pdf.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
        {
            int[] lineCollection = (source as Pdf.Rendering.RenderingSurfaces.PdfIntRenderingSurface).Bitmap;
            int bufferCollection = sourceX, backgroundBuffer = source.parentTimer;
            byte[] rootReasonCache;

            // Without a mask, one row of 255 bytes serves every line: backgroundBuffer and
            // bufferCollection are both 0, so the mask index i * backgroundBuffer +
            // bufferCollection stays 0. With a mask, that index advances by the source width per
            // line and starts at sourceX.
            if (mask == null)
            {
                bufferCollection = 0;
                backgroundBuffer = 0;
                rootReasonCache = new byte[source.parentTimer];
                for(int i = 0; i < source.parentTimer; i++)
                {
                    rootReasonCache[i] = 255;
                }
            }
            else
            {
                rootReasonCache = (mask as Pdf.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for(int i = 0; i < height; i++)
            {
                parentCancel.SelectRegistry(surface.Bitmap, (i + destinationY - surface.Bounds.Y1) * surface.parentTimer + (destinationX - surface.Bounds.X1), width, lineCollection, (i + sourceY - source.Bounds.Y1) * source.parentTimer + (sourceX - source.Bounds.X1), rootReasonCache, i * backgroundBuffer + bufferCollection);
            }
        }
    }
}
