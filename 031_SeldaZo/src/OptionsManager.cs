/*
 * Splits page rendering across several worker threads, one horizontal band each. ProcessBuilder
 * must run first: it moves the bounds to the origin, splits them into bands, builds a tile
 * renderer and a BookmarkResolver worker for each band, gives each worker a fresh done event and
 * starts it. OpenAddin then sends every node to every worker, JoinReference and EnableMethod
 * forward calls to each worker's renderer, and UncheckStore collects the errors the workers
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class OptionsManager : PdfTileRenderer
	{
		private int threadIndex;
		private int renderThreadCount;
		private BookmarkResolver[] threadRenderers;
		private ManualResetEventSlim[] renderingDone;

		internal OptionsManager(int threadIndex, int renderThreadCount, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] pdfRendererRenderingDone)
			: base (0, renderThreadCount)
		{
			this.threadIndex = threadIndex;
			this.renderThreadCount = renderThreadCount;
			this.graphicRenderer = graphicRenderer;
			this.renderingDone = pdfRendererRenderingDone;
		}

		internal override void ProcessBuilder(PdfRenderingSurface output, BoundingBox bounds, BoundingBox visibleBounds, PdfStandardRectangle clipRectangle, PdfRendererSettings settings, int memoryThreshold, double renderResolutionXY)
		{
			// A ProjectService is created only when no graphic renderer was passed to the
			// constructor.
			if (this.graphicRenderer == null)
			{
				this.graphicRenderer = new ProjectService(this.renderThreadCount, settings);
			}

            // Moves the bounds to the origin while keeping their size; (100,50)-(300,250) becomes
            // (0,0)-(200,200).
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;
            output.Bounds = bounds;

			// Only one thread means a single band covering the whole area.
			BoundingBox[] bandBounds = this.renderThreadCount > 1 ? bounds.Split(this.renderThreadCount) : new BoundingBox[] { bounds };
			this.threadRenderers = new BookmarkResolver[this.renderThreadCount];

			for (int threadCount = 0; threadCount < this.renderThreadCount; threadCount++)
			{
				// Initialize renderers
                PdfTileRenderer renderer = new PdfTileRenderer(threadCount, this.renderThreadCount, settings.EnableRenderingCache);
				// Each worker renderer gets the result of its own Clone call rather than the
				// shared graphic renderer.
				renderer.GraphicRenderer = this.graphicRenderer.Clone();
				renderer.ProcessBuilder(
					output, bounds, bandBounds[threadCount], clipRectangle, settings, memoryThreshold, renderResolutionXY);
				// Workers use slots 1 to renderThreadCount, leaving slot 0 unchanged, so the
				// caller's array needs at least renderThreadCount + 1 entries.
				this.renderingDone[threadCount + 1] = new ManualResetEventSlim(false);
				// Every worker is given this manager's threadIndex, so errors report the manager's
				// index and not the band number.
				this.threadRenderers[threadCount] = new BookmarkResolver(renderer, this.threadIndex, settings, this.renderingDone[threadCount + 1]);
				this.threadRenderers[threadCount].ProcessBuilder = "PdfRenderer_Decoder_Thread_ID_mask" + threadCount.ToString();
				this.threadRenderers[threadCount].JoinReference();
			}
		}

		internal override void JoinReference()
		{
			for (int threadCount = 0; threadCount < this.renderThreadCount; threadCount++)
			{
				this.threadRenderers[threadCount].LoadDomain.JoinReference();
			}
		}

		internal void EnableMethod()
		{
			for (int threadCount = 0; threadCount < this.renderThreadCount; threadCount++)
			{
				this.threadRenderers[threadCount].LoadDomain.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void OpenAddin(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int threadCount = 0; threadCount < this.renderThreadCount; threadCount++)
			{
				// The same node instance goes to every worker, which is why its countdown starts
				// at the thread count; a node that isn't a DirectoryService makes the cast throw.
				this.threadRenderers[threadCount].OpenAddin((DirectoryService)node);

			}
		}

		internal List<PdfRenderingError> UncheckStore()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();
			// Returns an empty list when no worker recorded an error.
			for (int i = 0; i < this.threadRenderers.Length; i++)
			{
				if (this.threadRenderers[i].RegisterQueue != null)
				{
					errors.Add(this.threadRenderers[i].RegisterQueue);
				}
			}
			return errors;
		}
	}
}
