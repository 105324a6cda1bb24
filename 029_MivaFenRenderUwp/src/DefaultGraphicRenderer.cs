// Stand-in: replaces the built-in software renderer that the tile renderer creates when no
// GraphicRenderer is set (PdfRenderingThread, PdfTileRenderer). That renderer is missing in every copy
// of the part. This stand-in lets the rendering code run: it supplies the page surface and the
// device matrix and draws nothing. Callers set PdfPageRenderer.GraphicRenderer (for example
// Mivoza.Graphics.Skia.SkiaRenderer) to get pixels.
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class DefaultGraphicRenderer : IGraphicRenderer
	{
		private readonly int threadCount;
		private readonly PdfRendererSettings settings;
		private readonly Dictionary<string, string> capabilities = new Dictionary<string, string>();

		internal DefaultGraphicRenderer(int threadCount, PdfRendererSettings settings)
		{
			this.threadCount = threadCount;
			this.settings = settings;
		}

		public Dictionary<string, string> Capabilities => capabilities;

		public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
		{
			return new PdfMatrix();
		}

		public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
		{
			return new PdfArgbIntRenderingSurface(x, y, width, height);
		}

		public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
		{
			return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
		}

		public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid) { }
		public void Release() { }
		public void PostProcessRenderingSurface() { }
		public IGraphicRenderer Clone() => new DefaultGraphicRenderer(threadCount, settings);
		public void SetThreadID(int threadID) { }
		public void SaveGraphicsState(PdfRenderNode node) { }
		public void RestoreGraphicsState(PdfRenderNode node) { }
		public void SetBlendMode(PdfRenderNode node) { }
		public void StrokePath(PdfRenderNode node) { }
		public void ClipStrokePath(PdfRenderNode node) { }
		public void FillPath(PdfRenderNode node) { }
		public void ClipPath(PdfRenderNode node) { }
		public void FillShading(PdfRenderNode node) { }
		public void RenderImage(PdfRenderNode node) { }
		public void RenderImageMask(PdfRenderNode node) { }
		public void BeginPatternTile(PdfRenderNode node) { }
		public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache) { }
		public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache) { }
		public void BeginSoftMask(PdfRenderNode node, double sx, double sy) { }
		public void EndSoftMask(PdfRenderNode node) { }
		public void SetSoftMask(PdfRenderNode node) { }
		public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy) { }
		public void EndTransparencyGroup(PdfRenderNode node) { }
	}
}
