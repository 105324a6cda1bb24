/*
 * Runs one page parse on a background thread and reports back through a shared event. FindView
 * starts the thread. Run feeds the parent renderer's output into the child renderer, records any
 * exception as a rendering error, always sends a ParseComplete node and then sets the event. Read
 * AddConnection only after the event is set.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DatabaseLoader
	{
		#region Private fields

		private Thread thread;

		private QueueConverter parentRenderer;

		private PartitionStack childRenderer;

		private double parentImageWidth;

		private Dictionary<string, string> callbackHandle;

		private PdfRendererSettings settings;

		private ManualResetEventSlim eventHandle;

		private PdfRenderingError innerError;

		#endregion

		#region Constructor

		internal DatabaseLoader(QueueConverter renderer, PartitionStack childRenderer, double parentImageWidth, PdfRendererSettings settings,
			 Dictionary<string, string> service, ManualResetEventSlim handle)
		{
			this.thread = new Thread(Run);
			this.thread.Name = CommandResolver.ShowVector(30754);
			// A background thread does not keep the process alive.
			this.thread.IsBackground = true;

			this.parentRenderer = renderer;
			this.childRenderer = childRenderer;
			this.parentImageWidth = parentImageWidth;
			this.settings = settings;
			this.callbackHandle = service;

			//the handle where completion of the task should be signaled
			this.eventHandle = handle;
		}

		#endregion

		#region Priivate methods

		private void Run()
		{
			//execute the task

			try
			{
				// The page's user unit times dpi / 72 gives the pixels per point on each axis.
				parentRenderer.DisconnectDialog(childRenderer.RegisterToolbar, childRenderer, parentImageWidth * settings.DpiX / 72, parentImageWidth * settings.DpiY / 72, settings, callbackHandle);
			}
			catch (MivaFen.Core.Exceptions.PdfException exception)
			{
				// An unhandled exception on this thread would end the process, so failures are
				// stored for AddConnection instead.
				innerError = new PdfRenderingError(parentRenderer.RebuildSymbol, PdfRenderingErrorType.GenericError, exception.Message);
			}
			catch (Exception exception2)
			{
				innerError = new PdfRenderingError(parentRenderer.RebuildSymbol, PdfRenderingErrorType.UnhandledException, exception2.Message);
			}

			// This node is built directly rather than drawn from a CommandEditor pool, and it has
			// no owning editor.
			var cmd = new AddinInfo(PdfRenderCommand.ParseComplete, null, 999);

			// Sent after the try block so the completion command goes out even when parsing
			// failed.
			childRenderer.RegisterToolbar.UncheckPlugin(cmd, settings);

			// Set last, so a waiter sees innerError already assigned.
			eventHandle.Set();
		}

		#endregion

		#region Internal methods

		internal void FindView()
		{
			thread.Start();
		}

		#endregion

		#region Internal Properties

		internal PdfRenderingError AddConnection
		{
			get
			{
				return innerError;
			}
		}

		#endregion
	}
}
