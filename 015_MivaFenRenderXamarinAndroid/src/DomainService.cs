/*
 * Splits the rendering bounds into one tile per thread and builds a tile renderer, a wait handle
 * and an OptionsSite for each tile. ReplaceConfig must run first, because it creates the array
 * that every other method walks. InsertToolbox, SaveBookmark and CheckFunction then forward to
 * every tile, and CloneDeployment gathers the errors the tiles report. One graphic renderer,
 * either supplied or created here, is cloned for each tile.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DomainService : PdfTileRenderer
	{
		int maxStackSize;
		int threadCount;

		OptionsSite[] subGridRenderers;
		ManualResetEventSlim[] waitHandles;


		internal DomainService (int maxStackSize, int threadCount, IGraphicRenderer globalBackdropRenderer,
		                       ManualResetEventSlim[] waitHandles) : base (0, threadCount)
		{
			this.maxStackSize = maxStackSize;
			this.threadCount = threadCount;
			this.graphicRenderer = globalBackdropRenderer;
			this.waitHandles = waitHandles;
		}

		internal override void ReplaceConfig (PdfRenderingSurface surface, BoundingBox bounds, BoundingBox subGridBounds, PdfStandardRectangle viewPort, PdfStandardRectangle subGridViewPort, PdfRendererSettings rootSettings, int start, double end)
		{
			// When no backdrop renderer was supplied, a TreeNodeScope built from the thread count
			// and the settings becomes the renderer that every tile clones.
			if (this.graphicRenderer == null)
				this.graphicRenderer = new TreeNodeScope (this.threadCount, rootSettings);

			// Moves the box to the origin and keeps its size: (100,50)-(300,250) becomes
			// (0,0)-(200,200).
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			surface.Bounds = bounds;

			// With a single thread the whole box is the only tile, so tileBounds[i] is valid for
			// every i in the loop below.
			BoundingBox[] tileBounds = (this.threadCount > 1) ? bounds.Split (this.threadCount) : new BoundingBox[] {
				bounds
			};

			this.subGridRenderers = new OptionsSite[this.threadCount];

			for (int i = 0; i < this.threadCount; ++i) {
				PdfTileRenderer tileRenderer = new PdfTileRenderer (i, this.threadCount, rootSettings.EnableRenderingCache);
				// Each tile gets its own clone instead of sharing one renderer instance.
				tileRenderer.GraphicRenderer = graphicRenderer.Clone ();

				tileRenderer.ReplaceConfig (surface, bounds, tileBounds [i], viewPort, subGridViewPort, rootSettings, start, end);

				// Handles fill slots 1 to threadCount, so waitHandles needs at least threadCount +
				// 1 entries; slot 0 is left as it is.
				waitHandles [i + 1] = new ManualResetEventSlim (false);

				this.subGridRenderers [i] = new OptionsSite (tileRenderer, this.maxStackSize, rootSettings, waitHandles [i + 1]);
				this.subGridRenderers[i].JoinControl = "ImageResizeWorkerThread" + i;
				this.subGridRenderers[i].ReplaceConfig ();
			}
		}

		internal override void InsertToolbox ()
		{
			for (int i = 0; i < this.threadCount; ++i) {
				this.subGridRenderers [i].HideContext.InsertToolbox ();
			}
		}

		internal void SaveBookmark ()
		{
			for (int i = 0; i < this.threadCount; ++i) {
				this.subGridRenderers [i].HideContext.GraphicRenderer.PostProcessRenderingSurface ();
			}
		}

		internal override void CheckFunction (PdfRenderNode pageSurfaceCommandList, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.threadCount; ++i) {
				this.subGridRenderers [i].InsertToolbox ((ResourceToken)pageSurfaceCommandList);
			}
		}

		internal List<PdfRenderingError> CloneDeployment ()
		{
			List<PdfRenderingError> accumulatedErrors = new List<PdfRenderingError> ();

			for (int i = 0; i < this.subGridRenderers.Length; ++i) {
				if (this.subGridRenderers [i].SortRegistry != null)
					accumulatedErrors.Add (this.subGridRenderers [i].SortRegistry);
			}

			return accumulatedErrors;
		}
	}
}
