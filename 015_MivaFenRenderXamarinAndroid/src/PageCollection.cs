using System.Threading;
using System.Collections.Concurrent;
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Processes one rendering node list by PdfTileRenderer.
	/// </summary>
    internal class PageCollection
	{
		private int pageIndex;
		private PdfTileRenderer tileRenderer;
		private PdfRendererSettings rendererSettings;
		private Thread thread;
		private ConcurrentQueue<VectorConverter> nodes;
		private ManualResetEventSlim finishedEvent;
		private PdfRenderingError error;

		/// <summary>
		/// Creates a new instance of the objects.
		/// </summary>
        internal PageCollection(PdfTileRenderer tileRenderer, int pageIndex, PdfRendererSettings rendererSettings, ManualResetEventSlim finishedEvent)
		{
			this.tileRenderer = tileRenderer;
			this.pageIndex = pageIndex;
			this.rendererSettings = rendererSettings;
			thread = new Thread(InsertDatabase);
			// A background thread does not keep the process alive if rendering is abandoned.
			thread.IsBackground = true;
			nodes = new ConcurrentQueue<VectorConverter>();
			this.finishedEvent = finishedEvent;
			error = null;
		}

		/// <summary>
		/// Gets PdfTileRenderer.
		/// </summary>
        internal PdfTileRenderer TogglePane
		{
			get { return tileRenderer; }
		}

		/// <summary>
		/// Gets error that was thrown by this instance.
		/// </summary>
        internal PdfRenderingError OpenTextFile
		{
			get { return error; }
		}

		/// <summary>
		/// Sets thread name.
		/// </summary>
        internal string HidePackage
		{
			set { thread.Name = value; }
			get { return thread.Name; }
		}

		/// <summary>
		/// Starts processing thread.
		/// </summary>
        internal void DisconnectBookmark()
		{
			thread.Start();
		}

        internal void PrintFile(VectorConverter node)
		{
			nodes.Enqueue(node);
		}

		/// <summary>
		/// Processes nodes
		/// </summary>
        internal void InsertDatabase()
		{
			VectorConverter node;
			// Polls the queue without blocking, so the loop spins until a ParseComplete node
			// arrives.
			while (true)
			{
				if (nodes.TryDequeue(out node))
				{
					if (node.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						tileRenderer.PrintFile(node, rendererSettings);
					}
					catch (Exception ex)
					{
						error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format("Flatten thread id {0}: unhandled exception - {1}", Thread.CurrentThread.ManagedThreadId, ex.ToString()));
						// After the first failure this thread stops processing, and later nodes
						// stay in the queue.
						break;
					}
					node.FreeConfig();
				}
			}
			// Signalled on both normal completion and error, so a waiter is never left blocked.
			finishedEvent.Set();
		}
	}
}
