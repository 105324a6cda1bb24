/*
 * Runs a background worker thread that takes render commands from a concurrent queue and passes
 * each to the renderer with the stored settings. Callers start it with PublishFunction and feed it
 * through DetachVector. A ParseComplete command or an exception ends the loop, and in both cases
 * completedEvent is set. An exception is kept in UnregisterToolbar, tagged with the context index
 * and the worker's managed thread id.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
	internal class DirectoryContext
	{
		private int index;

		private PdfTileRenderer renderer;

		private PdfRendererSettings settings;

		private Thread workerThread;

		private ConcurrentQueue<DeploymentSite> commands;

		private ManualResetEventSlim completedEvent;

		private PdfRenderingError error;

		internal PdfTileRenderer PrintDevice => renderer;

		internal PdfRenderingError UnregisterToolbar => error;

		internal string UncheckDeployment
		{
			get
			{
				return workerThread.Name;
			}
			set
			{
				workerThread.Name = value;
			}
		}

		internal DirectoryContext(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.renderer = renderer;
			this.index = index;
			this.settings = settings;
			workerThread = new Thread(DisableAddin);
			workerThread.IsBackground = true;
			commands = new ConcurrentQueue<DeploymentSite>();
			this.completedEvent = completedEvent;
			error = null;
		}

		internal void PublishFunction()
		{
			workerThread.Start();
		}

		internal void DetachVector(DeploymentSite command)
		{
			commands.Enqueue(command);
		}

		internal void DisableAddin()
		{
			// The loop polls the queue without blocking, so it keeps running while the queue is
			// empty until ParseComplete arrives.
			while (true)
			{
				DeploymentSite result;
				if (commands.TryDequeue(out result))
				{
					if (result.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						renderer.DisableAddin(result, settings);
					}
					catch (Exception ex)
					{
						error = new PdfRenderingError(index, PdfRenderingErrorType.UnhandledException, string.Format(ProcessStream.ListVector(31549), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
						break;
					}
					// Runs only after a successful render; a failed command does not get this
					// call.
					result.AddOutline();
				}
			}
			completedEvent.Set();
		}
	}
}
