using MivaFen.PdfFunctions;

namespace MivaFen.Rendering.RenderingSurfaces
{
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Represents a bitmap for soft mask rendering support.
    /// </summary>
    public interface IMaskRenderingSurface
    {
        /// <summary>
        /// Gets the native representation of mask bitmap rendering surface.
        /// </summary>
        object MaskBitmap { get; }

        /// <summary>
        /// Gets the bounds of the mask bitmap.
        /// </summary>
        BoundingBox MaskBounds { get; }


        /// <summary>
        /// Extract rectangle from mask bitmap.
        /// </summary>
        /// <param name="extractBounds">The area to extract.</param>
        /// <returns>The extracted rectangle as mask rendering surface.</returns>
        IMaskRenderingSurface Extract(BoundingBox extractBounds);


        /// <summary>
        /// Returns a mask rendering surface that covers the given, larger bounds; it is the
        /// counterpart of Extract. Callers get a new surface back and should use that result rather
        /// than expect the receiver itself to change size.
        /// </summary>
        IMaskRenderingSurface Expand(BoundingBox expandBounds);

        /// <summary>
        /// Merge maks on the top of the mask rendering surface using provided rectangle offsets.
        /// </summary>
        /// <param name="topMask">Top mask to merge onto rendering surface.</param>
        /// <param name="mergeBounds">The rectangle bounds of the merge.</param>
        IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds);

        /// <summary>
        /// This overload also takes a mask that was already merged and returns the merged surface,
        /// with topMask placed at the offsets of mergeBounds. It pairs with the two-argument Merge
        /// above, which has no such source.
        /// </summary>
        IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, IMaskRenderingSurface mergedMask, BoundingBox mergeBounds);

        /// <summary>
        /// Combines two mask surfaces into one. This is an instance method but both masks are given
        /// as arguments, so the receiver need not be one of the inputs.
        /// </summary>
        IMaskRenderingSurface Union(IMaskRenderingSurface mask1, IMaskRenderingSurface mask2);

        /// <summary>
        /// Gets rendering surface index for given pixel cordinates.
        /// </summary>
        /// <param name="x">The x-axis pixel cordinate.</param>
        /// <param name="y">The y-axis pixel cordinate.</param>
        /// <param name="xOrigin">The x-axis origin of rectangle in which rendering will be done.</param>
        /// <param name="yOrigin">The y-axis origin of rectangle in which rendering will be done.</param>
        /// <param name="width">The width of the rectangle in which rendering will be done.</param>
        int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width);

        /// <summary>
        /// Gets line of alpha values of the given color producer.
        /// </summary>
        /// <param name="y">The line to get.</param>
        /// <param name="yOrigin">yOrigin Representes the y-origin of component.</param>
        byte[] GetMaskLine(int y, int yOrigin);

        /// <summary>
        /// Adjust byte value of 0 to 1 by given alpha value.
        /// </summary>
        /// <param name="alpha">The alpha value used to adjust byte value of 0 to 1 alpha range.</param>
        void Adjust(byte alpha);


        /// <summary>
        /// Passes each mask value through the given PDF function, which maps one input value to one
        /// output. It is applied on the whole surface, so calling it twice applies the function
        /// twice.
        /// </summary>
        void ApplyTransferFunction(PdfFunction transferFunction);

        /// <summary>
        /// Returns the native renderer object of the mask surface as object; callers cast it to the
        /// type of the surface they created.
        /// </summary>
        object GetMaskRenderer();
    }
}
