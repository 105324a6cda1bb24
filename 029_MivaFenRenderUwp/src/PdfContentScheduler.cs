/*
 * Parses page content on one background thread named "Parser" and feeds the result into the tile
 * renderer through the content handler. Whether parsing succeeds or throws, the thread then sends
 * a ParseComplete node to the renderer and sets the completion event, so waiters are released on
 * both paths. LastError is assigned before the event is set, so a waiter sees any failure. Start
 * may be called once, since a thread cannot be started twice.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Uwp
{
	internal class PdfContentScheduler
	{
		private Thread thread;
		private PageContentRenderer parser;
		private PdfRenderingSurfaceContentHandler renderContext;
		private double zoom;
		private Dictionary<string, string> options;
		private PdfRendererSettings settings;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error;

		internal PdfContentScheduler(PageContentRenderer parser, PdfRenderingSurfaceContentHandler renderContext, double zoom, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
		{
			this.thread = new Thread(ThreadLoop);
			this.thread.Name = "Parser";
			this.thread.IsBackground = true;
			this.parser = parser;
			this.renderContext = renderContext;
			this.zoom = zoom;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;
		}

		internal PdfRenderingError LastError => error;

		private void ThreadLoop()
		{
			PooledRenderNode node;
			try
			{
				// The scale on each axis is zoom times DPI over 72 points per inch: zoom 1 at 144
				// DPI gives 2.
				parser.RenderPage(renderContext.TileRenderer, renderContext, zoom * settings.DpiX / 72.0, zoom * settings.DpiY / 72.0, settings, options);
			}
			catch (PdfException ex)
			{
				// A PdfException is recorded as a generic error; any other exception is recorded
				// as unhandled.
				error = new PdfRenderingError(parser.RenderingId, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex)
			{
				error = new PdfRenderingError(parser.RenderingId, PdfRenderingErrorType.UnhandledException, ex.Message);
			}

			// This node has no pool; it tells the workers to stop reading their queues.
			node = new PooledRenderNode(PdfRenderCommand.ParseComplete, null, 999);

			renderContext.TileRenderer.RenderNodes(node, settings);
			completedEvent.Set();
		}

		internal void Start()
		{
			thread.Start();
		}
	}
}
