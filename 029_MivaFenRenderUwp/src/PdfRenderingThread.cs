/*
 * Acts as the page-level tile renderer and splits the page among worker threads. Initialize moves
 * the bounds to the origin and cuts them into one render window per thread. It then starts one
 * TileRenderWorker per window, each with its own tile renderer and a cloned graphic renderer.
 * RenderNodes then hands every node to all workers. Initialize must run before RenderNodes,
 * Release, PostProcess or GetRenderingErrors, because those use the workers array it creates.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Uwp
{
	internal class PdfRenderingThread : PdfTileRenderer
	{
		private int pageNumber;
		private int threadCount;
		private TileRenderWorker[] workers;
		private ManualResetEventSlim[] completionEvents;
		/// <summary>
		/// Initialize fills completionEvents slots 1 through threadCount, so the array needs
		/// threadCount + 1 entries; slot 0 is not touched here.
		/// </summary>
		internal PdfRenderingThread(int pageNumber, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents) : base(0, threadCount)
		{
			this.pageNumber = pageNumber;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}

		internal override void Initialize(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox renderWindow, MivaFen.Graphics.PdfStandardRectangle cropBox, PdfRendererSettings settings, int rotation, double zoom)
		{
			// Falls back to a default graphic renderer sized for the thread count when none was
			// passed in.
			if (graphicRenderer == null)
				graphicRenderer = new DefaultGraphicRenderer(threadCount, settings);

			//adjust so bounding box starts at [0,0]
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			surface.Bounds = bounds;
			// With a single thread, the whole bounds is the only render window.
			BoundingBox[] renderWindows = threadCount > 1 ? bounds.Split(threadCount) : new BoundingBox[] { bounds };

			workers = new TileRenderWorker[threadCount];
			for (int thread = 0; thread < threadCount; thread++)
			{
				var renderer = new PdfTileRenderer(thread, threadCount, settings.EnableRenderingCache);
				// Each worker gets its own clone, so the threads do not share graphic renderer
				// state.
				renderer.GraphicRenderer = graphicRenderer.Clone();

				renderer.Initialize(surface, bounds, renderWindows[thread], cropBox, settings, rotation, zoom);

				this.completionEvents[thread + 1] = new ManualResetEventSlim();
				workers[thread] = new TileRenderWorker(renderer, this.pageNumber, settings, this.completionEvents[thread + 1]);
				workers[thread].Name = "Renderer " + thread.ToString();
				workers[thread].Start();
			}
		}

		internal override void Release()
		{
			for (int thread = 0; thread < threadCount; thread++)
				workers[thread].Renderer.Release();
		}

		internal void PostProcess()
		{
			for (int thread = 0; thread < threadCount; thread++)
				workers[thread].Renderer.GraphicRenderer.PostProcessRenderingSurface();
		}

		internal override void RenderNodes(PdfRenderNode node, PdfRendererSettings settings)
		{
			// The same node goes to every worker, and each worker releases it after rendering;
			// that is why pooled nodes carry a reference count equal to the thread count.
			for (int thread = 0; thread < this.threadCount; thread++)
				workers[thread].Enqueue((PooledRenderNode)node);
		}

		internal List<PdfRenderingError> GetRenderingErrors()
		{
			List<PdfRenderingError> renderingErrors = new List<PdfRenderingError>();

			// Only workers that recorded an error contribute, so the list is empty when all
			// succeeded.
			for (int thread = 0; thread < workers.Length; thread++)
			{
				if (workers[thread].Error != null)
					renderingErrors.Add(workers[thread].Error);
			}

			return renderingErrors;
		}
	}
}
