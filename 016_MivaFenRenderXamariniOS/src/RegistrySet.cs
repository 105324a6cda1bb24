/*
 * Fills a PdfIntRenderingSurface that stores one int per pixel, so colors reach
 * handlerHandle.EnableStore unchanged, with no scratch buffer. Every offset is counted in pixels,
 * not bytes. It offers the same three paths as the byte fillers: per-line entries, explicit color
 * runs, and masked copies from another surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class RegistrySet : ClientAttribute
{
    private PdfIntRenderingSurface surface;

    internal RegistrySet(PdfIntRenderingSurface surface)
    {
        this.surface = surface;
    }

    internal override void BatchBuildActivator(ToolbarConverter line)
    {
        var y = line.UnregisterBitmap;

        int l_Count = line.BatchBuildProcess();

        for (int i = 1; i <= l_Count; i++)
        {
            PartitionContext l_Pack = line.generatorHeader[i];

            // Example: Bounds at (0,0), Width 100, y 2 and start x 5 write from index 205.
            handlerHandle.EnableStore(this.surface.Bitmap,
                (y - this.surface.Bounds.Y1) * this.surface.Width + (l_Pack.versionAvailable - this.surface.Bounds.X1),
                l_Pack.previousCancel, line.logInstance, line.colorInitialized, l_Pack.valuesID);
        }
    }

    internal override void EnableComponent(int x, int y, int count, int[] colors,
        int colorsOffset, byte[] coverage, int coverageOffset)
    {
        // No conversion happens here: colors and colorsOffset go straight to EnableStore.
        this.handlerHandle.EnableStore(this.surface.Bitmap,
            (y - this.surface.Bounds.Y1) * this.surface.Width +
            (x - this.surface.Bounds.X1), count, colors, colorsOffset, coverage, coverageOffset);
    }

    internal override void ChangeIcon(
        PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX,
        int destinationY, IMaskRenderingSurface maskSurface, int maskY)
    {
        // The source must be a PdfIntRenderingSurface and any mask a PdfGray8RenderingSurface;
        // otherwise the casts throw InvalidCastException.
        int[] src = ((PdfIntRenderingSurface) source).Bitmap;
        int srcOffset = sourceX;
        int stride = source.Width;

        byte[] mask;

        // With no mask, one row of 0xFF bytes gives full coverage and stride 0 reuses it for each
        // row. With a mask, row i reads from i × source.Width + sourceX.
        if ((object) maskSurface == null)
        {
            maskY = 0;
            srcOffset = 0;
            stride = 0;
            mask = new byte[source.Width];

            int i = 0;
            while (i < source.Width)
            {
                mask[i] = 0xFF;
                i++;
            }
        }
        else
        {
            mask = ((PdfGray8RenderingSurface) maskSurface).Bitmap;
        }

        for (int i = 0; i < height; i++)
        {
            this.handlerHandle.EnableStore(this.surface.Bitmap,
                (i + destinationY - this.surface.Bounds.Y1) * this.surface.Width +
                (destinationX - this.surface.Bounds.X1), width, src,
                (i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), mask,
                (i*stride) + srcOffset);
        }
    }
}
