/*
 * Splits the rendering of one page across threadCount worker threads. ClonePackage must run first:
 * it moves the surface bounds to the origin and splits them into one part per thread. It gives
 * each part its own PdfTileRenderer with a cloned graphic renderer, running on a DiskSerializer
 * thread. DisposeMenuItem hands every node to all workers, and DisconnectPartition and
 * ProcessBookmark forward to each worker's renderer. PublishIcon gathers the errors the workers
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BuilderService: PdfTileRenderer
	{
		private int pageIndex;
		private int threadCount;
		private DiskSerializer[] workers;
		private ManualResetEventSlim[] completionEvents;

		internal BuilderService(int pageIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents): base(0, threadCount)
		{
			this.pageIndex			= pageIndex;
			this.threadCount			= threadCount;
			graphicRenderer		= renderer;
			this.completionEvents	= completionEvents;
		}

		internal override void ClonePackage(PdfRenderingSurface surface, BoundingBox surfaceBounds, BoundingBox tileBounds, PdfStandardRectangle pageRectangle, PdfRendererSettings settings, int renderMode, double zoom)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new VectorProvider(this.threadCount, settings);
			}

			// Moves the bounds to start at zero: (100, 50)-(300, 250) becomes (0, 0)-(200, 200).
			surfaceBounds.X2 = surfaceBounds.X2 - surfaceBounds.X1;
			surfaceBounds.Y2 = surfaceBounds.Y2 - surfaceBounds.Y1;

			surfaceBounds.X1 = 0;
			surfaceBounds.Y1 = 0;

			surface.Bounds = surfaceBounds;

			BoundingBox[] parts	= this.threadCount > 1 ? surfaceBounds.Split(this.threadCount) : new[] { surfaceBounds };

			workers = new DiskSerializer[this.threadCount];

			for (int i = 0; i < this.threadCount; i++)
			{
				PdfTileRenderer clone = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);

				clone.GraphicRenderer = graphicRenderer.Clone();
				clone.ClonePackage(surface, surfaceBounds, parts[i], pageRectangle, settings, renderMode, zoom);

				// Slot 0 is not set here, so completionEvents needs threadCount + 1 entries; each
				// worker sets its own event when its thread ends.
				completionEvents[i + 1] = new ManualResetEventSlim(false);

				workers[i] = new DiskSerializer(clone, this.pageIndex, settings, completionEvents[i + 1]);

				workers[i].ThreadName = ComponentLoader.AttachToolbar(30735) + i;
				workers[i].Start();
			}
		}

		internal override void DisconnectPartition()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].Renderer.DisconnectPartition();
			}
		}

		internal void ProcessBookmark()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].Renderer.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void DisposeMenuItem(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.threadCount; i++)
			{
				// Each worker releases the shared node once, so the node's reference count must
				// equal the worker count for it to go back to its pool. The node must be a
				// LineEditor, or the cast throws.
				workers[i].Enqueue((LineEditor) node);
			}
		}

		internal List<PdfRenderingError> PublishIcon()
		{
			List<PdfRenderingError> list = new List<PdfRenderingError>();

			for (int i = 0; i < workers.Length; i++)
			{
					if (workers[i].Error != null)
					{
						list.Add(workers[i].Error);
					}
			}

			return list;
		}
	}
}
