/*
 * Splits one tile render into horizontal partitions. Each partition has its own PdfTileRenderer
 * with a cloned graphic renderer, wrapped in a DockingPaneManager that signals its own completion
 * event. RebuildForm must run first, because it creates the workers that ReducePackage,
 * DisposePage, GenerateSelection and ReduceActivator then loop over. Render nodes are passed to
 * every worker, and errors are gathered from all of them afterwards.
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
	internal class ActivityDictionary : PdfTileRenderer
	{
		private int workerId;
		private int partitionCount;
		private DockingPaneManager[] workers;
		private ManualResetEventSlim[] completionEvents;

		internal ActivityDictionary(int workerId, int partitionCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents) : base(0, partitionCount)
		{
			this.workerId = workerId;
			this.partitionCount = partitionCount;
			graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}

		internal override void RebuildForm(PdfRenderingSurface surface, BoundingBox bounds,
			BoundingBox tileBounds, PdfStandardRectangle visibleRectangle, PdfStandardRectangle pageRectangle, PdfRendererSettings settings,
			int rotation, double scale)
		{
			if (graphicRenderer == null)
			{
				// Without a supplied renderer, a StubTable sized to the partition count is created
				// once and reused on later calls.
				graphicRenderer = new StubTable(this.partitionCount, settings);
			}
			// Moves the bounds to the origin, keeping their size; for example, X1 100 and X2 300
			// become 0 and 200.
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;
			surface.Bounds = bounds;
			// Each worker receives the full bounds together with its own band from the split.
			BoundingBox[] bands = this.partitionCount > 1 ? bounds.Split(this.partitionCount) : new BoundingBox[] { bounds };
			workers = new DockingPaneManager[this.partitionCount];

			for (int i = 0; i < this.partitionCount; ++i)
			{
				PdfTileRenderer partitionedRenderer = new PdfTileRenderer(i, this.partitionCount, settings.EnableRenderingCache);
				partitionedRenderer.GraphicRenderer = graphicRenderer.Clone();

				partitionedRenderer.RebuildForm(surface, bounds, bands[i], visibleRectangle, pageRectangle, settings, rotation, scale);
				// The event slots are filled from index 1, so the array needs at least
				// partitionCount + 1 entries.
				completionEvents[i + 1] = new ManualResetEventSlim(false);

				// Each call builds a new worker array, which replaces any workers from an earlier
				// render.
				workers[i] = new DockingPaneManager(partitionedRenderer, this.workerId, settings, completionEvents[i + 1]);
				workers[i].TestOutline = "MP" + i.ToString();

				workers[i].RebuildForm();
			}
		}

		internal override void DisposePage()
		{
			for (int i = 0; i < this.partitionCount; ++i)
			{
				workers[i].DetachFunction.DisposePage();
			}
		}

		internal void GenerateSelection()
		{
			for (int i = 0; i < this.partitionCount; ++i)
			{
				workers[i].DetachFunction.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void ReducePackage(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.partitionCount; ++i)
			{
				// Each node is cast to WindowStream, so only nodes of that type can be forwarded.
				workers[i].DisposePage((WindowStream)node);
			}
		}

		internal List<PdfRenderingError> ReduceActivator()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();
			// Only non-null worker errors are included, so the list is empty when every worker
			// finished without one.
			for (int i = 0; i < workers.Length; ++i)
			{
				if (workers[i].SelectAspect != null)
				{
					errors.Add(workers[i].SelectAspect);
				}
			}
			return errors;
		}
	}
}
