/*
 * Runs one parse pass on a dedicated background thread named "Parser". SelectImage starts the
 * thread, and PrintProject calls the renderer's AddEditor with the page size scaled to device
 * pixels. Any exception is kept as a PdfRenderingError: the library's PdfException becomes
 * GenericError and anything else becomes UnhandledException. The method then queues a
 * ParseComplete node and sets the shared finished event. ToggleControl exposes the error and is
 * null after a parse that succeeded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	class BitmapType
	{
		private Thread thread;
		private BuilderList renderer;
		private ClientEditor drawContext;
		private double pageSize;
		private Dictionary<string, string> framworkId;
		private PdfRendererSettings config;
		private ManualResetEventSlim finished;
		private PdfRenderingError error;

		internal BitmapType(BuilderList renderer, ClientEditor context, double pageSize, PdfRendererSettings config, Dictionary<string, string> framworkId, ManualResetEventSlim finished)
		{
			this.thread = new Thread(new ThreadStart(PrintProject));
			this.thread.Name = "Parser";
			this.thread.IsBackground = true;
			this.renderer = renderer;
			this.drawContext = context;
			this.pageSize = pageSize;
			this.config = config;
			this.framworkId = framworkId;
			this.finished = finished;
		}

		internal PdfRenderingError ToggleControl
		{
			get
			{
				return this.error;
			}
		}

		private void PrintProject()
		{
			try
			{
				// Converts from 72 units per inch to the configured DPI; for example, pageSize 612
				// at DpiX 96 gives 612 * 96 / 72 = 816.
				this.renderer.AddEditor(this.drawContext.SortContext, this.drawContext, this.pageSize * this.config.DpiX / 72.0, this.pageSize * this.config.DpiY / 72.0, this.config, this.framworkId);
			}
			catch (MivaFen.Core.Exceptions.PdfException ex)
			{
				this.error = new PdfRenderingError(this.renderer.SelectConfig, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex)
			{
				this.error = new PdfRenderingError(this.renderer.SelectConfig, PdfRenderingErrorType.UnhandledException, ex.Message);
			}
			// Runs after success and after either caught failure, so waiters on finished and the
			// queue consumer always see the end of parsing.
			MenuList node = new MenuList(PdfRenderCommand.ParseComplete, null, 999);
			this.drawContext.SortContext.EnableConfig(node, this.config);
			this.finished.Set();
		}

		internal void SelectImage()
		{
			// A Thread can be started only once, so a second call throws ThreadStateException.
			this.thread.Start();
		}
	}
}
