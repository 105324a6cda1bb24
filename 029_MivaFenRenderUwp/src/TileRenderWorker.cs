/*
 * Runs one render thread that drains its own queue of render nodes, passes each node to its tile
 * renderer and then releases it, so pooled nodes can return to the pool. The loop ends on a
 * ParseComplete node or on the first exception, which it records in Error, and then it sets the
 * completion event. Because the queue is concurrent, nodes can be enqueued from another thread
 * before or after Start.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class TileRenderWorker
	{
		private int pageNumber;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;
		private ConcurrentQueue<PooledRenderNode> queue;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error;

		internal TileRenderWorker(PdfTileRenderer renderer, int pageNumber, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.renderer = renderer;
			this.pageNumber = pageNumber;
			this.settings = settings;
			this.thread = new Thread(ThreadLoop);
			this.thread.IsBackground = true;
			this.queue = new ConcurrentQueue<PooledRenderNode>();
			this.completedEvent = completedEvent;
			error = null;
		}

		internal PdfTileRenderer Renderer => renderer;

		internal PdfRenderingError Error => error;

		internal string Name { get => thread.Name; set => thread.Name = value; }

		internal void Start()
		{
			thread.Start();
		}

		internal void Enqueue(PooledRenderNode node)
		{
			queue.Enqueue(node);
		}

		internal void ThreadLoop()
		{
			PooledRenderNode node;

			while (true)
			{
				// The loop polls without waiting and retries at once while the queue is empty.
				if (queue.TryDequeue(out node))
				{
					if (node.Command == PdfRenderCommand.ParseComplete)
						break;

					try
					{
						renderer.RenderNodes(node, settings);
					}
					catch (Exception ex)
					{
						// The message includes the managed thread ID and the full exception text;
						// this worker stops rendering after the first failure.
						error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.UnhandledException, "Thread ID: " + Thread.CurrentThread.ManagedThreadId + " - " + ex.ToString());
						break;
					}

					// Released only after rendering, because the last worker's release can hand
					// the node back to the pool for reuse.
					node.Release();
				}
			}

			completedEvent.Set();
		}


	}
}
