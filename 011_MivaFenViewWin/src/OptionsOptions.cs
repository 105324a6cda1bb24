/*
 * Renders PDF tiles on one background thread that is fed by a concurrent request queue.
 * UpdateClient stores the latest view state, enqueues a request and pulses syncRoot. HideBuilder
 * dequeues requests and skips those that no longer fit the current view state. It renders the
 * others into the request's pixel array and posts results through each request's
 * SynchronizationContext, using the three callback fields. When the queue runs dry, the thread
 * posts the idle callback, clears isBusy and waits until signaled. HideConnection sets the stop
 * flag and wakes the thread, which sets the supplied event as it exits.
 */
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PdfRenderNode;

namespace MivaFen.View.Win;

internal class OptionsOptions
{
	private StubQueue tileManager;

	private Thread renderThread;

	private ConcurrentQueue<TextFileHelper> requestQueue;

	private PdfRendererSettings rendererSettings;

	/// <summary>
	/// Volatile, so a stop requested from the caller's thread is seen by the render thread without
	/// taking the lock.
	/// </summary>
	private volatile bool stopRequested;

	private TextFileHelper currentRequest;

	private IGraphicRendererFactory graphicRendererFactory;

	private volatile bool graphicRendererFactoryChanged;

	private PdfTileRenderer tileRenderer;

	private ManualResetEventSlim stoppedEvent;

	private int lastPrimaryId;

	private int lastSecondaryId;

	private PdfDocumentView.FunctionProvider viewState;

	private object syncRoot = new object();

	/// <summary>
	/// Remembers a wake-up that was pulsed while the thread was not waiting, so that Pulse is not
	/// lost and the wait loop falls straight through.
	/// </summary>
	private bool signaled;

	/// <summary>
	/// Posted with the request after it has been rendered and its pixels copied into the tiles.
	/// </summary>
	internal SendOrPostCallback rootCaption;

	/// <summary>
	/// Posted with null when the queue runs dry after at least one request has been taken since the
	/// last idle period.
	/// </summary>
	internal SendOrPostCallback nodeCache;

	/// <summary>
	/// Posted with the request when it is dropped as out of view, or when
	/// DisableTextFile.GenerateConfig is true after rendering.
	/// </summary>
	internal SendOrPostCallback firstVersion;

	private bool isBusy;

	internal IGraphicRendererFactory ReduceTemplate
	{
		get
		{
			return graphicRendererFactory;
		}
		set
		{
			graphicRendererFactory = value;
			// The render thread applies the factory before its next render.
			graphicRendererFactoryChanged = true;
		}
	}

	internal bool ExtractOptions => isBusy;

	internal OptionsOptions(StubQueue tileManager)
	{
		this.tileManager = tileManager;
		requestQueue = new ConcurrentQueue<TextFileHelper>();
		rendererSettings = new PdfRendererSettings();
		renderThread = new Thread(HideBuilder);
		renderThread.IsBackground = true;
		renderThread.Name = VectorStack.OpenNode(278);
		signaled = false;
		syncRoot = new object();
		renderThread.Start();
	}

	internal void UpdateClient(TextFileHelper request, PdfDocumentView.FunctionProvider state)
	{
		viewState = state;
		lastPrimaryId = request.ResolveConfig[0].RemoveIcon;
		lastSecondaryId = request.ResolveConfig[0].DetachMenu;
		requestQueue.Enqueue(request);
		Monitor.Enter(syncRoot);
		try
		{
			isBusy = true;
			// Both flags are set under the lock before Pulse, so a thread that is just about to
			// wait still sees the request.
			signaled = true;
			Monitor.Pulse(syncRoot);
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}

	internal void HideConnection(ManualResetEventSlim stopped)
	{
		stoppedEvent = stopped;
		stopRequested = true;
		Monitor.Enter(syncRoot);
		try
		{
			signaled = true;
			Monitor.Pulse(syncRoot);
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}

	internal void HideBuilder()
	{
		tileRenderer = new PdfTileRenderer(0, 1);
		tileRenderer.TileRenderingProgress += OnTileRenderingProgress;
		tileRenderer.RenderNodeProvider = new PdfRenderNodeViewerProvider();
		bool dequeued = false;
		SynchronizationContext context = null;
		while (true)
		{
			// Once a request is handled, dequeued stays true, so the loop tries the queue again
			// instead of waiting.
			if (dequeued = requestQueue.TryDequeue(out currentRequest))
			{
				context = currentRequest.ExitIcon;
				// Reads viewState once, so the currency check uses a single snapshot even if
				// UpdateClient replaces it meanwhile.
				PdfDocumentView.FunctionProvider state = viewState;
				if (!IsRequestCurrent(currentRequest, state))
				{
					continue;
				}
				// A new factory is applied here, on the render thread, so the renderer is never
				// swapped in the middle of a render.
				if (graphicRendererFactoryChanged)
				{
					graphicRendererFactoryChanged = false;
					IGraphicRendererFactory factory = graphicRendererFactory;
					tileRenderer.GraphicRenderer = (factory != null) ? factory.CreateRenderer() : null;
				}
				RegistryOptions layout = currentRequest.ResolveConfig[0].HideBuilder;
				rendererSettings.BackgroundColor = (layout.CloneOutline ? -1 : 16777215);
				try
				{
					// The source box spans from the layout's origin to origin plus size: origin 10
					// with width 200 covers 10 to 210. The request bounds are [left, top, right,
					// bottom], so width and height come from subtraction.
					tileRenderer.RenderTile(-1, currentRequest.HideRegistry, new BoundingBox(layout.EditDirectory, layout.PrintProcess, layout.EditDirectory + layout.ToggleResource, layout.PrintProcess + layout.ViewAssistant), layout.ResolveClient, layout.RemoveLine, currentRequest.ConnectStore[0], currentRequest.ConnectStore[1], currentRequest.ConnectStore[2] - currentRequest.ConnectStore[0], currentRequest.ConnectStore[3] - currentRequest.ConnectStore[1], currentRequest.UpdateClient, currentRequest.HideConnection, currentRequest.UncheckImage, rendererSettings);
				}
				catch
				{
				}
				// Exceptions from rendering are swallowed, so the thread keeps running and the
				// request is still posted through one of the callbacks.
				if (!currentRequest.DisableTextFile.GenerateConfig)
				{
					CopyToTiles(currentRequest.HideRegistry, currentRequest.ResolveConfig, currentRequest.ConnectStore, completed: true);
					context.Post(rootCaption, currentRequest);
				}
				else
				{
					context.Post(firstVersion, currentRequest);
				}
				tileRenderer.Reset();
			}
			if (stopRequested)
			{
				break;
			}
			// A non-null context means requests were handled since the last idle period, so the
			// idle callback fires once per busy stretch.
			if (!dequeued)
			{
				if (context != null)
				{
					context.Post(nodeCache, null);
				}
				lock (syncRoot)
				{
					context = null;
					isBusy = false;
					// Loops to ignore spurious wake-ups, and skips waiting altogether if a signal
					// arrived earlier.
					while (!signaled)
					{
						Monitor.Wait(syncRoot);
					}
					signaled = false;
				}
				if (stopRequested)
				{
					break;
				}
			}
		}
		tileRenderer.TileRenderingProgress -= OnTileRenderingProgress;
		// HideConnection assigns this event before setting stopRequested. Setting it tells that
		// caller the thread has finished.
		stoppedEvent.Set();
		tileManager = null;
	}

	private void OnTileRenderingProgress()
	{
		_ = stopRequested;
	}

	/// <summary>
	/// A request counts as current when its first tile's two identifiers match the view state and
	/// at least one tile falls within the view area. Tiles not yet holding pixels (DisposeSolution
	/// false) are then updated with the view's zoom. Otherwise the request is posted back through
	/// firstVersion.
	/// </summary>
	private bool IsRequestCurrent(TextFileHelper request, PdfDocumentView.FunctionProvider state)
	{
		if (currentRequest.ResolveConfig[0].RemoveIcon != state.ExitSolution)
		{
			return false;
		}
		if (currentRequest.ResolveConfig[0].DetachMenu != state.EditResource)
		{
			return false;
		}
		bool visible = false;
		for (int i = 0; i < currentRequest.ResolveConfig.Count; i++)
		{
			if (currentRequest.ResolveConfig[i].HideBuilder.RebuildView(currentRequest.ResolveConfig[i], state.GenerateConfig.Width, state.GenerateConfig.Height))
			{
				visible = true;
				break;
			}
		}
		if (visible)
		{
			double zoom = state.DeploySelection;
			for (int j = 0; j < currentRequest.ResolveConfig.Count; j++)
			{
				if (!currentRequest.ResolveConfig[j].DisposeSolution)
				{
					currentRequest.ResolveConfig[j].DeleteProcess(!currentRequest.ResolveConfig[j].HideBuilder.CloneOutline, zoom, (ActionToken)currentRequest.ResolveConfig[j].HideBuilder.UnregisterClient.Logger);
				}
			}
		}
		else
		{
			request.ExitIcon.Post(firstVersion, currentRequest);
		}
		return visible;
	}

	/// <summary>
	/// Tile offsets are made relative to the rendered area, and the area width is the row stride: a
	/// tile at x=300 in an area starting at 256 receives pixels from column 44. Only tiles with
	/// DisposeSolution set receive pixels, but every tile gets DeleteRegistry = !completed.
	/// </summary>
	private void CopyToTiles(int[] pixels, System.Collections.Generic.List<ConditionProvider> tiles, int[] bounds, bool completed)
	{
		int left = bounds[0];
		int top = bounds[1];
		int width = bounds[2] - bounds[0];
		int height = bounds[3] - bounds[1];
		foreach (ConditionProvider item in tiles)
		{
			int tileLeft = item.CleanToolbox;
			int tileTop = item.SplitNode;
			int tileWidth = item.ResolveClient;
			int tileHeight = item.RemoveLine;
			if (item.DisposeSolution)
			{
				item.DetachImage(pixels, tileLeft - left, tileTop - top, width);
			}
			item.DeleteRegistry = !completed;
		}
	}
}
