using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Represents graphics renderer.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IGraphicRenderer
	{
		/// <summary>
		/// Gets capabilities of renderer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		Dictionary<string, string> Capabilities { get; }

		/// <summary>
		/// Gets rendering matrix that will be used for rendering bounds with specified coordinates.
		/// </summary>
		/// <param name="llx">Left coordinate.</param>
		/// <param name="lly">Bottom coordinate.</param>
		/// <param name="urx">Right coordinate.</param>
		/// <param name="ury">Top coordinate.</param>
		/// <param name="rotation">Page rotation in degrees.</param>
		/// <returns>Rendering matrix.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation);

		/// <summary>
		/// Creates rendering surface of preferred type compatible with renderer and specified bounds.
		/// </summary>
		/// <param name="x">Surface left coordinate.</param>
		/// <param name="y">Surface top coordinate.</param>
		/// <param name="width">Surface width.</param>
		/// <param name="height">Surface height.</param>
		/// <returns>Rendering surface.</returns>
		PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height);


		/// <summary>
		/// Creates rendering surface of preferred type compatible with renderer using external previously allocated pixels.
		/// </summary>
		/// <param name="surface">Array of pixels.</param>
		/// <param name="x">Surface left coordinate.</param>
		/// <param name="y">Surface top coordinate.</param>
		/// <param name="width">Surface width.</param>
		/// <param name="height">Surface height.</param>
		/// <returns>Rendering surface.</returns>
		PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height);

		/// <summary>
		/// Initializes renderer.
		/// </summary>
		/// <param name="renderingSurface">Rendering surface.</param>
		/// <param name="renderingMatrix">Rendering matrix.</param>
		/// <param name="pageImageBounds">Page image bounds.</param>
		/// <param name="initialClipRectangle">Image surface clip rectangle.</param>
		/// <param name="pageBox">Page box.</param>
		/// <param name="rotation">Page rotation.</param>
		/// <param name="sx">Renderer x-axis scale.</param>
		/// <param name="sy">Renderer y-axis scale.</param>
		/// <param name="snapRectanglesToGrid">Snap rectangles to grid flag.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid);

		/// <summary>
		/// Releases renderer instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Release();

		/// <summary>
		/// Post process rendering surface when rendering has been completed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void PostProcessRenderingSurface();

		/// <summary>
		/// Clones renderer instance.
		/// </summary>
		/// <returns>New renderer.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IGraphicRenderer Clone();

		/// <summary>
		/// Sets parent thread id for cloned renderer.
		/// </summary>
		/// <param name="threadID">Parent thread id.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetThreadID(int threadID);

		/// <summary>
		/// Saves current graphics state.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SaveGraphicsState(PdfRenderNode node);

		/// <summary>
		/// Restores current graphics state.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void RestoreGraphicsState(PdfRenderNode node);

		/// <summary>
		/// Sets blend mode.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetBlendMode(PdfRenderNode node);

		/// <summary>
		/// Strokes path.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void StrokePath(PdfRenderNode node);

		/// <summary>
		/// Clip stroke path.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ClipStrokePath(PdfRenderNode node);

		/// <summary>
		/// Fills path.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void FillPath(PdfRenderNode node);

		/// <summary>
		/// Adds path to clip rectangle.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ClipPath(PdfRenderNode node);

		/// <summary>
		/// Fills shading.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void FillShading(PdfRenderNode node);

		/// <summary>
		/// Renders image.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void RenderImage(PdfRenderNode node);

		/// <summary>
		/// Renders image mask.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void RenderImageMask(PdfRenderNode node);

		/// <summary>
		/// Begins rendering of pattern tile. 
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void BeginPatternTile(PdfRenderNode node);

		/// <summary>
		/// Ends rendering of pattern tile.
		/// </summary>
		/// <param name="node">Node object.</param>
		/// <param name="renderingCache">Rendering cache.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache);

		/// <summary>
		/// Renders pattern using clipping path.
		/// </summary>
		/// <param name="node">Node object.</param>
		/// <param name="renderingCache">Rendering cache.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache);

		/// <summary>
		/// Begins rendering of soft mask.
		/// </summary>
		/// <param name="node">Node object.</param>
		/// <param name="sx">Mask renderer scale along x-axis.</param>
		/// <param name="sy">Mask renderer scale along y-axis.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void BeginSoftMask(PdfRenderNode node, double sx, double sy);

		/// <summary>
		/// Ends rendering of soft mask.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void EndSoftMask(PdfRenderNode node);

		/// <summary>
		/// Sets soft mask.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetSoftMask(PdfRenderNode node);

		/// <summary>
		/// Begins rendering of transparency group.
		/// </summary>
		/// <param name="node">Node object.</param>
		/// <param name="sx">Group renderer scale along x-axis.</param>
		/// <param name="sy">Group renderer scale along y-axis.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy);

		/// <summary>
		/// Ends rendering of transparency group.
		/// </summary>
		/// <param name="node">Node object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void EndTransparencyGroup(PdfRenderNode node);
	}

	/// <summary>
	/// Represents renderer factory.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IGraphicRendererFactory
	{
		/// <summary>
		/// Creates instance of graphic renderer.
		/// </summary>
		/// <returns>Graphic render instance.</returns>
		IGraphicRenderer CreateRenderer();
	}
}
