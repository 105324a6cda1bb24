using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Owns one background worker that drains queued render commands for a single page and signals
	/// the shared completion event when it stops.
	/// </summary>
	internal class ConfigTree
	{
		private int pageIndex;

		private PdfTileRenderer renderer;

		private PdfRendererSettings settings;

		private Thread workerThread;

		private ConcurrentQueue<OutlineInvoker> commandQueue;

		private ManualResetEventSlim completedEvent;

		private PdfRenderingError error;

		internal PdfTileRenderer RegisterConnection => renderer;

		internal PdfRenderingError DetachActivator => error;

		internal string IncreaseStub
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

		internal ConfigTree(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.renderer = renderer;
			this.pageIndex = pageIndex;
			this.settings = settings;
			this.workerThread = new Thread(BuildTemplate);
			this.workerThread.IsBackground = true;
			commandQueue = new ConcurrentQueue<OutlineInvoker>();
			this.completedEvent = completedEvent;
			error = null;
		}

		internal void AddContext()
		{
			workerThread.Start();
		}

		internal void OpenDrive(OutlineInvoker command)
		{
			commandQueue.Enqueue(command);
		}

		internal void BuildTemplate()
		{
			// Busy-waits on an empty queue, so the loop spins until a ParseComplete command
			// arrives or a command throws.
			while (true)
			{
				OutlineInvoker command;
				if (!commandQueue.TryDequeue(out command))
				{
					continue;
				}
				// ParseComplete is never passed to the renderer; it only ends the loop so the
				// completion event gets set.
				if (command.Command == PdfRenderCommand.ParseComplete)
				{
					break;
				}
				try
				{
					renderer.OpenDrive(command, settings);
				}
				catch (Exception ex)
				{
					// Only the first exception is kept, because the loop breaks here and later
					// commands are never dequeued.
					error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, $"Thread ID: {Thread.CurrentThread.ManagedThreadId} - {ex}");
					break;
				}
				// Runs only after a successful draw; a command that threw is never released here.
				command.QuotePlugin();
			}
			// Reached both on ParseComplete and on failure, so waiters are released even when
			// rendering fails.
			completedEvent.Set();
		}
	}
}
