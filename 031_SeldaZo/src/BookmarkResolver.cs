/*
 * Runs one background worker thread that takes render nodes from a concurrent queue and passes
 * each to its own tile renderer, stopping when a ParseComplete node arrives or a render throws.
 * Nodes are added with OpenAddin, and the thread starts only when JoinReference is called. After
 * each successful render the worker calls SortOutline on the shared node, so the node can return
 * to its pool once every worker is done with it. On either exit the worker sets the shared done
 * event; a failure is kept as an error that RegisterQueue returns.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class BookmarkResolver
	{
		private int threadIndex;
		private PdfTileRenderer renderer;
		private Thread renderingThread;

		private ConcurrentQueue<DirectoryService> nodes;
		private ManualResetEventSlim processingFinished;
		private PdfRendererSettings settings;

		private PdfRenderingError error;

		internal PdfRenderingError RegisterQueue
		{
			get { return this.error; }
		}
		
		internal BookmarkResolver(PdfTileRenderer renderer, int threadIndex, PdfRendererSettings settings, ManualResetEventSlim renderingDone)
		{
			this.renderer = renderer;
			this.threadIndex = threadIndex;
			this.settings = settings;

			this.renderingThread = new Thread(this.EnableMethod);
			this.renderingThread.IsBackground = true;
			
			this.nodes = new ConcurrentQueue<DirectoryService>();
			this.processingFinished = renderingDone;
			this.error = null;
		}

		internal PdfTileRenderer LoadDomain
		{
			get { return this.renderer; }
		}

		internal string ProcessBuilder
		{
			get { return this.renderingThread.Name; }
			set { this.renderingThread.Name = value; }
		}

		internal void JoinReference()
		{
			this.renderingThread.Start();
		}

		internal void OpenAddin(DirectoryService node)
		{
			this.nodes.Enqueue(node);
		}

		internal void EnableMethod()
		{
			DirectoryService nextNode;
			// The queue is polled without waiting between attempts; only a ParseComplete node or
			// an exception leaves the loop.
			while (true)
			{
				if (this.nodes.TryDequeue(out nextNode))
				{
					// The ParseComplete node is not passed to SortOutline, so this worker does not
					// count it down.
					if (nextNode.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}

					try
					{
						// Render the node
						this.renderer.OpenAddin(nextNode, this.settings);
					}
					catch (Exception ex)
					{
						this.error = new PdfRenderingError(this.threadIndex, PdfRenderingErrorType.UnhandledException, String.Format("An error occurs rendering thead {0}, please send the following information to Mivoza support team: ", Thread.CurrentThread.ManagedThreadId) + ex.ToString());
						break;
					}

					// Reached only after a render that did not throw; a node whose render failed
					// is not counted down by this worker.
					nextNode.SortOutline();
				}
			}

			// Set on both the normal and the error exit, so anything waiting on this event is
			// released either way.
			this.processingFinished.Set();
		}

	}
}
