using System.Threading;
using System.Collections.Concurrent;
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Processes rendering nodes on multipe threads using multipe PdfTileRenderers.
	/// </summary>
    internal class NodeService
		: PdfTileRenderer
	{
		private int pageIndex;
		private int threadCount;
		private PageCollection[] processors;
		private ManualResetEventSlim[] events;

		/// <summary>
		/// Creates a new PdfTileRenderer object.
		/// </summary>
		/// <param name="pageIndex">Index reported with rendering errors.</param>
		/// <param name="threadCount">Number of threads.</param>
		/// <param name="renderer">Object that will render nodes to the target RenderingSurface.</param>
		/// <param name="events">Event objects used for synchronization.</param>
        internal NodeService(int pageIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] events)
			: base(0, threadCount)
		{
			this.pageIndex = pageIndex;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.events = events;
		}

		/// <summary>
		/// Sectionalizes processing into multiple threads using PdfTileRenderers.
		/// </summary>
		/// <param name="renderingSurface">RenderingSurface that will be used for rendering.</param>
		/// <param name="size">Size of the surface.</param>
		/// <param name="actualSurfaceBounds">Actual surface bounds.</param>
		/// <param name="updateRegion">Update rectangle area.</param>
		/// <param name="rendererSettings">Renderer settings.</param>
		/// <param name="windowOffset">Start window offset.</param>
		/// <param name="windowScale">Windows scale.</param>
        internal override void HidePackage(PdfRenderingSurface renderingSurface, BoundingBox size, BoundingBox actualSurfaceBounds, PdfStandardRectangle updateRegion, PdfRendererSettings rendererSettings, int windowOffset, double windowScale)
		{
			if (graphicRenderer == null)
			{
				// The fallback renderer is created only when none was supplied to the constructor.
				graphicRenderer = new PaneProvider(threadCount, rendererSettings);
			}
			// Moves the bounds to the origin while keeping their size: 10..110 becomes 0..100.
			size.X2 -= size.X1;
			size.Y2 -= size.Y1;
			size.X1 = 0;
			size.Y1 = 0;
			renderingSurface.Bounds = size;
			// Each thread gets its own section; with one thread the whole area is used.
			BoundingBox[] sections = threadCount > 1 ? size.Split(threadCount) : new BoundingBox[] { size };

			processors = new PageCollection[threadCount];
			for (int i = 0; i < threadCount; i++)
			{
				PdfTileRenderer r = new PdfTileRenderer(i, threadCount, rendererSettings.EnableRenderingCache);

				// Each tile renderer gets its own clone, so the threads share no renderer state.
				r.GraphicRenderer = graphicRenderer.Clone();
				r.HidePackage(renderingSurface, size, sections[i], updateRegion, rendererSettings, windowOffset, windowScale);

				// Index 0 of events is not filled here, so the array must hold threadCount + 1
				// entries.
				events[i + 1] = new ManualResetEventSlim(false);
				processors[i] = new PageCollection(r, this.pageIndex, rendererSettings, events[i + 1]);
				processors[i].HidePackage = TextFileSerializer.OpenDisk(30735) + i.ToString();
				processors[i].DisconnectBookmark();
			}
		}

		/// <summary>
		/// Starts the tile renderers of all processing threads.
		/// </summary>
        internal override void DisconnectBookmark()
		{
			for (int i = 0; i < threadCount; i++)
			{
				processors[i].TogglePane.DisconnectBookmark();
			}
		}

		/// <summary>
		/// Post-processes the rendering surfaces of all tile renderers.
		/// </summary>
        internal void InsertDatabase()
		{
			for (int i = 0; i < threadCount; i++)
			{
				processors[i].TogglePane.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		/// <summary>
		/// Enqueues a new node.
		/// </summary>
		/// <param name="node">Node to enqueue.</param>
		/// <param name="renderingParameters">Rendering parameters defining how node should be rendered.</param>
        internal override void PrintFile(PdfRenderNode node, PdfRendererSettings renderingParameters)
		{
			for (int i = 0; i < threadCount; i++)
			{
				// Every node goes to every thread, and each thread draws only its own section.
				processors[i].PrintFile((VectorConverter)node);
			}
		}

		/// <summary>
		/// Gets the errors thrown by the processing threads.
		/// </summary>
		/// <returns>List of rendering errors.</returns>
        internal List<PdfRenderingError> EnablePackage()
		{
			List<PdfRenderingError> errors = new List<PdfRenderingError>();
			for (int i = 0; i < processors.Length; i++)
			{
				// Only threads that recorded an error contribute an entry; read this after all
				// finished events are set.
				if (processors[i].OpenTextFile != null)
				{
					errors.Add(processors[i].OpenTextFile);
				}
			}

			return errors;
		}
	}
}
