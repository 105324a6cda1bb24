/*
 * Sends rasterizer output into an integer surface stored as one flat array. A pixel at (x, y) sits
 * at index (y - Bounds.Y1) * activeName + (x - Bounds.X1), so activeName serves as the row length.
 * Spans from a DeviceContext, a ready-made run of colors, and a masked rectangle from another
 * integer surface are each turned into such an index and passed to windowHeader.ClonePlugin.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo;

/// <summary>
/// Writes rasterized spans into an integer rendering surface with one value per pixel.
/// </summary>
internal class DirectoryTable : ActionInvoker
{
    private PdfIntRenderingSurface surface;

    /// <summary>
    /// Construct a new instance of the class <see cref="DirectoryTable"/> for <paramref name="surface" />.
    /// </summary>
    /// <param name="surface">The surface that receives the pixels.</param>
    internal DirectoryTable(MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface)
    {
        this.surface = surface;
    }

    internal override void DetachVector(DeviceContext context)
    {
        var y = context.OpenOutline;
        var spanCount = context.UnregisterIcon();

        for (var index = 1; index <= spanCount; index++)
        {
            var span = context.rootFont[index];
            // Example: with Bounds starting at (10, 20) and activeName 100, a span that starts at
            // x = 15 on row y = 22 begins at index 2 * 100 + 5 = 205.
            windowHeader.ClonePlugin(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.activeName + (span.activeColor - this.surface.Bounds.X1), span.firstCancel, context.messageToken, context.managerToken, span.logLength);
        }
    }

    internal override void CloneCondition(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
    {
        this.windowHeader.ClonePlugin(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.activeName + (x - this.surface.Bounds.X1), length, colors, colorOffset, covers, coverOffset);
    }

    internal override void RemoveVector(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
    {
        var bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface).Bitmap;
        var maskOffset = sourceX;
        // With a mask, row i of the mask starts at i * source.activeName + sourceX, so the mask is
        // read with the source's row length and horizontal start.
        var maskStride = source.activeName;

        byte[] maskBitmap;
        if (mask == null)
        {
            maskY = 0;
            // Without a mask, stride and offset are both 0, so every row reads the same all-0xFF
            // row.
            maskOffset = maskStride = 0;
            maskBitmap = new byte[source.activeName];
            for (var i = 0; i < source.activeName; i++)
            {
                maskBitmap[i] = 0xFF;
            }
        }
        else
        {
            maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
        }

        for (var i = 0; i < height; i++)
        {
            this.windowHeader.ClonePlugin(this.surface.Bitmap, (i + targetY - this.surface.Bounds.Y1) * this.surface.activeName + (targetX - this.surface.Bounds.X1), width, bitmap, (i + sourceY - source.Bounds.Y1) * source.activeName + sourceX,
                maskBitmap, i * maskStride + maskOffset);
        }
    }
}
