/*
 * Runs one background thread that pulls render nodes from a concurrent queue and passes each to
 * its own tile renderer until a ParseComplete node arrives. Any exception stops the thread and is
 * kept as a PdfRenderingError for the page. On every exit path the shared done event is set at the
 * end.
 */
using MivaFen.Rendering;
using System.Threading;
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;
using System;

namespace MivaFen.Render.Win
{
	internal class DirectoryList
	{
		private int pageIndex;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;
		private ConcurrentQueue<PartitionEventArgs> queue;
		private ManualResetEventSlim doneEvent;
		private PdfRenderingError error;
		internal DirectoryList(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
		{
			this.renderer = renderer;
			this.pageIndex = pageIndex;
			this.settings = settings;
			// A background thread, so it does not keep the process alive.
			this.thread = new Thread(RegisterDialog);
			this.thread.IsBackground = true;
			queue = new ConcurrentQueue<PartitionEventArgs>();
			this.doneEvent = doneEvent;
			error = null;
		}

		internal PdfTileRenderer EditOptions
		{
			get{return renderer;}
		}

		internal PdfRenderingError JoinPage
		{
			get{return error;}
		}

		internal string QuotePage
		{
			get{return thread.Name;}
			set{thread.Name = value;}
		}

		internal void TestStream()
		{
			thread.Start();
		}

		internal void ExitNode(PartitionEventArgs node)
		{
			queue.Enqueue(node);
		}

		internal void RegisterDialog()
		{
			PartitionEventArgs command;
			// Polls the queue without waiting, so the thread keeps spinning while the queue is
			// empty.
			while (true)
			{
				if (queue.TryDequeue(out command))
				{
					if (command.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					else
					{
						try
						{
							renderer.QuotePage(command, settings);
						}
						catch (Exception e)
						{
							error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format(ContextList.RebuildFunction(29914), Thread.CurrentThread.ManagedThreadId) + e.ToString());
							break;
						}
						// Releases this thread's share of the node; the last release returns it to
						// its pool.
						command.ClearPath();
					}
				}
			}
			doneEvent.Set();
		}
	}
}
