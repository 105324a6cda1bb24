/*
 * Splits one page tile among worker threads. EditContext moves the tile bounds to the origin, cuts
 * them into one band per thread and gives each band its own tile renderer with a clone of the
 * graphic renderer. It then starts a StoreSet observer thread on each band. JoinTextFile copies
 * every command node into each observer's queue, and the other methods fan a call out to the
 * observers or gather their errors. EditContext must run first, because it creates the observer
 * array that the other methods read.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	class BitmapFactory : MivaFen.Rendering.PdfTileRenderer
	{
		#region private parameters

		private int pageIndex;
		private int threadCount;

		#endregion // private parameters

		#region threading

		//multi-threaded rendering variables
		private StoreSet[] observers;
		/// <summary>
		/// Shared with the caller. EditContext writes a new event into slots 1 to threadCount and
		/// leaves slot 0 untouched, so the array needs at least threadCount + 1 entries.
		/// </summary>
		private ManualResetEventSlim[] completionEvents;

		#endregion // threading

		#region constructors

		internal BitmapFactory(int pageIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents)
			: base(0, threadCount)
		{
			this.pageIndex = pageIndex;
			this.threadCount = threadCount;
			this.graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}

		#endregion // constructors

		#region internal methods

		internal override void EditContext(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tile, PdfStandardRectangle rectangle, PdfRendererSettings settings, int option, Double zoom)
		{
			if (this.graphicRenderer == null)
				this.graphicRenderer = new AddinDictionary(this.threadCount, settings);

			// Keeps the size but moves the box to the origin, e.g. (100,50)-(400,350) becomes
			// (0,0)-(300,300).
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			surface.Bounds = bounds; //sets device image size (tile)

			BoundingBox[] tileHeights;

			if (this.threadCount > 1)
			{
				tileHeights = bounds.Split(this.threadCount);
			}
			else
			{
				tileHeights = new BoundingBox[] { bounds };
			}

			observers = new StoreSet[this.threadCount];

			for (int i = 0; i < this.threadCount; i++)
			{
				PdfTileRenderer tempRenderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
				tempRenderer.GraphicRenderer = graphicRenderer.Clone();
				// Each worker renders only its own band of the shared surface, so tileHeights must
				// have an entry for every thread index.
				tempRenderer.EditContext(surface, bounds, tileHeights[i], rectangle, settings, option, zoom);

				completionEvents[i + 1] = new ManualResetEventSlim(false);
				observers[i] = new StoreSet(tempRenderer, this.pageIndex, settings, completionEvents[i + 1]);
				observers[i].EditContext = ("Renderer " + i.ToString());
				observers[i].DisableToolbox();
			}
		}

		internal override void DisableToolbox()
		{
			for (int i = 0; i < threadCount; i++)
			{
				observers[i].ReplaceAspect.DisableToolbox();
			}
		}

		internal void SplitContext()
		{
			for (int i = 0; i < threadCount; i++)
			{
				observers[i].ReplaceAspect.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void JoinTextFile(MivaFen.Rendering.Core.PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.threadCount; i++)
			{
				// The same node goes to every queue. The cast through object throws
				// InvalidCastException unless the node is a BuilderSite at run time.
				observers[i].JoinTextFile((BuilderSite)(object)node);
			}
		}

		internal List<PdfRenderingError> Unregister()
		{
			List<PdfRenderingError> threadErrors = new List<PdfRenderingError>();

			for (int i = 0; i < observers.Length; i++)
			{
				if (observers[i].LoadRegistry != null)
				{
					threadErrors.Add(observers[i].LoadRegistry);
				}
			}

			return threadErrors;
		}

		#endregion // internal methods
	}
}
