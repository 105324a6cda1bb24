/*
 * Runs a page's content processing on a named background thread, which DisconnectPartition starts.
 * Whatever the outcome, it then sends a ParseComplete node to target.ExitReference and sets the
 * completion event. Any failure is kept in SearchDeployment.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class RegistryOptions
	{
		private Thread thread;
		private TextFileOptions processor;
		private ClientAttribute target;
		private double zoom;
		private Dictionary<string, string> options;
		private PdfRendererSettings settings;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error;

		internal RegistryOptions(TextFileOptions processor, ClientAttribute target, double zoom, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
		{
			this.thread					= new Thread(Run);
			this.thread.Name			= ComponentLoader.AttachToolbar(30754);
			this.thread.IsBackground	= true;

			this.processor = processor;
			this.target = target;
			this.zoom = zoom;
			this.settings = settings;
			this.options = options;
			this.completedEvent = completedEvent;
		}

		internal PdfRenderingError SearchDeployment
		{
			get { return error; }
		}

		private void Run()
		{
			try
			{
				// Scale converts from 72 units per inch: zoom 1.5 at 96 DPI gives 1.5 * 96 / 72 =
				// 2.
				processor.UpdatePath(target.ExitReference, target, (zoom * settings.DpiX) / 72d, (zoom * settings.DpiY) / 72d, settings, options);
			}
			catch (PdfException e)
			{
                error = new PdfRenderingError(processor.ResolveConnection, PdfRenderingErrorType.GenericError, e.Message);
			}
			catch (Exception e)
			{
                error = new PdfRenderingError(processor.ResolveConnection, PdfRenderingErrorType.UnhandledException, e.Message);
			}

			// Has no pool: DiskSerializer stops at a ParseComplete node before calling Release, so
			// this node never goes back to a pool.
			LineEditor renderNode = new LineEditor(PdfRenderCommand.ParseComplete, null, 999);
			target.ExitReference.DisposeMenuItem(renderNode, settings);

			completedEvent.Set();
		}

		internal void DisconnectPartition()
		{
			// A Thread can be started only once, so this must be called only once per instance.
			thread.Start();
		}
	}
}
