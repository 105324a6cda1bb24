/*
 * Runs one render pass on a background thread. The constructor only prepares the thread and
 * QuoteMenu starts it. SelectPage renders through the queue, records any exception as a
 * PdfRenderingError, queues a parse-complete command and then sets completedEvent. ToggleContext
 * exposes that error, which stays null after a clean run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class MethodInfo
	{
		Thread thread;
		PluginQueue queue;
		RegistryLoader worker;
		double scale;
		Dictionary<string, string> options;
		PdfRendererSettings settings;
		ManualResetEventSlim completedEvent;
		PdfRenderingError error;

		internal MethodInfo(PluginQueue queue, RegistryLoader worker, double scale, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
		{
			this.thread = new Thread(SelectPage);
			this.thread.Name = StreamSet.ExitXmlFile(28932);
			this.thread.IsBackground = true;

			this.queue = queue;
			this.worker = worker;
			this.scale = scale;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;
		}


		#region Properties

		internal PdfRenderingError ToggleContext => error;

		#endregion

		#region Methods

		private void SelectPage()
		{
			try
			{
				// Converts scale to pixels per PDF unit at 72 units per inch. For example, scale 1
				// at 144 dpi gives 2.0.
				queue.FreeClient(worker.BatchBuildServer, worker, scale * settings.DpiX / 72.0, scale * settings.DpiY / 72.0, settings, options);
			}
			catch (PdfException exc)
			{
				error = new PdfRenderingError(queue.ToggleDomain, PdfRenderingErrorType.GenericError, exc.Message);
			}
			catch (Exception exc)
			{
				error = new PdfRenderingError(queue.ToggleDomain, PdfRenderingErrorType.UnhandledException, exc.Message);
			}

			// Reached after success or after a caught failure, so the completion command is queued
			// and the event is set in both cases.
			var commandCompleted = new EmulatorOptions(PdfRenderCommand.ParseComplete, null, 999);
			worker.BatchBuildServer.Find(commandCompleted, settings);
			completedEvent.Set();
		}

		internal void QuoteMenu()
		{
			thread.Start();
		}

		#endregion
	}
}
