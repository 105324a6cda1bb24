using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo;

/// <summary>
/// Writes rasterized coverage spans into an 8-bit mask strip surface.
/// </summary>
internal class FormConverter : ActionInvoker
{
    /// <summary>
    /// Coverage bytes are copied straight into this surface, so each mask pixel ends up holding the
    /// raw span coverage.
    /// </summary>
    private PdfGray8StripRenderingSurface mask;

    /// <summary>
    /// Construct a new instance of the class <see cref="FormConverter"/> for <paramref name="mask"/>.
    /// </summary>
    /// <param name="mask">Mask surface that receives the coverage values.</param>
    internal FormConverter(PdfGray8StripRenderingSurface mask)
    {
        this.mask = mask;
    }

    internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface OrderOutline()
    {
        return this.mask;
    }

    internal override void DetachVector(DeviceContext context)
    {
        var y = context.OpenOutline;
        // Spans are numbered from 1 up to the count returned by UnregisterIcon.
        var spanCount = context.UnregisterIcon();
        for (var index = 1; index <= spanCount; index++)
        {
            var span = context.rootFont[index];
            // Copies firstCancel coverage bytes, starting at offset logLength in managerToken, to
            // the mask row at column activeColor minus Bounds.X1.
            Buffer.BlockCopy(context.managerToken, span.logLength, this.mask.Bitmap[y - this.mask.Bounds.Y1], span.activeColor - this.mask.Bounds.X1, span.firstCancel);
        }
    }
}
