/*
 * Runs one rendering pass on a background thread and reports how it ended. The constructor only
 * stores the inputs and prepares the thread, and UnregisterBitmap starts it. Thread_Method renders
 * and stores any failure as a PdfRenderingError that EnableQueue returns. It then pushes a
 * ParseComplete node into the context's ConnectSelection and sets completedEvent, so code waiting
 * on that event can read EnableQueue afterwards.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Exceptions;

namespace SeldaZo
{
	internal class ActionTable
	{
		Thread workerThread;
		OptionsInvoker invoker;
		DeviceContext context;
		double scale;
		Dictionary<string, string> options;
		PdfRendererSettings settings;
		ManualResetEventSlim completedEvent;

		PdfRenderingError error;

		internal ActionTable(OptionsInvoker invoker, DeviceContext context, double scale, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
		{
			workerThread = new Thread(Thread_Method);
			workerThread.Name = ProjectAttribute.EnableMenuItem(31723);
			workerThread.IsBackground = true;

			this.invoker = invoker;
			this.context = context;
			this.scale = scale;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;

		}

		internal PdfRenderingError EnableQueue
		{
			get
			{
				return error;
			}
		}

		private void Thread_Method()
		{
			try
			{
				// Scale becomes device pixels per PDF unit at 72 per inch; for example, scale 1
				// and DpiX 144 give 2.
				invoker.GenerateXmlFile(context.ConnectSelection, context, scale * settings.DpiX / 72, scale * settings.DpiY / 72, settings, options);
			}
			catch (PdfException e)
			{
				error = new PdfRenderingError(invoker.DeletePlugin, PdfRenderingErrorType.GenericError, e.Message);
			}
			catch (Exception e)
			{
				error = new PdfRenderingError(invoker.DeletePlugin, PdfRenderingErrorType.UnhandledException, e.Message);
			}

			// This runs after both success and failure, so ConnectSelection receives the
			// completion node either way.
			VectorResolver node = new VectorResolver(PdfRenderCommand.ParseComplete, null, 999);
			context.ConnectSelection.PrintBuilder(node, settings);
			
			completedEvent.Set();
		}

		internal void UnregisterBitmap()
		{
			workerThread.Start();
		}
	}
}
