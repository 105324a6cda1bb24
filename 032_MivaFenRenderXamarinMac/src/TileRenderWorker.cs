/*
 * Runs one background thread per worker, fed through its own concurrent queue that exists from
 * construction, so Enqueue works before or after Start. Run hands each node to the renderer's
 * SortMethod with the settings and then releases it. A ParseComplete node or the first exception
 * ends the loop, and an exception is kept in Error tagged with this worker's index. completedEvent
 * is set in either case.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TileRenderWorker
	{
		private int index;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;
		private ConcurrentQueue<TileRenderNode> nodes;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error;

		internal TileRenderWorker(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.renderer = renderer;
			this.index = index;
			this.settings = settings;
			// A background thread, so a worker still running does not keep the process alive.
			this.thread = new Thread(new ThreadStart(this.Run));
			this.thread.IsBackground = true;
			this.nodes = new ConcurrentQueue<TileRenderNode>();
			this.completedEvent = completedEvent;
			this.error = null;
		}

		internal PdfTileRenderer Renderer
		{
			get
			{
				return this.renderer;
			}
		}

		internal PdfRenderingError Error
		{
			get
			{
				return this.error;
			}
		}

		internal string Name
		{
			get
			{
				return this.thread.Name;
			}
			set
			{
				this.thread.Name = value;
			}
		}

		internal void Start()
		{
			this.thread.Start();
		}

		internal void Enqueue(TileRenderNode node)
		{
			this.nodes.Enqueue(node);
		}

		internal void Run()
		{
			while (true)
			{
				TileRenderNode tileCommand;
				// With an empty queue, the loop retries at once without waiting.
				if (this.nodes.TryDequeue(out tileCommand))
				{
					if (tileCommand.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						this.renderer.SortMethod(tileCommand, this.settings);
					}
					catch (Exception ex)
					{
						this.error = new PdfRenderingError(this.index, PdfRenderingErrorType.UnhandledException, string.Format(DatabaseSet.AttachAction(30767), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
						break;
					}
					// Released only after a successful render; this release may be the one that
					// lets the owner's ExitQueue run.
					tileCommand.Release();
				}
			}
			// Reached after ParseComplete or an exception, so anyone waiting on the event can then
			// read Error.
			this.completedEvent.Set();
		}

	}
}
