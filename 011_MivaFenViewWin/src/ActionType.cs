/*
 * Renders page tiles on one background thread that is fed by a queue. OrderOptions stores the
 * newest view, enqueues a request and releases a semaphore. The thread then drains the queue,
 * checks each request against that view with ResolveTeltanex, renders it into the request's buffer
 * and copies the result into the pages. Results go back through each request's
 * SynchronizationContext using the session, parentCaption and versionList callbacks, which the
 * owner assigns. ResolveConfig ends the loop, and the thread sets the supplied event on exit.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PdfRenderNode;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;

namespace MivaFen.View.Win
{
	internal class ActionType
	{
		private PaneScope paneScope;
		private Thread renderThread;

		private ConcurrentQueue<TreeNodeStack> requestQueue;
		private PdfRendererSettings rendererSettings;
		private volatile bool disposed;

		private IGraphicRendererFactory graphicRendererFactory;
		private PdfTileRenderer tileRenderer;

		private ManualResetEventSlim stoppedEvent;
		/// <summary>
		/// The count starts at zero, and each Release lets one Wait return. Several releases before
		/// the thread wakes leave extra counts, so Wait can return to an empty queue.
		/// </summary>
		private SemaphoreSlim requestSignal;

		private int lastRequestId;
		private int lastRequestRevision;
		/// <summary>
		/// Only the newest view is kept, and every queued request is checked against it rather than
		/// against the view at enqueue time.
		/// </summary>
		private PdfDocumentView.MenuTable viewState;

		internal SendOrPostCallback session;
		internal SendOrPostCallback versionList;
		internal SendOrPostCallback parentCaption;

		private bool busy;

		internal ActionType(PaneScope paneScope)
		{
			this.paneScope = paneScope;
			requestQueue = new ConcurrentQueue<TreeNodeStack>();
			rendererSettings = new PdfRendererSettings();
			requestSignal = new SemaphoreSlim(0);
			renderThread = new Thread(FormatDisk);
			renderThread.IsBackground = true;
			renderThread.Name = "Active Resize Rendering Thread";
			renderThread.Start();
		}

		/// <summary>
		/// tileRenderer is created on the render thread, so before that point only the factory is
		/// stored. After it exists, a new renderer is made from the factory, or the renderer is
		/// cleared when the factory is null.
		/// </summary>
		internal IGraphicRendererFactory NavigateMemory
		{
			get
			{
				return graphicRendererFactory;
			}
			set
			{
				graphicRendererFactory = value;
				if (tileRenderer != null)
				{
					if (graphicRendererFactory != null) tileRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
					else tileRenderer.GraphicRenderer = null;
				}
			}
		}

		internal bool IncreaseControl
		{
			get
			{
				return busy;
			}
		}

		/// <summary>
		/// Reads page 0 of the request, so its page list must not be empty.
		/// </summary>
		internal void OrderOptions(TreeNodeStack request, PdfDocumentView.MenuTable view)
		{
			viewState = view;
			lastRequestId = request.NavigateMemory[0].DeleteMenu;
			lastRequestRevision = request.NavigateMemory[0].AddVector;
			requestQueue.Enqueue(request);
			busy = true;
			requestSignal.Release();
		}

		internal void ListFile()
		{
		}

		/// <summary>
		/// The Release wakes a thread blocked in Wait so that it sees disposed and leaves the loop.
		/// </summary>
		internal void ResolveConfig(ManualResetEventSlim stopped)
		{
			stoppedEvent = stopped;
			disposed = true;
			requestSignal.Release();
		}

		internal void FormatDisk()
		{
			tileRenderer = new PdfTileRenderer(0, 1);
			tileRenderer.TileRenderingProgress += ListClient;
			tileRenderer.RenderNodeProvider = new PdfRenderNodeViewerProvider();
			SynchronizationContext syncContext = null;

			while (!disposed)
			{
				requestSignal.Wait();
				TreeNodeStack request;
				while (requestQueue.TryDequeue(out request))
				{
					if (disposed) break;
					syncContext = request.ExtractConfig;
					PdfDocumentView.MenuTable currentView = viewState;
					if (ResolveTeltanex(request, currentView))
					{
						LineTable layout = request.DisconnectClient;
						this.rendererSettings.BackgroundColor = layout.AddAction ? -1 : 0xFFFFFF;
						try
						{
							// The viewport is [left, top, right, bottom], so {100, 50, 900, 650}
							// renders an 800x600 tile at (100, 50).
							tileRenderer.RenderTile(-1, request.FormatDisk, new BoundingBox(layout.ResolvePackage, layout.UpdateMenu, layout.ResolvePackage + layout.UncheckSolution, layout.UpdateMenu + layout.OpenTextFile), layout.LoadPartition, layout.ShowDockingPane, request.OrderOptions[0], request.OrderOptions[1], request.OrderOptions[2] - request.OrderOptions[0], request.OrderOptions[3] - request.OrderOptions[1], request.CleanDialog, request.ProcessDockingPane, request.ResolveConfig, this.rendererSettings);
						}
						catch
						{
						}

						// When the state flag is false, pixels are copied into the pages and
						// session is posted. Otherwise only parentCaption is posted.
						if (!request.ListFile.ProcessResource)
						{
							CleanDialog(request.FormatDisk, request.NavigateMemory, request.OrderOptions, true);
							syncContext.Post(session, request);
						}
						else
						{
							syncContext.Post(parentCaption, request);
						}

						tileRenderer.Reset();

						request.ResolveConfig = null;
						request.ListFile = null;

						request = null;
					}
				}

				// Every dequeued request sets syncContext, so versionList is posted once per batch
				// that dequeued anything. An empty wake-up posts nothing.
				if (!disposed)
				{
					if (syncContext != null)
					{
						syncContext.Post(versionList, null);
					}
					syncContext = null;
					busy = false;
				}
			}

			requestQueue = null;

			tileRenderer.TileRenderingProgress -= ListClient;

			stoppedEvent.Set();
			paneScope = null;
		}

		private void ListClient()
		{
			bool disposed = this.disposed;
		}

		/// <summary>
		/// A request is dropped when its first page id or revision differs from the view's, when
		/// its list is empty, or when no page overlaps the view size. Each drop posts parentCaption
		/// exactly once. For drawn requests, every page without FreeDatabase gets QuoteWindow with
		/// the negated AddAction flag and the view scale.
		/// </summary>
		private bool ResolveTeltanex(TreeNodeStack request, PdfDocumentView.MenuTable view)
		{
			bool draw = false;

			if (request.NavigateMemory.Count > 0)
			{
				if (request.NavigateMemory[0].DeleteMenu != view.SearchQueue || request.NavigateMemory[0].AddVector != view.InsertOutline)
				{
					request.ExtractConfig.Post(parentCaption, request);
					return false;
				}

				for (int i = 0; i < request.NavigateMemory.Count; i++)
				{
					if (request.DisconnectClient.BatchBuildMemory(request.NavigateMemory[i], view.ProcessResource.Width, view.ProcessResource.Height))
					{
						draw = true;
						break;
					}
				}
			}

			if (draw)
			{
				double pageScale = view.IncreaseStream;

				for (int i = 0; i < request.NavigateMemory.Count; i++)
				{
					if (!request.NavigateMemory[i].FreeDatabase)
					{
						request.NavigateMemory[i].QuoteWindow(!request.DisconnectClient.AddAction, pageScale, request.DisconnectView);
					}
				}
			}
			else
			{
				request.ExtractConfig.Post(parentCaption, request);
			}

			return draw;
		}

		/// <summary>
		/// Copies the tile into each page with FreeDatabase set, using the tile width as stride. A
		/// page at left 300 in a viewport starting at 100 reads from x 200.
		/// </summary>
		private void CleanDialog(int[] buffer, List<ProjectContext> pages, int[] viewport, bool completed)
		{
			int pivotImageX = viewport[0];
			int pivotImageY = viewport[1];
			int imageWidth = viewport[2] - viewport[0];

			int imageHeight = viewport[3] - viewport[1];

			foreach (ProjectContext pageRenderInfo in pages)
			{

				int leftEdge = pageRenderInfo.NavigateView;
				int topEdge = pageRenderInfo.PrintMenu;
				int rightEdge = pageRenderInfo.InsertBookmark;
				int bottomEdge = pageRenderInfo.ClearTemplate;

				if (pageRenderInfo.FreeDatabase)
				{
					pageRenderInfo.FindFunction(buffer, leftEdge - pivotImageX, topEdge - pivotImageY, imageWidth);
				}
				pageRenderInfo.AttachPage = !completed;
			}
		}
	}
}
