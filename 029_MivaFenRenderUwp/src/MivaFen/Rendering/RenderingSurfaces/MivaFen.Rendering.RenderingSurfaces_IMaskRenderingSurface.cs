/*
 * Contract for a mask surface that exposes its bitmap as an untyped object along with its bounds.
 * It derives further masks through Extract, Expand, Merge and Union. Pixels are read through an
 * index computation or a byte line. Alpha and transfer-function adjustments return nothing.
 */
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

// ReSharper disable CheckNamespace

namespace MivaFen.Rendering.RenderingSurfaces;

public interface IMaskRenderingSurface
{
    object MaskBitmap { get; }

    BoundingBox MaskBounds { get; }

    IMaskRenderingSurface Extract(BoundingBox extractBounds);

    IMaskRenderingSurface Expand(BoundingBox expandBounds);

    IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds);

    IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, IMaskRenderingSurface mergedMask, BoundingBox mergeBounds);

    IMaskRenderingSurface Union(IMaskRenderingSurface mask1, IMaskRenderingSurface mask2);

    int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width);

    byte[] GetMaskLine(int y, int yOrigin);

    void Adjust(byte alpha);

    void ApplyTransferFunction(PdfFunction transferFunction);

    object GetMaskRenderer();
}
