/*
 * Declares a mask surface that exposes its bitmap and bounds, combines with other masks by
 * extracting, expanding, merging and union, and is read by pixel index or line by line.
 */
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Defines the operations of a mask rendering surface.
    /// </summary>
    public interface IMaskRenderingSurface
    {
        object MaskBitmap { get; }

        BoundingBox MaskBounds { get; }

        IMaskRenderingSurface Extract(BoundingBox extractBounds);

        IMaskRenderingSurface Expand(BoundingBox expandBounds);

        IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds);

        /// <summary>
        /// This overload takes a second mask, mergedMask, besides topMask; the other takes only
        /// topMask and the bounds.
        /// </summary>
        IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, IMaskRenderingSurface mergedMask, BoundingBox mergeBounds);

        IMaskRenderingSurface Union(IMaskRenderingSurface mask1, IMaskRenderingSurface mask2);

        int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width);

        byte[] GetMaskLine(int y, int yOrigin);

        void Adjust(byte alpha);

        void ApplyTransferFunction(PdfFunction transferFunction);

        object GetMaskRenderer();
    }
}
