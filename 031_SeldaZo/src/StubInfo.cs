/*
 * Runs one background thread that takes render instructions from a concurrent queue and passes
 * each to the PdfTileRenderer with the stored settings. Callers add instructions with
 * AddInstruction from any thread and call Start once. A ParseComplete instruction ends the loop.
 * When the loop ends, whether by that instruction or by the first exception, the worker sets the
 * shared synchronizer.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace SeldaZo
{
	internal class StubInfo
	{
		private int bitmap;

		private PdfTileRenderer renderer;

		private PdfRendererSettings settings;

		private Thread thread;

		private ConcurrentQueue<ControlEventArgs> queue;

		private ManualResetEventSlim synchronizer;

		private PdfRenderingError renderingError;

		internal StubInfo(PdfTileRenderer renderer, int bitmap, PdfRendererSettings settings, ManualResetEventSlim synchronizer)
		{
			this.renderer = renderer;
			this.bitmap = bitmap;
			this.settings = settings;
			thread = new Thread(RenderStrip);
			// A background thread does not keep the process alive on its own.
			thread.IsBackground = true;
			queue = new ConcurrentQueue<ControlEventArgs>();
			this.synchronizer = synchronizer;
			renderingError = null;
		}

		internal PdfTileRenderer Renderer
		{
			get
			{
				return renderer;
			}
		}

		internal PdfRenderingError RenderingError
		{
			get
			{
				return renderingError;
			}
		}

		internal string Name
		{
			get
			{
				return thread.Name;
			}
			set
			{
				thread.Name = value;
			}
		}

		internal void Start()
		{
			thread.Start();
		}

		internal void AddInstruction(ControlEventArgs instruction)
		{
			queue.Enqueue(instruction);
		}

		internal void RenderStrip()
		{
			// An empty queue is polled again at once without blocking, so the thread keeps
			// spinning until an instruction arrives.
			while (true)
			{
				ControlEventArgs controlEventArgs;
				if (queue.TryDequeue(out controlEventArgs))
				{
					if (controlEventArgs.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						renderer.AllocateProject(controlEventArgs, settings);
					}
					catch (Exception ex)
					{
						// Records the failure with the bitmap index and the thread id, then stops,
						// so later queued instructions are not run.
						renderingError = new PdfRenderingError(bitmap, PdfRenderingErrorType.UnhandledException, string.Format("Unhandled error in strip rendering thread {0}.", Thread.CurrentThread.ManagedThreadId) + ex);
						break;
					}
					controlEventArgs.ConnectOptions();
				}
			}
			synchronizer.Set();
		}
	}
}
