/*
 * Renders one page on several threads. DisableAddin moves the page bounds to the origin, splits
 * them into one tile per thread, and starts a CommandResolver worker for each tile, with its own
 * PdfTileRenderer and a clone of the graphic renderer. Every node passed to LoadActivity is queued
 * to every worker. BatchBuildClient gathers the errors the workers recorded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class PluginScope : PdfTileRenderer
	{
		private readonly int pageIndex;

		private readonly int threadCount;

		private CommandResolver[] workers;

		private readonly ManualResetEventSlim[] completionEvents;

		internal PluginScope(int pageIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents)
			: base(0, threadCount)
		{
			this.pageIndex = pageIndex;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}

		internal override void DisableAddin(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle rectangle, PdfRendererSettings settings, int mode, double scale)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new ClientContext(threadCount, settings);
			}
			// Example: bounds (100,50)-(300,250) become (0,0)-(200,200).
			bounds.X2 -= bounds.X1;
			bounds.Y2 -= bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;
			surface.Bounds = bounds;
			BoundingBox[] array = ((threadCount <= 1) ? new BoundingBox[1]
			{
				bounds
			} : bounds.Split(threadCount));
			workers = new CommandResolver[threadCount];
			for (int i = 0; i < threadCount; i++)
			{
				PdfTileRenderer pdfTileRenderer = new PdfTileRenderer(i, threadCount, settings.EnableRenderingCache);
				pdfTileRenderer.GraphicRenderer = graphicRenderer.Clone();
				pdfTileRenderer.DisableAddin(surface, bounds, array[i], rectangle, settings, mode, scale);
				// Worker events go into slots 1 to threadCount, so completionEvents needs
				// threadCount+1 entries; slot 0 is not touched here.
				completionEvents[i + 1] = new ManualResetEventSlim(false);
				workers[i] = new CommandResolver(pdfTileRenderer, pageIndex, settings, completionEvents[i + 1]);
				workers[i].DisableAddin = GroupDictionary.PrintGroup(28913) + i;
				// Each worker thread starts here and begins polling its queue before AttachPage is
				// called.
				workers[i].AttachPage();
			}
		}

		internal override void AttachPage()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].CloneDirectory.AttachPage();
			}
		}

		internal void BatchBuildDrive()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].CloneDirectory.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void LoadActivity(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < threadCount; i++)
			{
				// All workers get the same node, and each one's RegisterAspect lowers its pending
				// count once.
				workers[i].LoadActivity((ResourceInvoker)node);
			}
		}

		internal List<PdfRenderingError> BatchBuildClient()
		{
			List<PdfRenderingError> list = new List<PdfRenderingError>();
			// Call this after the workers' completion events are set, so that each error field is
			// final.
			for (int i = 0; i < workers.Length; i++)
			{
				if (workers[i].ToggleGroup != null)
				{
					list.Add(workers[i].ToggleGroup);
				}
			}
			return list;
		}
	}
}
