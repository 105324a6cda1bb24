using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Represents 8 bit alpha channel based mask used during rendering.
	/// </summary>
	public interface IMaskRenderingSurface
	{
		/// <summary>
		/// Gets mask bitmap.
		/// </summary>
		object MaskBitmap { get; }

		/// <summary>
		/// Gets mask bounds.
		/// </summary>
		BoundingBox MaskBounds { get; }

		/// <summary>
		/// Extract part of mask.
		/// </summary>
		/// <param name="extractBounds">Extract bounds.</param>
		/// <returns>Extracted mask.</returns>
		IMaskRenderingSurface Extract(BoundingBox extractBounds);

		/// <summary>
		/// Expands mask to bounds.
		/// </summary>
		/// <param name="expandBounds">Expand bounds.</param>
		/// <returns>Expanded mask.</returns>
		IMaskRenderingSurface Expand(BoundingBox expandBounds);

		/// <summary>
		/// Merges masks combining content of merged masks using alpha blend.
		/// </summary>
		/// <param name="topMask">Top mask.</param>
		/// <param name="mergeBounds">Merge area.</param>
		/// <returns>Merged mask.</returns>
		IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds);

		/// <summary>
		/// Merges masks combining content of merged masks using alpha blend.
		/// </summary>
		/// <param name="topMask">Top mask.</param>
		/// <param name="mergedMask">Mask that will replace specified area of current mask.</param>
		/// <param name="mergeBounds">Merge area.</param>
		/// <returns>Merged mask.</returns>
		IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, IMaskRenderingSurface mergedMask, BoundingBox mergeBounds);

		/// <summary>
		/// Returns union with another mask.
		/// </summary>
		/// <param name="mask1">Mask to union.</param>
		/// <param name="mask2">Mask to union.</param>
		/// <returns>Union mask or null.</returns>
		IMaskRenderingSurface Union(IMaskRenderingSurface mask1, IMaskRenderingSurface mask2);

		/// <summary>
		/// Gets pixel index.
		/// </summary>
		/// <param name="x">Pixel x coordinate.</param>
		/// <param name="y">Pixel y coordinate.</param>
		/// <param name="xOrigin">Mask origin x coordinate.</param>
		/// <param name="yOrigin">Mask origin y coordinate.</param>
		/// <param name="width">Page width.</param>
		/// <returns>Pixel index.</returns>
		int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width);

		/// <summary>
		/// Gets mask line data.
		/// </summary>
		/// <param name="y">Line y coordinate.</param>
		/// <param name="yOrigin">Mask origin y coordinate.</param>
		/// <returns>Mask line.</returns>
		byte[] GetMaskLine(int y, int yOrigin);

		/// <summary>
		/// Multiplies mask values by specified alpha.
		/// </summary>
		/// <param name="alpha">Alpha value.</param>
		void Adjust(byte alpha);

		/// <summary>
		/// Applies transfer function to mask.
		/// </summary>
		/// <param name="transferFunction">Transfer function.</param>
		void ApplyTransferFunction(PdfFunction transferFunction);

		/// <summary>
		/// Returns mask renderer.
		/// </summary>
		/// <returns>Mask renderer.</returns>
		object GetMaskRenderer();
	}

}
