/*
 * Runs one background thread for one strip that takes DeviceStream commands from a concurrent
 * queue and hands each to the tile renderer. RemoveActivator starts the thread and UncheckMethod
 * feeds it. The thread stops at a ParseComplete command or at the first exception, which it keeps
 * as the error. It then sets the shared event so a waiting caller can continue.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using System;
using System.Collections.Concurrent;
using System.Threading;

namespace SeldaZo
{
	internal class LineProvider
	{
		#region Private Fields

		private int strip;
		private PdfTileRenderer renderer;
		private PdfRendererSettings processingOptions;
		private Thread threads;
		private ConcurrentQueue<DeviceStream> queue;
		private ManualResetEventSlim syncEvent;
		private PdfRenderingError error;

		#endregion

		#region Internal Constructors

		internal LineProvider(PdfTileRenderer renderer, int strip, PdfRendererSettings settings, ManualResetEventSlim syncEvent)
		{
			this.renderer = renderer;
			this.strip = strip;
			processingOptions = settings;
			threads = new Thread(PublishOutline);
			threads.IsBackground = true;
			queue = new ConcurrentQueue<DeviceStream>();
			this.syncEvent = syncEvent;
			error = null;
		}

		#endregion

		#region Internal Properties

		internal PdfTileRenderer FreeBitmap
		{
			get
			{
				return renderer;
			}
		}

		internal PdfRenderingError ViewSolution
		{
			get
			{
				return error;
			}
		}

		internal string UpdateCondition
		{
			get
			{
				return threads.Name;
			}

			set
			{
				threads.Name = value;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Thread.Start may be called only once per thread, so this must run a single time.
		/// </summary>
		internal void RemoveActivator()
		{
			threads.Start();
		}

		internal void UncheckMethod(DeviceStream command)
		{
			queue.Enqueue(command);
		}

		internal void PublishOutline()
		{
			while (true)
			{
				DeviceStream command;
				// An empty queue is retried at once without waiting, so the loop keeps polling
				// until ParseComplete arrives.
				if (queue.TryDequeue(out command))
				{
					if (command.Command == PdfRenderCommand.ParseComplete)
					{
						break; // parsing complete, end of command stream.
					}

					try
					{
						renderer.PublishOutline(command, processingOptions);
					}
					catch (Exception ex)
					{
						error = new PdfRenderingError(strip, PdfRenderingErrorType.UnhandledException, string.Format(SymbolScope.ResolveFile(31549), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
						break;
					}
					// Only commands that rendered without an exception reach this call.
					command.ViewGroup();
				}
			}

			syncEvent.Set();
		}

		#endregion
	}
}
