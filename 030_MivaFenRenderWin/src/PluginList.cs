/*
 * Runs one tile renderer on its own background thread, fed through a concurrent queue. PrintFile
 * queues commands and ResolveStore starts the thread. The loop passes each command to the renderer
 * with the shared settings, then calls CheckStub on it. A ParseComplete command or an exception
 * ends the loop, and the shared finish event is then set. An exception is first recorded as an
 * error that DisposeDrive returns.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Win
{
	internal class PluginList
	{
		internal PluginList(PdfTileRenderer renderer, int rendererIndex, PdfRendererSettings settings, ManualResetEventSlim finishMre)
		{
			this.renderer = renderer;
			this.rendererIndex = rendererIndex;
			this.settings = settings;
			this.thread = new Thread(new ThreadStart(this.ListAssembly));
			// A background thread does not keep the process alive.
			this.thread.IsBackground = true;
			this.commandQueue = new ConcurrentQueue<ViewInvoker>();
			this.finishEvent = finishMre;
			this.renderingError = null;
		}

		internal PdfTileRenderer ConnectGroup
		{
			get
			{
				return this.renderer;
			}
		}

		internal PdfRenderingError DisposeDrive
		{
			get
			{
				// Null until the worker loop catches an exception.
				return this.renderingError;
			}
		}

		internal string BuildReference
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

		internal void ResolveStore()
		{
			this.thread.Start();
		}

		internal void PrintFile(ViewInvoker command)
		{
			this.commandQueue.Enqueue(command);
		}

		internal void ListAssembly()
		{
			// When the queue is empty the loop does not wait; it keeps polling until a command
			// arrives.
			while (true)
			{
				ViewInvoker task;
				if (this.commandQueue.TryDequeue(out task))
				{
					if (task.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						this.renderer.BuildReference(task, this.settings);
					}
					catch (Exception ex)
					{
						// The error records the renderer index, the thread id and the full
						// exception text, and the loop stops taking commands.
						this.renderingError = new PdfRenderingError(this.rendererIndex, PdfRenderingErrorType.UnhandledException, string.Format("Render thread: {0}. {1}", Thread.CurrentThread.ManagedThreadId, ex.ToString()));
						break;
					}
					// Skipped for a command that threw and for ParseComplete.
					task.CheckStub();
				}
			}
			this.finishEvent.Set();
		}

		private int rendererIndex;

		private PdfTileRenderer renderer;

		private PdfRendererSettings settings;

		private Thread thread;

		private ConcurrentQueue<ViewInvoker> commandQueue;

		private ManualResetEventSlim finishEvent;

		private PdfRenderingError renderingError;
	}
}
