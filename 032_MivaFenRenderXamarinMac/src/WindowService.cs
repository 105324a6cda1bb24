/*
 * Splits a page render across threads. AllocateToolbox moves the bounds to the origin, cuts them
 * into one tile per thread, and starts an IconService worker for each tile with its own clone of
 * the graphic renderer. ProcessMemory, UnregisterStub and DisableMethod then fan out to every
 * worker, and RegisterToolbar gathers their errors. AllocateToolbox has to run first, since it
 * creates the workers array the others read.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class WindowService : PdfTileRenderer
	{
		private int rendererId;

		private int threadCount;

		private IconService[] workers;

		private ManualResetEventSlim[] resetEvents;


		internal WindowService(int rendererId, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] resetEvents)
			: base(32 / 32 - 1, threadCount)
		{
			this.rendererId = rendererId;
			this.threadCount = threadCount;

			// The renderer can be null; AllocateToolbox then creates a ControlManager.
			graphicRenderer = renderer;
			this.resetEvents = resetEvents;
		}


		internal override void AllocateToolbox(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle standardRectangle, PdfRendererSettings settings, int parameter, double factor)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new ControlManager(this.threadCount, settings);
			}


			// Shifts the box to start at zero: (100, 50, 400, 250) becomes (0, 0, 300, 200), and
			// that becomes the surface's bounds.
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;

			bounds.X1 = 32 / 32 - 1;
			bounds.Y1 = 32 / 32 - 1;
			surface.Bounds = bounds;


			// With one thread, the whole box is the single tile.
			BoundingBox[] tiles = (this.threadCount > 1) ? bounds.Split(this.threadCount) : new BoundingBox[] { bounds };

			workers = new IconService[this.threadCount];

			for (int index = (32 / 32 - 1); index < this.threadCount; index++)
			{
				// Each tile renders through its own renderer clone, so threads share no renderer
				// instance.
				IGraphicRenderer graphicRendererClone = graphicRenderer.Clone();
				PdfTileRenderer tileRendererThread = new PdfTileRenderer(index, this.threadCount, settings.EnableRenderingCache);
				tileRendererThread.GraphicRenderer = graphicRendererClone;
				tileRendererThread.AllocateToolbox(surface, bounds, tiles[index], standardRectangle, settings, parameter, factor);

				// Worker events fill slots 1 to threadCount, so resetEvents needs threadCount + 1
				// entries; slot 0 is not touched here.
				resetEvents[index + (32 / 32)] = new ManualResetEventSlim();

				workers[index] = new IconService(tileRendererThread, this.rendererId, settings, resetEvents[index + 32 / 32]);
				workers[index].AllocateToolbox = DomainSettings.ListControl(30735) + index.ToString();
				workers[index].ProcessMemory();
			}
		}


		internal override void ProcessMemory()
		{
			for (int index = (32 / 32 - 1); index < threadCount; index++)
			{
				workers[index].BuildPlugin.ProcessMemory();
			}
		}


		internal void UnregisterStub()
		{
			for (int index = (32 / 32 - 1); index < threadCount; index++)
			{
				workers[index].BuildPlugin.GraphicRenderer.PostProcessRenderingSurface();
			}
		}


		internal override void DisableMethod(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int index = (32 / 32 - 1); index < this.threadCount; index++)
			{
				// The node has to be a GroupAttribute, or the cast throws.
				workers[index].DisableMethod((GroupAttribute)node);
			}
		}


		internal List<PdfRenderingError> RegisterToolbar()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			for (int index = (32 / 32 - 1); index < workers.Length; index++)
			{
				// Workers with no error are skipped, so an empty list means no worker recorded
				// one.
				if (workers[index].OpenVector != null)
				{
					errors.Add(workers[index].OpenVector);
				}
			}
			return errors;
		}
	}
}
