/*
 * Runs one page parse on its own background thread, records a failure as a rendering error, then
 * signals completion in both the success and failure cases. The caller starts it with QuoteMethod
 * and should read AllocateStub only after the shared event is set, since the error is written on
 * the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class DomainOptions
	{
		private Thread thread;

		private AspectProvider parser;

		private MethodCollection context;

		private double scale;

		private Dictionary<string, string> properties;

		private PdfRendererSettings settings;

		private ManualResetEventSlim doneEvent;

		private PdfRenderingError error;

		internal DomainOptions(AspectProvider parser, MethodCollection context, double scale, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim doneEvent)
		{
			this.thread = new Thread(new ThreadStart(this.Run));
			this.thread.Name = NodeResolver.TestPartition(31723);
			this.thread.IsBackground = true;
			this.parser = parser;
			this.context = context;
			this.scale = scale;
			this.settings = settings;
			this.properties = properties;
			this.doneEvent = doneEvent;
		}

		internal PdfRenderingError AllocateStub
		{
			get
			{
				return this.error;
			}
		}

		private void Run()
		{
			try
			{
				// PDF space has 72 units per inch, so scale 1 at 144 dpi gives a factor of 2 on
				// that axis.
				this.parser.ToggleSelection(this.context.AttachTextFile, this.context, this.scale * (double)this.settings.DpiX / 72.0, this.scale * (double)this.settings.DpiY / 72.0, this.settings, this.properties);
			}
			catch (PdfException ex)
			{
				this.error = new PdfRenderingError(this.parser.PrintDeployment, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex)
			{
				this.error = new PdfRenderingError(this.parser.PrintDeployment, PdfRenderingErrorType.UnhandledException, ex.Message);
			}
			// The parse-complete node reaches the renderer before the event is set, so a waiter
			// wakes only after it has been handed over.
			ControlEventArgs completeNode = new ControlEventArgs(PdfRenderCommand.ParseComplete, null, 999);
			this.context.AttachTextFile.AllocateProject(completeNode, this.settings);
			this.doneEvent.Set();
		}

		internal void QuoteMethod()
		{
			// A thread can be started only once, so this must be called a single time.
			this.thread.Start();
		}
	}
}
