/*
 * Renders one region on several threads. UnregisterView moves the bounds to the origin and splits
 * them into threadCount boxes. For each box it makes a PdfTileRenderer with a clone of the graphic
 * renderer and wraps it in a DeploymentAttribute worker that signals doneEvents[i + 1].
 * ConnectRegistry, SelectComponent and BatchBuildTemplate then forward to every worker, and
 * ExitDomain gathers their errors. UnregisterView must therefore run before any of them, since it
 * creates the workers array they walk.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PackageToken : PdfTileRenderer
	{
		#region Fields

		/// <summary>
		/// Represents private field
		/// </summary>
		private int taskId;
		/// <summary>
		/// Represents private field
		/// </summary>
		private int threadCount;
		/// <summary>
		/// Represents private field
		/// </summary>
		private DeploymentAttribute[] workers;
		/// <summary>
		/// Represents private field
		/// </summary>
		private ManualResetEventSlim[] doneEvents;

		#endregion

		#region Constructors: Internal
		internal PackageToken(int taskId, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents)
			: base(0, threadCount)
		{
			this.taskId = taskId;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.doneEvents = doneEvents;
		}

		#endregion

		#region Methods: Internal
		internal override void UnregisterView(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle rectangle, PdfRendererSettings settings, int mode, double factor)
		{
			// When no renderer was passed in, an AspectStack sized for threadCount is built once
			// and serves as the source of every clone below.
			if (graphicRenderer == null)
			{
				graphicRenderer = new AspectStack(threadCount, settings);
			}

			// Keeps width and height but moves the origin to zero: X1=10, X2=110 becomes X1=0,
			// X2=100.
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			surface.Bounds = bounds;

			BoundingBox[] boxes = (threadCount > 1) ? bounds.Split(threadCount) : new BoundingBox[] { bounds };
			workers = new DeploymentAttribute[threadCount];

			for (int i = 0; i < threadCount; i++)
			{
				PdfTileRenderer pdfContinuousRenderingSurfaceProcessor = new PdfTileRenderer(i, threadCount, settings.EnableRenderingCache);
				pdfContinuousRenderingSurfaceProcessor.GraphicRenderer = graphicRenderer.Clone();
				pdfContinuousRenderingSurfaceProcessor.UnregisterView(surface, bounds, boxes[i], rectangle, settings, mode, factor);

				// Slot i+1 belongs to worker i, so doneEvents needs at least threadCount+1
				// entries; slot 0 is not touched here.
				doneEvents[i + 1] = new ManualResetEventSlim(false);

				workers[i] = new DeploymentAttribute(pdfContinuousRenderingSurfaceProcessor, taskId, settings, doneEvents[i + 1]);
				workers[i].UnregisterView = SolutionLayout.ReplaceView(30735) + i.ToString();
				workers[i].ConnectRegistry();
			}
		}

		internal override void ConnectRegistry()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].DeleteView.ConnectRegistry();
			}
		}

		internal void SelectComponent()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].DeleteView.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void BatchBuildTemplate(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < threadCount; i++)
			{
				// Every worker receives the same node instance, which must be a ReferenceLayout or
				// the cast throws InvalidCastException.
				workers[i].BatchBuildTemplate((ReferenceLayout)node);
			}
		}

		/// <summary>
		/// Represents internal method
		/// </summary>
		internal System.Collections.Generic.List<PdfRenderingError> ExitDomain()
		{
			System.Collections.Generic.List<PdfRenderingError> list = new System.Collections.Generic.List<PdfRenderingError>();

			for (int i = 0; i < workers.Length; i++)
			{
				if (workers[i].UncheckPartition != null)
				{
					list.Add(workers[i].UncheckPartition);
				}
			}

			return list;
		}

		#endregion
	}
}
