/*
 * Contract for a back-end renderer that draws onto a PdfRenderingSurface. Init receives the
 * surface, the rendering matrix, page image bounds, the initial clip, the page box, rotation, the
 * scale factors sx and sy, and a grid-snapping flag, so it is called before any drawing member.
 * Most drawing members take a PdfRenderNode. Begin and End pairs bracket pattern tiles, soft masks
 * and transparency groups. Release and PostProcessRenderingSurface have no parameters and return
 * nothing. Nearly every member is hidden from editor browsing. The two CreatePreferredSurface
 * overloads are not.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IGraphicRenderer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		Dictionary<string, string> Capabilities { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation);

		PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height);

		/// <summary>
		/// This overload also takes an int array for the surface pixels.
		/// </summary>
		PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Release();

		[EditorBrowsable(EditorBrowsableState.Never)]
		void PostProcessRenderingSurface();

		[EditorBrowsable(EditorBrowsableState.Never)]
		IGraphicRenderer Clone();

		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetThreadID(int threadID);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void SaveGraphicsState(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RestoreGraphicsState(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetBlendMode(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void StrokePath(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ClipStrokePath(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void FillPath(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ClipPath(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void FillShading(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RenderImage(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RenderImageMask(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void BeginPatternTile(PdfRenderNode node);

		/// <summary>
		/// EndPatternTile and RenderPattern are the only members that take a renderingCache
		/// dictionary keyed and valued by object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache);

		/// <summary>
		/// Opens a soft mask. EndSoftMask closes it, and SetSoftMask is a separate member taking
		/// only the node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void BeginSoftMask(PdfRenderNode node, double sx, double sy);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void EndSoftMask(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetSoftMask(PdfRenderNode node);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void EndTransparencyGroup(PdfRenderNode node);
	}
}
