/*
 * Runs one tile renderer on its own background thread, feeding it render nodes from a concurrent
 * queue until a ParseComplete node arrives or rendering throws. Each node that renders gets
 * RegisterAspect, so its shared count drops. doneEvent is set whenever the loop ends, so waiters
 * are released after an error too.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class CommandResolver
	{
		private readonly int pageIndex;

		private readonly PdfTileRenderer renderer;

		private readonly PdfRendererSettings settings;

		private readonly Thread thread;

		private readonly ConcurrentQueue<ResourceInvoker> queue;

		private readonly ManualResetEventSlim doneEvent;

		private PdfRenderingError error;

		internal PdfTileRenderer CloneDirectory
		{
			get
			{
				return renderer;
			}
		}

		internal PdfRenderingError ToggleGroup
		{
			get
			{
				return error;
			}
		}

		internal string DisableAddin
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

		internal CommandResolver(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
		{
			this.renderer = renderer;
			this.pageIndex = pageIndex;
			this.settings = settings;
			thread = new Thread(BatchBuildDrive);
			thread.IsBackground = true;
			queue = new ConcurrentQueue<ResourceInvoker>();
			this.doneEvent = doneEvent;
			error = null;
		}

		internal void AttachPage()
		{
			thread.Start();
		}

		internal void LoadActivity(ResourceInvoker node)
		{
			queue.Enqueue(node);
		}

		internal void BatchBuildDrive()
		{
			ResourceInvoker result;
			while (true)
			{
				// An empty queue is polled again at once, with no wait.
				if (!queue.TryDequeue(out result))
				{
					continue;
				}
				if (result.Command == PdfRenderCommand.ParseComplete)
				{
					break;
				}
				// On an exception the error is kept for ToggleGroup and the thread stops, and
				// nodes still in the queue are not processed.
				try
				{
					renderer.LoadActivity(result, settings);
				}
				catch (Exception ex)
				{
					error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format(GroupDictionary.PrintGroup(28945), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
					break;
				}
				// Reached only after a successful render, never for ParseComplete.
				result.RegisterAspect();
			}
			doneEvent.Set();
		}
	}
}
