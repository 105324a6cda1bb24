/*
 * Draws a parsed PDF render list onto a surface by walking its node chain and passing each drawing
 * command to a pluggable graphic renderer. Two entry points share this node walk. RenderSurface
 * runs BeginRendering, RenderNodes and EndRendering in that order for a whole page image.
 * RenderTile sets up a surface over a caller-supplied pixel array for one region. Both create a
 * NetworkInvoker when no renderer was assigned, hand the renderer this instance's thread ID, and
 * release it after the walk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfTileRenderer
	{
		/// <summary>
		/// Handed to the graphic renderer through SetThreadID before every render.
		/// </summary>
		private int threadID;

		/// <summary>
		/// Used only when BeginRendering has to create a NetworkInvoker; RenderTile creates one
		/// with a count of 1 instead.
		/// </summary>
		private int threadCount;

		private PdfMatrix matrix;

		private int tileID;

		/// <summary>
		/// Passed to EndPatternTile and RenderPattern; the third constructor lets several renderers
		/// share one dictionary, so Reset on any of them clears it for all.
		/// </summary>
		private Dictionary<object, object> renderingCache;

		protected bool enableRenderingCache;

		/// <summary>
		/// Volatile so that a CancelRendering call from another thread is seen by the node loop,
		/// which checks it before each node.
		/// </summary>
		private volatile bool cancelRequested;

		protected IGraphicRenderer graphicRenderer;

		protected Core.PdfRenderNode.PdfRenderNodeProvider renderNodeProvider;

		/// <summary>
		/// Invoked from RenderNodes after every 500 nodes that advance through the provider.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TileRenderingProgress TileRenderingProgress;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IGraphicRenderer GraphicRenderer
		{
			get
			{
				return graphicRenderer;
			}
			set
			{
				graphicRenderer = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Core.PdfRenderNode.PdfRenderNodeProvider RenderNodeProvider
		{
			get
			{
				return renderNodeProvider;
			}
			set
			{
				renderNodeProvider = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfTileRenderer(int threadID, int threadCount)
		{
			enableRenderingCache = false;
			renderingCache = new Dictionary<object, object>();
			matrix = new PdfMatrix();
			renderNodeProvider = new Core.PdfRenderNode.PdfRenderNodeProvider();
			this.threadID = threadID;
			this.threadCount = threadCount;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfTileRenderer(int threadID, int threadCount, bool enableRenderingCache)
			: this(threadID, threadCount)
		{
			this.enableRenderingCache = enableRenderingCache;
		}

		/// <summary>
		/// Uses the caller's dictionary as the pattern cache instead of a private one;
		/// enableRenderingCache keeps its default of false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfTileRenderer(int threadID, int threadCount, Dictionary<object, object> renderingCache)
		{
			this.renderingCache = renderingCache;
			matrix = new PdfMatrix();
			renderNodeProvider = new Core.PdfRenderNode.PdfRenderNodeProvider();
			this.threadID = threadID;
			this.threadCount = threadCount;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			renderingCache.Clear();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderSurface(PdfRenderingSurface rs, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, PdfRendererSettings settings, PdfRenderList renderList, int rotation, double userUnit)
		{
			BeginRendering(rs, pageImageBounds, initialClipRectangle, pageBox, settings, rotation, userUnit);
			RenderNodes(renderList.Root, settings);
			EndRendering();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderTile(int tileID, int[] tileSurface, BoundingBox pageImageBounds, PdfStandardRectangle pageBox, int pageRotation, int x, int y, int width, int height, double scaleX, double scaleY, PdfRenderList renderList, PdfRendererSettings rendererSettings)
		{
			this.tileID = tileID;
			PdfRenderingSurface pdfRenderingSurface = null;
			if (graphicRenderer == null)
			{
				graphicRenderer = new NetworkInvoker(1, rendererSettings);
			}
			else if (!(graphicRenderer is NetworkInvoker))
			{
				// An assigned renderer that is not a NetworkInvoker always gets rotation 0 when
				// its matrix is built.
				pageRotation = 0;
			}
			pdfRenderingSurface = graphicRenderer.CreatePreferredSurface(tileSurface, x, y, width, height);
			graphicRenderer.SetThreadID(threadID);
			pdfRenderingSurface.Clear(rendererSettings.BackgroundColor);
			PdfMatrix renderingMatrix = graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, pageRotation);
			graphicRenderer.Init(pdfRenderingSurface, renderingMatrix, pageImageBounds, null, pageBox, renderList.FreeDialog, scaleX, scaleY, true);
			// The settings are rebuilt from the scales as DPI, which RenderNodes divides by 72
			// again; for example, scaleX 1.5 becomes 108 DPI and then 1.5 again for soft masks and
			// transparency groups.
			RenderNodes(renderList.Root, new PdfRendererSettings(scaleX * 72.0, scaleY * 72.0));
			// Pairs with the Init above, so each tile both initializes and releases the renderer.
			graphicRenderer.Release();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CancelRendering()
		{
			cancelRequested = true;
		}

		internal virtual void BeginRendering(PdfRenderingSurface surface, BoundingBox pageImageBounds, BoundingBox clipRectangle, PdfStandardRectangle pageBox, PdfRendererSettings settings, int rotation, double userUnit)
		{
			surface.Clear(settings.BackgroundColor);
			surface.SplitTeltanex = !settings.DisableOptions;
			// Shifts the bounds to the origin while keeping their size; for example, X1 100 and X2
			// 700 become X1 0 and X2 600.
			pageImageBounds.X2 -= pageImageBounds.X1;
			pageImageBounds.Y2 -= pageImageBounds.Y1;
			pageImageBounds.X1 = 0;
			pageImageBounds.Y1 = 0;
			surface.Bounds = pageImageBounds;
			if (graphicRenderer == null)
			{
				graphicRenderer = new NetworkInvoker(threadCount, settings);
			}
			graphicRenderer.SetThreadID(threadID);
			PdfMatrix renderingMatrix = graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			// The scale is user units times DPI over 72 points per inch; with userUnit 1 and DpiX
			// 144 the horizontal scale is 2.
			graphicRenderer.Init(surface, renderingMatrix, pageImageBounds, clipRectangle, pageBox, rotation, userUnit * settings.DpiX / 72.0, userUnit * settings.DpiY / 72.0, settings.SnapRectanglesToGrid);
		}

		internal virtual void EndRendering()
		{
			graphicRenderer.Release();
		}

		internal virtual void RenderNodes(PdfRenderNode node, PdfRendererSettings settings)
		{
			double scaleX = settings.DpiX / 72.0;
			double scaleY = settings.DpiY / 72.0;
			int nodeCount = 0;
			// Walks the list until it ends or reaches the ParseComplete marker; commands without a
			// case fall through and simply advance.
			while (node != null && node.Command != PdfRenderCommand.ParseComplete)
			{
				if (cancelRequested)
				{
					break;
				}
				switch (node.Command)
				{
				case PdfRenderCommand.SaveGraphicsState:
					graphicRenderer.SaveGraphicsState(node);
					break;
				case PdfRenderCommand.RestoreGraphicsState:
					graphicRenderer.RestoreGraphicsState(node);
					break;
				case PdfRenderCommand.SetBlendMode:
					graphicRenderer.SetBlendMode(node);
					break;
				case PdfRenderCommand.StrokePath:
					// Bit 1 of Flags marks text paths, which follow RenderText; other paths follow
					// RenderGraphics.
					if ((node.Flags & 1) == 1 ? !settings.RenderText : !settings.RenderGraphics)
					{
						// Skipped nodes advance through Next rather than the provider and do not
						// count toward progress.
						node = node.Next;
						continue;
					}
					graphicRenderer.StrokePath(node);
					break;
				case PdfRenderCommand.FillPath:
					if ((node.Flags & 1) == 1 ? !settings.RenderText : !settings.RenderGraphics)
					{
						node = node.Next;
						continue;
					}
					graphicRenderer.FillPath(node);
					break;
				case PdfRenderCommand.ClipPath:
					graphicRenderer.ClipPath(node);
					break;
				case PdfRenderCommand.ClipStrokePath:
					graphicRenderer.ClipStrokePath(node);
					break;
				case PdfRenderCommand.FillShading:
					if (!settings.RenderGraphics)
					{
						node = node.Next;
						continue;
					}
					graphicRenderer.FillShading(node);
					break;
				case PdfRenderCommand.FillImage:
					if (!settings.RenderImages)
					{
						node = node.Next;
						continue;
					}
					graphicRenderer.RenderImage(node);
					break;
				case PdfRenderCommand.FillImageMask:
					if (!settings.RenderImages)
					{
						node = node.Next;
						continue;
					}
					graphicRenderer.RenderImageMask(node);
					break;
				case PdfRenderCommand.BeginPatternTile:
					graphicRenderer.BeginPatternTile(node);
					break;
				case PdfRenderCommand.EndPatternTile:
					// The pattern tile end and pattern drawing are the only commands given the
					// cache.
					graphicRenderer.EndPatternTile(node, renderingCache);
					break;
				case PdfRenderCommand.RenderPattern:
					graphicRenderer.RenderPattern(node, renderingCache);
					break;
				case PdfRenderCommand.BeginSoftMask:
					graphicRenderer.BeginSoftMask(node, scaleX, scaleY);
					break;
				case PdfRenderCommand.EndSoftMask:
					graphicRenderer.EndSoftMask(node);
					break;
				case PdfRenderCommand.SetSoftMask:
					graphicRenderer.SetSoftMask(node);
					break;
				case PdfRenderCommand.BeginTransparencyGroup:
					graphicRenderer.BeginTransparencyGroup(node, scaleX, scaleY);
					break;
				case PdfRenderCommand.EndTransparencyGroup:
					graphicRenderer.EndTransparencyGroup(node);
					break;
				}
				// Processed nodes advance through the provider rather than through Next.
				node = renderNodeProvider.GetNextNode(node);
				nodeCount++;
				// Reports progress every 500 processed nodes, for example after the 500th, 1000th
				// and 1500th.
				if (nodeCount % 500 == 0)
				{
					TileRenderingProgress?.Invoke();
				}
			}
		}
	}
}
