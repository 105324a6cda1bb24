/*
 * Renders one area on several threads. FormatAssistant moves the bounds to the origin and splits
 * them into threadCount tiles. For each tile it builds a PdfTileRenderer with a cloned graphic
 * renderer and wraps it in a ReferenceStream worker, which it starts with its own completion
 * event. The other methods pass a call on to every worker or collect their errors, so
 * FormatAssistant must run first: workers is null until then.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.Threading;

namespace SeldaZo
{
	internal class FileScope:PdfTileRenderer
	{
		int ownerIndex;
		int threadCount;

		ReferenceStream[] workers;

		/// <summary>
		/// Slot 0 is not filled here; worker i uses slot i + 1, so the array needs threadCount + 1
		/// entries.
		/// </summary>
		ManualResetEventSlim[] completedEvents;

		internal FileScope(int ownerIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completedEvents)
			:base(0,threadCount)
		{
			this.ownerIndex = ownerIndex;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.completedEvents = completedEvents;

		}

		
		internal override void FormatAssistant(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle rectangle, PdfRendererSettings settings, int renderMode, double scale)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new CommandType(threadCount, settings);

			}

			

			// Moves the box to the origin: X1 = 100 and X2 = 300 become X1 = 0 and X2 = 200.
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;

			bounds.X1 = 0;
			bounds.Y1 = 0;


			surface.Bounds = bounds;


			BoundingBox[] tiles = (threadCount > 1) ? bounds.Split(threadCount) : new BoundingBox[] { bounds };


			workers = new ReferenceStream[threadCount];

			for (int i = 0; i < threadCount; i++)
			{
				PdfTileRenderer tileRenderer = new PdfTileRenderer(i, threadCount, settings.EnableRenderingCache);
				tileRenderer.GraphicRenderer = graphicRenderer.Clone();

				tileRenderer.FormatAssistant(surface, bounds, tiles[i], rectangle, settings, renderMode, scale);

				completedEvents[i + 1] = new ManualResetEventSlim(false);

				workers[i] = new ReferenceStream(tileRenderer, ownerIndex, settings,completedEvents[i+1]); 

				workers[i].FormatAssistant = ProjectAttribute.EnableMenuItem(31704) + i.ToString();

				workers[i].UnregisterBitmap();
			}

			
		}

		internal override void UnregisterBitmap()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].ProcessMemory.UnregisterBitmap();
			}
		}

		internal void IncreaseMenu()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].ProcessMemory.GraphicRenderer.PostProcessRenderingSurface();

			}

		}

		internal override void PrintBuilder(PdfRenderNode node, PdfRendererSettings settings)
		{
			
			for (int i = 0; i < threadCount; i++)
			{
				// Because of the cast, node must be a VectorResolver, or an InvalidCastException
				// is thrown.
				workers[i].PrintBuilder((VectorResolver)node);
			}
		}

		/// <summary>
		/// Returns an empty list when no worker recorded an error.
		/// </summary>
		internal List<PdfRenderingError> CleanSymbol()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();

			for (int i = 0; i < workers.Length; i++)
			{
				if (workers[i].EnableQueue != null)
				{

					errors.Add(workers[i].EnableQueue);

				}
			}

			return errors;


		}






	}
}
