/*
 * Contract for a mask surface that exposes its bitmap as an object, together with its bounds.
 * Extract, Expand, Merge and Union each return an IMaskRenderingSurface rather than void, so
 * callers continue with the returned mask. Per-pixel access goes through GetIndexForPixel and
 * GetMaskLine, both of which take origin coordinates. Adjust and ApplyTransferFunction return
 * nothing.
 */
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;
namespace MivaFen.Rendering.RenderingSurfaces
{
	public interface IMaskRenderingSurface
	{
		object MaskBitmap { get; }

		BoundingBox MaskBounds { get; }

		IMaskRenderingSurface Extract(BoundingBox extractBounds);

		IMaskRenderingSurface Expand(BoundingBox expandBounds);

		IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds);

		/// <summary>
		/// This overload takes an extra mask, mergedMask, besides the top mask and the bounds.
		/// </summary>
		IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, IMaskRenderingSurface mergedMask, BoundingBox mergeBounds);

		IMaskRenderingSurface Union(IMaskRenderingSurface mask1, IMaskRenderingSurface mask2);

		/// <summary>
		/// Takes a pixel position, an origin and a row width, and returns an int index.
		/// </summary>
		int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width);

		byte[] GetMaskLine(int y, int yOrigin);

		void Adjust(byte alpha);

		void ApplyTransferFunction(PdfFunction transferFunction);

		object GetMaskRenderer();
	}
}
