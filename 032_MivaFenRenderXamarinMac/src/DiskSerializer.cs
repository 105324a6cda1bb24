/*
 * Runs one worker thread that takes render nodes from a concurrent queue and passes each one to
 * its PdfTileRenderer. The thread stops on a ParseComplete node or on the first exception, which
 * it keeps in Error. In both cases it sets the completion event. Enqueue may be called from other
 * threads while Run is working.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DiskSerializer
	{
		private int pageIndex;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;
		private ConcurrentQueue<LineEditor> queue;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error;

		internal DiskSerializer(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.renderer		= renderer;
			this.pageIndex		= pageIndex;
			this.settings			= settings;
			this.thread			= new Thread(Run);
			// A background thread does not keep the process alive.
			this.thread.IsBackground = true;

			queue		= new ConcurrentQueue<LineEditor>();
			this.completedEvent	= completedEvent;
			error			= null;
		}

		internal PdfTileRenderer Renderer
		{
			get { return renderer; }
		}

		internal PdfRenderingError Error
		{
			get { return error; }
		}

		internal string ThreadName
		{
			get { return thread.Name; }
			set { thread.Name = value; }
		}

		internal void Start()
		{
			thread.Start();
		}

		internal void Enqueue(LineEditor node)
		{
			queue.Enqueue(node);
		}

		internal void Run()
		{
			LineEditor renderNode;

			while (true)
			{
				// Polls the queue without blocking, so the loop keeps spinning until a
				// ParseComplete node arrives.
				if (queue.TryDequeue(out renderNode))
				{
					if (renderNode.Command == PdfRenderCommand.ParseComplete)
					{
						// The end marker is never released.
						break;
					}

					try
					{
						renderer.DisposeMenuItem(renderNode, settings);
					}
					catch (Exception e)
					{
						error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format(ComponentLoader.AttachToolbar(30767), Thread.CurrentThread.ManagedThreadId) + e);
						break;
					}
					
					// Drops this worker's reference; the node goes back to its pool after the last
					// worker releases it.
					renderNode.Release();
				}
			}

			completedEvent.Set();
		}
	}
}
