/*
 * Runs one background thread that drains a concurrent queue of AssemblyDictionary nodes into the
 * tile renderer. PrintPackage starts the thread and ExitOutline enqueues nodes. A ParseComplete
 * node or an exception ends the loop, and either way the shared finished event is set. A failure
 * is kept in BuildStream.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class CommandFactory
	{
		private int threadNumber;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread queueThread;
		private ConcurrentQueue<AssemblyDictionary> queue;
		private ManualResetEventSlim finished;

		private PdfRenderingError error;


		internal CommandFactory(PdfTileRenderer renderer, int threadNumber, PdfRendererSettings settings, ManualResetEventSlim finished)
		{
			this.renderer = renderer;
			this.threadNumber = threadNumber;
			this.settings = settings;

			queueThread = new Thread(UnregisterActivity);
			// A background thread does not keep the process alive if it never ends.
			queueThread.IsBackground = true;

			queue = new ConcurrentQueue<AssemblyDictionary>();

			this.finished = finished;

			error = null;
		}

		internal PdfTileRenderer BuildReference
		{
			get
			{
				return renderer;
			}
		}

		internal PdfRenderingError BuildStream
		{
			get
			{
				return error;
			}
		}

		internal string ToggleToolbar
		{
			get
			{
				return queueThread.Name;
			}

			set
			{
				queueThread.Name = value;
			}
		}

		internal void PrintPackage()
		{
			queueThread.Start();
		}

		internal void ExitOutline(AssemblyDictionary node)
		{
			queue.Enqueue(node);
		}

		internal void UnregisterActivity()
		{
			AssemblyDictionary node;

			// The loop does not wait when the queue is empty; it keeps polling TryDequeue until a
			// node arrives.
			while (true)
			{
				if (queue.TryDequeue(out node))
				{
					if (node.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					else
					{
						try
						{
							renderer.ExitOutline(node, settings);
						}
						catch (Exception exception)
						{
							error = new PdfRenderingError(threadNumber, PdfRenderingErrorType.UnhandledException, String.Format("Thread ID: {0} - ", Thread.CurrentThread.ManagedThreadId) + exception.ToString());

							break;
						}

						// This line is reached only after a successful render, so a failed node is
						// never counted down.
						node.ToggleDockingPane();
					}
				}
			}

			finished.Set();
		}
	}
}
