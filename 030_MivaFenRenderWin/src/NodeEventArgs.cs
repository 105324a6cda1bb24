/*
 * Splits a page's rendering across several worker threads. TestStream must run first: it moves the
 * bounds to the origin and divides them into one box per thread. It gives each thread its own tile
 * renderer with a cloned graphic renderer, plus a DirectoryList worker. QuotePage then hands every
 * node to every worker, and the other methods act on each worker's renderer or gather the errors
 * the workers recorded.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Collections.Generic;
using System.Threading;
using System;

namespace MivaFen.Render.Win
{
	internal class NodeEventArgs : PdfTileRenderer
	{
		private int pageIndex;
		private int threadCount;
		private DirectoryList[] workers;
		private ManualResetEventSlim[] completionEvents;

		internal NodeEventArgs(int pageIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents) : base(0, threadCount)
		{
			this.pageIndex = pageIndex;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}

		internal override void TestStream(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle pageRectangle, PdfRendererSettings settings, int option, double factor)
		{
			if (graphicRenderer == null)
			{
				// Without a supplied renderer, a StreamToken sized to the thread count is created
				// and then cloned per worker.
				graphicRenderer = new StreamToken(this.threadCount, settings);
			}
			// Shifts the box to the origin while keeping its size: (100,50,300,250) becomes
			// (0,0,200,200).
			bounds.X2 -= bounds.X1;
			bounds.Y2 -= bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;
			surface.Bounds = bounds;
			BoundingBox[] boundingBoxes = (this.threadCount > 1) ? bounds.Split(this.threadCount) : new BoundingBox[] { bounds };
			workers = new DirectoryList[this.threadCount];
			for (int i = 0; i < this.threadCount; i++)
			{
				PdfTileRenderer renderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
				renderer.GraphicRenderer = graphicRenderer.Clone();
				renderer.TestStream(surface, bounds, boundingBoxes[i], pageRectangle, settings, option, factor);
				// Uses slots 1 to threadCount, so the array needs threadCount + 1 entries; slot 0
				// is not touched here.
				completionEvents[i + 1] = new ManualResetEventSlim(false);
				workers[i] = new DirectoryList(renderer, this.pageIndex, settings, completionEvents[i + 1]);
				workers[i].QuotePage = ContextList.RebuildFunction(29882) + i.ToString();
				workers[i].TestStream();
			}
		}



		internal override void ExitNode()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].EditOptions.ExitNode();
			}
		}

		internal void RegisterDialog()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].EditOptions.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void QuotePage(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.threadCount; i++)
			{
				// Every worker gets the same node, so nodes must be PartitionEventArgs whose count
				// equals the thread count for the final release to return them to the pool.
				workers[i].ExitNode((PartitionEventArgs)node);
			}
		}

		internal List<PdfRenderingError> ClearDirectory()
		{
			List<PdfRenderingError> renderingErrors = new List<PdfRenderingError>();
			for (int i = 0; i < workers.Length; i++)
			{
				if (workers[i].JoinPage != null)
				{
					renderingErrors.Add(workers[i].JoinPage);
				}
			}
			return renderingErrors;
		}
	}
}
