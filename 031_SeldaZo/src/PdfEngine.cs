/*
 * Runs page rendering on background threads and passes reference-counted tile commands between
 * them. PdfBackgroundRenderer's thread renders a page through PdfTileManager.RenderPage and
 * records any exception as an error. It then sends a ParseComplete command to the tile renderer
 * and signals the shared event. TaskManager's thread drains a concurrent queue, passing each item
 * to its owner's ProcessCommand and releasing it, until it dequeues ParseComplete or a command
 * throws; it then signals its event. PdfTileData carries a command and a count, and the group is
 * notified when that count drops to zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class PdfTileData : PdfRenderNode
	{
		private PdfTileGroup group;
		private int referenceCount;

		internal PdfTileData(PdfRenderCommand command, PdfTileGroup group, int referenceCount) : base(command)
		{
			this.group = group;
			this.referenceCount = referenceCount;
		}

		internal int ReferenceCount
		{
			get
			{
				return this.referenceCount;
			}
			set
			{
				this.referenceCount = value;
			}
		}

		/// <summary>
		/// Interlocked keeps concurrent releases from losing a decrement; only the call that brings
		/// the count to exactly zero notifies the group, so later calls that push it negative do
		/// nothing.
		/// </summary>
		internal void Release()
		{
			if (Interlocked.Decrement(ref this.referenceCount) == 0)
			{
				this.group.OnTileDataReleased(this);
			}
		}
	}

	internal class PdfBackgroundRenderer
	{
		private Thread backgroundThread;
		private PdfTileManager mySelf;
		private PdfRenderTask renderTask;
		private double zoom;
		private Dictionary<string, string> renderParameters;
		private MivaFen.Rendering.PdfRendererSettings renderSettings;
		private ManualResetEventSlim renderedSuccessfully;
		private MivaFen.Rendering.PdfRenderingError securityError;

        /// <summary>
        /// renderedSuccessfully is set whenever the render attempt ends, whether or not it failed,
        /// so waiters must also check SecurityError.
        /// </summary>
        internal PdfBackgroundRenderer(PdfTileManager mySelf, PdfRenderTask renderTask, double zoom, MivaFen.Rendering.PdfRendererSettings renderSettings, Dictionary<string, string> renderParameters, ManualResetEventSlim renderedSuccessfully)
		{
            // produce thread
			this.backgroundThread = new Thread(new ThreadStart(this.HandleMessages));
			this.backgroundThread.Name = Resources.ResourceHelper.GetString(31723);
			this.backgroundThread.IsBackground = true;
			this.mySelf = mySelf;
			this.renderTask = renderTask;
			this.zoom = zoom;
			this.renderParameters = renderParameters;
			this.renderSettings = renderSettings;
			this.renderedSuccessfully = renderedSuccessfully;
		}

        internal MivaFen.Rendering.PdfRenderingError SecurityError
		{
			get
			{
				return this.securityError;
			}
		}

		private void HandleMessages()
		{
            PdfTileData tileData;
            try
            {
                // PDF user space has 72 units per inch, so zoom 1.5 at 96 DPI gives a scale of 2.0
                // on each axis.
                this.mySelf.RenderPage(
                    this.renderTask.TileRenderer,
                    this.renderTask,
                    this.zoom * this.renderSettings.DpiX / 72.0,
                    this.zoom * this.renderSettings.DpiY / 72.0,
                    this.renderSettings, this.renderParameters);
            }
            catch (MivaFen.Core.Exceptions.PdfException ex)
            {
                // PdfExceptions are reported as generic errors and all other exceptions as
                // unhandled, each tagged with the page index; nothing is rethrown.
                this.securityError = new MivaFen.Rendering.PdfRenderingError(this.mySelf.PageIndex,
                    MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                this.securityError = new MivaFen.Rendering.PdfRenderingError(this.mySelf.PageIndex,
                    MivaFen.Rendering.PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Sent after both success and failure, so the tile renderer always learns that parsing
            // ended; this marker carries a null group and a count of 999.
            tileData = new PdfTileData(PdfRenderCommand.ParseComplete, null, 999);
            this.renderTask.TileRenderer.ProcessCommand(tileData, this.renderSettings);
			// Set last, after ProcessCommand returns, so a waiter finds the error field filled and
			// the marker already handled.
			this.renderedSuccessfully.Set();
		}

		internal void Start()
		{
			this.backgroundThread.Start();
		}   
	}

	internal class TaskManager
	{
		private int pageIndex;
        private PdfTileRenderer owner;
		private MivaFen.Rendering.PdfRendererSettings renderSettings;
		private Thread backgroundThread;
        private ConcurrentQueue<PdfTileData> messageQueue;
		private ManualResetEventSlim renderedSuccessfully;
		private MivaFen.Rendering.PdfRenderingError securityError;

        /// <summary>
        /// The queue exists from construction onward, so items can be enqueued before Start.
        /// </summary>
        internal TaskManager(PdfTileRenderer owner, int pageIndex, MivaFen.Rendering.PdfRendererSettings renderSettings, ManualResetEventSlim renderedSuccessfully)
		{
			this.owner = owner;
			this.pageIndex = pageIndex;
			this.renderSettings = renderSettings;

            this.backgroundThread = new Thread(new ThreadStart(this.HandleMessages));
            this.backgroundThread.IsBackground = true;

            this.messageQueue = new ConcurrentQueue<PdfTileData>();
			this.renderedSuccessfully = renderedSuccessfully;
			this.securityError = null;
		}

		internal MivaFen.Rendering.PdfTileRenderer Owner
		{
			get
			{
				return this.owner;
			}
		}

		internal MivaFen.Rendering.PdfRenderingError SecurityError
		{
			get
			{
				return this.securityError;
			}
		}

		internal string Name
		{
			get
			{
				return this.backgroundThread.Name;
			}
			set
			{
				this.backgroundThread.Name = value;
			}
		}

		internal void Start()
		{
			this.backgroundThread.Start();
		}
        
		internal void Enqueue(PdfTileData item)
		{
			this.messageQueue.Enqueue(item);
        }

        internal void HandleMessages()
		{
			// When the queue is empty the loop retries at once without blocking; the thread leaves
			// only through one of the breaks.
			while (true)
			{
                PdfTileData item;
                if (this.messageQueue.TryDequeue(out item))
				{
                    // The marker ends the loop without being processed or released.
                    if (item.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}

					try
					{
						this.owner.ProcessCommand(item, this.renderSettings);
					}
					catch (Exception ex)
					{
						// The first failing command stops the thread; that item is not released,
						// and anything still queued stays unprocessed. The message includes the
						// managed thread id.
						this.securityError = new MivaFen.Rendering.PdfRenderingError(this.pageIndex, MivaFen.Rendering.PdfRenderingErrorType.UnhandledException, string.Format(Resources.ResourceHelper.GetString(31736), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }

					// An item is released only after it is processed successfully, so the count
					// drops once per successfully handled dequeue.
					item.Release();
				}
			}

            // Reached both after the marker and on the error path.
            this.renderedSuccessfully.Set();
		}
	}
}
