using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One band worker: a thread draining its own command queue into a tile renderer.
	/// </summary>
	class StoreSet
	{
		#region private variables

		private int pageIndex;
		private PdfTileRenderer tileRenderer;
		private PdfRendererSettings settings;
		private System.Threading.Thread observerThread; //observer thread
		private ConcurrentQueue<BuilderSite> commands; //stores render commands, processed by this observer
		private ManualResetEventSlim completedEvent; //set to signaled state when the observer thread has completed its work
		private PdfRenderingError error; //exception whether occurred (even in worker threads)

		#endregion // private variables

		#region public methods / variables

		internal StoreSet(PdfTileRenderer tileRenderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.tileRenderer = tileRenderer;
			this.pageIndex = pageIndex;
			this.settings = settings;

			this.observerThread = new Thread(SplitContext);
			this.observerThread.IsBackground = true;

			this.commands = new ConcurrentQueue<BuilderSite>();

			this.completedEvent = completedEvent;
			this.error = null; //no exception yet
		}

		internal PdfTileRenderer ReplaceAspect { get { return tileRenderer; } } //for set handler
		internal PdfRenderingError LoadRegistry { get { return error; } }

		internal string EditContext
		{
			get { return this.observerThread.Name; }
			set { this.observerThread.Name = value; }
		}

		internal void DisableToolbox()
		{
			observerThread.Start();
		}

		internal void JoinTextFile(BuilderSite command)
		{
			commands.Enqueue(command);
		}

		#endregion // public methods / variables

		#region private methods

		/// <summary>
		/// Spins on TryDequeue without waiting, so the thread stays busy until ParseComplete
		/// arrives.
		/// </summary>
		internal void SplitContext() //method for observer threads
		{
			while (true)
			{
				BuilderSite e;
				if (commands.TryDequeue(out e))
				{
					if (e.Command == PdfRenderCommand.ParseComplete)
					{
						break; //all tiles (in multi-threaded mode at least) have all render commands
					}
					else
					{
						try
						{
							tileRenderer.JoinTextFile(e, settings); //render command

						}
						catch (Exception ex)
						{
							//catch unhandled exceptions rose from rendering
							//we need to signal render surface. If we don't do that final processing will time out.
							error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format("Thread ID: {0} - ", System.Threading.Thread.CurrentThread.ManagedThreadId) + ex.ToString());
							// After a failure the loop stops and later commands are left in the
							// queue, but completedEvent is still set below.
							break;
						}

						// Releases this worker's claim on the node; the node is only reused once
						// every renderer has released it.
						e.CleanSymbol(); //store render commands for reuse
					}
				}
			}

			completedEvent.Set(); //notify that thread completed work, we can access tile when all threads have completed workload
		}

		#endregion // private methods
	}
}
