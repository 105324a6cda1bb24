/*
 * Renders queued tile requests on a single background thread and posts the results back to each
 * request's synchronization context. ExitLine records the current view state, enqueues a request
 * and releases the semaphore, which wakes the loop in ShowLine. Requests that no longer match the
 * view state are dropped, and the ones that match are rendered into their pixel buffer and copied
 * into the tiles. When the queue drains, one completion callback is posted and the busy flag is
 * cleared. SortBuilder stops the loop, and the thread then signals the event it was given.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class PaneResolver
	{
		private MenuStream owner;

		/// <summary>
		/// Background thread, so it cannot keep the process alive.
		/// </summary>
		private Thread workerThread;

		private ConcurrentQueue<EditorDesigner> requests;

		private PdfRendererSettings rendererSettings;

		private volatile bool stopRequested;

		private IGraphicRendererFactory rendererFactory;

		private PdfTileRenderer tileRenderer;

		private ManualResetEventSlim stoppedEvent;

		/// <summary>
		/// Counts wake-ups; each enqueue or stop request releases it once, and ShowLine waits on
		/// it.
		/// </summary>
		private SemaphoreSlim signal;

		private int lastTemplate;

		private int lastClient;

		/// <summary>
		/// The latest view state, overwritten on every enqueue, so all queued requests are checked
		/// against the newest state.
		/// </summary>
		private PdfDocumentView.ActivityDictionary viewState;

		internal SendOrPostCallback urlLength;

		internal SendOrPostCallback optionsHeader;

		internal SendOrPostCallback keywordsID;

		private bool busy;

		internal PaneResolver(MenuStream owner)
		{
			this.owner = owner;
			this.requests = new ConcurrentQueue<EditorDesigner>();
			this.rendererSettings = new PdfRendererSettings();
            this.signal = new SemaphoreSlim(0);
			this.workerThread = new Thread(new ThreadStart(this.ShowLine));
			this.workerThread.IsBackground = true;
			this.workerThread.Name = ReferenceList.ViewDomain(5956 );
			this.workerThread.Start();
		}

		internal IGraphicRendererFactory ProcessPane
		{
			get
			{
				return this.rendererFactory;
			}
			// The tile renderer exists only once the worker thread has started; before that,
			// ShowLine picks up the factory itself.
			set
			{
				this.rendererFactory = value;
				if (this.tileRenderer != null)
				{
					if (this.rendererFactory != null)
					{
						this.tileRenderer.GraphicRenderer = this.rendererFactory.CreateRenderer();
					}
					else
					{
						this.tileRenderer.GraphicRenderer = null;
					}
				}
			}
		}

		internal bool DetachDomain
		{
			get
			{
				return this.busy;
			}
		}

		/// <summary>
		/// Throws if the request carries no tiles, because element 0 is read.
		/// </summary>
		internal void ExitLine(EditorDesigner request, PdfDocumentView.ActivityDictionary state)
		{
			this.viewState = state;
			this.lastTemplate = request.OpenAspect[0].SearchTemplate;
			this.lastClient = request.OpenAspect[0].EnableClient;
			this.requests.Enqueue(request);
			this.busy = true;
			this.signal.Release();
		}

		internal void ExtractPath()
		{
		}

		internal void SortBuilder(ManualResetEventSlim stoppedEvent)
		{
			// Stored before the volatile flag is written, so the worker sees this event once it
			// observes the stop.
			this.stoppedEvent = stoppedEvent;
			this.stopRequested = true;
            // Wakes the worker even when the queue is empty, so it can leave its wait and exit.
            this.signal.Release();
		}

		internal void ShowLine()
		{
			this.tileRenderer = new PdfTileRenderer(0, 1);
			if (this.rendererFactory != null)
			{
				this.tileRenderer.GraphicRenderer = this.rendererFactory.CreateRenderer();
			}
			this.tileRenderer.TileRenderingProgress += this.OnTileRenderingProgress;
			this.tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
			SynchronizationContext context = null;
			// The context carries over between requests, so the completion callback goes to the
			// last request handled in each batch.
			while (!this.stopRequested)
			{
				this.signal.Wait();
				EditorDesigner request;
				while (this.requests.TryDequeue(out request) && !this.stopRequested)
				{
					context = request.OrderTreeNode;
					PdfDocumentView.ActivityDictionary state = this.viewState;
					if (this.PrepareRequest(request, state))
					{
						AspectSite site = request.ToggleStore;
						// The site flag selects which of the two color values is used as the
						// background.
						this.rendererSettings.BackgroundColor = (site.ExtractComponent ? -1 : 16777215);
						try
						{
							// The source box is built from origin plus size: with AttachDevice 10
							// and ResolveResource 100, x runs from 10 to 110.
							this.tileRenderer.RenderTile(-1, request.ExtractPath, new BoundingBox((double)site.AttachDevice, (double)site.SortDrive, (double)(site.AttachDevice + site.ResolveResource), (double)(site.SortDrive + site.ListDomain)), site.TestProcess, site.ClearConnection, request.ProcessPane[0], request.ProcessPane[1], request.ProcessPane[2] - request.ProcessPane[0], request.ProcessPane[3] - request.ProcessPane[1], request.ReplaceProcess, request.TestCommand, request.ExitLine, this.rendererSettings);
						}
						catch
						{
						}
						// When the builder reports HideActivity, the pixels are not copied into
						// the tiles and the other callback is used.
						if (!request.DetachDomain.HideActivity)
						{
							this.UpdateTiles(request.ExtractPath, request.OpenAspect, request.ProcessPane, true);
							context.Post(this.urlLength, request);
						}
						else
						{
							context.Post(this.keywordsID, request);
						}
						// Dropping the render list and builder after each request releases them
						// before the next request.
						this.tileRenderer.Reset();
						request.ExitLine = null;
						request.DetachDomain = null;
					}
				}
				// Runs once per wake-up after the queue is empty, so one completion callback
				// covers a whole batch.
				if (!this.stopRequested)
				{
					if (context != null)
					{
						context.Post(this.optionsHeader, null);
					}
					context = null;
					this.busy = false;
				}
			}
			// Shutdown path: the queue is discarded and the handler detached before the waiter is
			// released.
			this.requests = null;
			this.tileRenderer.TileRenderingProgress -= this.OnTileRenderingProgress;
            this.stoppedEvent.Set();
			this.owner = null;
		}

		private void OnTileRenderingProgress()
		{
			if (!this.stopRequested)
			{
				return;
			}
		}

		private bool PrepareRequest(EditorDesigner request, PdfDocumentView.ActivityDictionary state)
		{
			// Requests built for an older template or client are skipped silently, and no callback
			// is posted for them.
			if (request.OpenAspect[0].SearchTemplate != state.AddDatabase)
			{
				return false;
			}
			if (request.OpenAspect[0].EnableClient != state.ChangeGroup)
			{
				return false;
			}
			bool visible = false;
			for (int index = 0; index < request.OpenAspect.Count; index++)
			{
				VectorDictionary tile = request.OpenAspect[index];
				// A single tile that passes the site's test against the viewport size is enough to
				// render the whole request.
				if (request.ToggleStore.DisposeForm(tile, (int)state.HideActivity.Width, (int)state.HideActivity.Height))
				{
					visible = true;
					break;
				}
			}
			if (visible)
			{
				// Tiles already marked ListDevice are left as they are; every other tile is
				// prepared with the state's value and the site's logger.
				double cloneXmlFile = state.CloneXmlFile;
				for (int index = 0; index < request.OpenAspect.Count; index++)
				{
					VectorDictionary tile = request.OpenAspect[index];
					if (!tile.ListDevice)
					{
						tile.ShowComponent(!request.ToggleStore.ExtractComponent, cloneXmlFile, (EmulatorInfo)request.ToggleStore.ResolvePath.Logger);
					}
				}
			}
			else
			{
				// A request with no passing tile is reported on the same callback as a hidden
				// render.
				request.OrderTreeNode.Post(this.keywordsID, request);
			}
			return visible;
		}

		/// <summary>
		/// Copies from the shared buffer, using the bounds' origin and width as the stride. With
		/// bounds left 100, top 50, right 356, a tile at (164, 50) reads at offset (64, 0) with
		/// stride 256.
		/// </summary>
		private void UpdateTiles(int[] pixels, List<VectorDictionary> tiles, int[] bounds, bool completed)
		{
			int left = bounds[0];
			int top = bounds[1];
			int width = bounds[2] - bounds[0];
			foreach (VectorDictionary current in tiles)
			{
				int disposeForm = current.DisposeForm;
				int cleanBitmap = current.CleanBitmap;
				if (current.ListDevice)
				{
					current.ExitProject(pixels, disposeForm - left, cleanBitmap - top, width);
				}
				// Passing completed=true clears the tile's flag; false sets it.
				current.SplitDirectory = !completed;
			}
		}
	}
}
