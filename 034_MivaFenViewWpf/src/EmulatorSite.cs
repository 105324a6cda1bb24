/*
 * Runs page tile rendering on one background thread. PrintDeployment queues a request and releases
 * a semaphore. The thread then drains the queue, skips requests whose page set or zoom no longer
 * matches, renders the rest into each request's pixel buffer, and posts a completion, cancellation
 * or pass-finished callback to that request's synchronization context. BatchBuildServer ends the
 * loop, and the supplied event is signalled once the thread has detached its handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PdfRenderNode;

namespace MivaFen.View.Wpf
{
	internal class EmulatorSite
	{
		private ConcurrentQueue<PaneLoader> requests;

		private Thread renderThread;

		private PdfRendererSettings rendererSettings;

		private SemaphoreSlim signal;

		/// <summary>
		/// Volatile because the stopping caller writes it and the render thread reads it.
		/// </summary>
		private volatile bool stopRequested;

		private IGraphicRendererFactory graphicRendererFactory;

		private PdfTileRenderer tileRenderer;

		private ManualResetEventSlim stoppedEvent;

		private OptionsLayout owner;

		private int lastPageSetId;

		private int lastZoomLevel;

		private bool isBusy;

		private PdfDocumentView.PageSet currentPageSet;

		internal SendOrPostCallback messageInstance;

		internal SendOrPostCallback currentCategory;

		internal SendOrPostCallback variableCount;

		internal IGraphicRendererFactory CloseActivity
		{
			get
			{
				return graphicRendererFactory;
			}
			// Setting a factory after the render thread has built its tile renderer installs a new
			// renderer, or none when the value is null.
			set
			{
				graphicRendererFactory = value;
				if (tileRenderer != null)
				{
					if (graphicRendererFactory != null)
					{
						tileRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
					}
					else
					{
						tileRenderer.GraphicRenderer = null;
					}
				}
			}
		}

		internal bool NavigateActivity
		{
			get
			{
				return isBusy;
			}
		}

		internal EmulatorSite(OptionsLayout owner)
		{
			this.owner = owner;
			requests = new ConcurrentQueue<PaneLoader>();
			rendererSettings = new PdfRendererSettings();
			signal = new SemaphoreSlim(0);
			renderThread = new Thread(JoinConfig);
			renderThread.IsBackground = true;
			renderThread.Name = DirectorySet.TestPartition(5956);
			renderThread.Start();
		}

		internal void PrintDeployment(PaneLoader request, PdfDocumentView.PageSet pageSet)
		{
			// The render thread reads currentPageSet for every queued request, so queued requests
			// are checked against the latest page set, not the one they were queued with.
			currentPageSet = pageSet;
			lastPageSetId = request.EnablePath[0].SaveLine;
			lastZoomLevel = request.EnablePath[0].ViewBookmark;
			requests.Enqueue(request);
			isBusy = true;
			// Each release lets the render thread run one pass that drains the whole queue.
			signal.Release();
		}

		internal void ToggleSelection()
		{
		}

		internal void BatchBuildServer(ManualResetEventSlim stoppedEvent)
		{
			this.stoppedEvent = stoppedEvent;
			// The flag is set before the release, so the woken thread sees it and leaves both
			// loops.
			stopRequested = true;
			signal.Release();
		}

		internal void JoinConfig()
		{
			tileRenderer = new PdfTileRenderer(0, 1);
			IGraphicRendererFactory factory = graphicRendererFactory;
			if (factory != null)
			{
				tileRenderer.GraphicRenderer = factory.CreateRenderer();
			}
			tileRenderer.TileRenderingProgress = (TileRenderingProgress)Delegate.Combine(tileRenderer.TileRenderingProgress, new TileRenderingProgress(ProcessNetwork));
			tileRenderer.RenderNodeProvider = new PdfRenderNodeViewerProvider();
			SynchronizationContext synchronizationContext = null;
			while (!stopRequested)
			{
				// A pass can find the queue empty when earlier releases were drained together. It
				// then posts nothing, because the context is null.
				signal.Wait();
				while (requests.TryDequeue(out var request))
				{
					if (stopRequested)
					{
						break;
					}
					synchronizationContext = request.FormatRegistry;
					PdfDocumentView.PageSet pageSet = currentPageSet;
					if (!ResolveMemory(request, pageSet))
					{
						continue;
					}
					PartitionType partition = request.EditRegistry;
					rendererSettings.BackgroundColor = ((!partition.OrderPackage) ? 16777215 : (-1));
					try
					{
						// Renders the partition's pixel rectangle for the request's bounds and
						// scales. Any exception is discarded and the loop continues.
						tileRenderer.RenderTile(-1, request.BatchBuildServer, new BoundingBox(partition.AttachCommand, partition.DetachClient, partition.AttachCommand + partition.EditTeltanex, partition.DetachClient + partition.UncheckBuilder), partition.IncreasePlugin, partition.DeployControl, request.NavigateActivity[0], request.NavigateActivity[1], request.NavigateActivity[2] - request.NavigateActivity[0], request.NavigateActivity[3] - request.NavigateActivity[1], request.ResolveMemory, request.ExtractPath, request.ToggleSelection, rendererSettings);
					}
					catch
					{
					}
					// Unless cancelled, the rendered pixels are copied into the tiles before the
					// completion callback. A cancelled request gets the cancellation callback and
					// no pixels.
					if (!request.PrintDeployment.DisconnectPage)
					{
						ExtractPath(request.BatchBuildServer, request.EnablePath, request.NavigateActivity, rendered: true);
						synchronizationContext.Post(messageInstance, request);
					}
					else
					{
						synchronizationContext.Post(variableCount, request);
					}
					tileRenderer.Reset();
					request.ToggleSelection = null;
					request.PrintDeployment = null;
				}
				if (!stopRequested)
				{
					if (synchronizationContext != null)
					{
						// After a drained pass that is not stopping, this is posted once with null
						// state to the last request's context, and then isBusy is cleared.
						synchronizationContext.Post(currentCategory, null);
					}
					synchronizationContext = null;
					isBusy = false;
				}
			}
			requests = null;
			// Delegate.Remove matches by target and method, so a new delegate for ProcessNetwork
			// removes the one added at startup.
			tileRenderer.TileRenderingProgress = (TileRenderingProgress)Delegate.Remove(tileRenderer.TileRenderingProgress, new TileRenderingProgress(ProcessNetwork));
			stoppedEvent.Set();
			owner = null;
		}

		private void ProcessNetwork()
		{
		}

		/// <summary>
		/// A request whose first tile belongs to another page set or zoom level returns false and
		/// posts nothing. Otherwise the request proceeds only if some tile is visible in the page
		/// set's viewport; tiles whose DetachDevice flag is false are then prepared with
		/// ClearTeltanex. If no tile is visible, the cancellation callback is posted.
		/// </summary>
		private bool ResolveMemory(PaneLoader request, PdfDocumentView.PageSet pageSet)
		{
			if (request.EnablePath[0].SaveLine != pageSet.SortBookmark)
			{
				return false;
			}
			if (request.EnablePath[0].ViewBookmark != pageSet.ListBitmap)
			{
				return false;
			}
			bool hasVisibleTile = false;
			for (int i = 0; i < request.EnablePath.Count; i++)
			{
				if (request.EditRegistry.AttachActivator(request.EnablePath[i], (int)pageSet.DisconnectPage.Width, (int)pageSet.DisconnectPage.Height))
				{
					hasVisibleTile = true;
					break;
				}
			}
			if (hasVisibleTile)
			{
				double aspect = pageSet.SearchAspect;
				for (int j = 0; j < request.EnablePath.Count; j++)
				{
					if (!request.EnablePath[j].DetachDevice)
					{
						request.EnablePath[j].ClearTeltanex(!request.EditRegistry.OrderPackage, aspect, (GroupContext)request.EditRegistry.DisposeXmlFile.Logger);
					}
				}
			}
			else
			{
				request.FormatRegistry.Post(variableCount, request);
			}
			return hasVisibleTile;
		}

		private void ExtractPath(int[] buffer, List<DockingPaneSettings> tiles, int[] bounds, bool rendered)
		{
			int left = bounds[0];
			int top = bounds[1];
			// Bounds hold left, top, right and bottom, and the width is the buffer's row stride.
			// With bounds [1024, 512, 2048, 1024], a tile at 1536, 512 reads from offset 512, 0
			// with stride 1024.
			int width = bounds[2] - bounds[0];
			using (List<DockingPaneSettings>.Enumerator enumerator = tiles.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DockingPaneSettings tile = enumerator.Current;
					int tileX = tile.AttachActivator;
					int tileY = tile.NavigateDomain;
					if (tile.DetachDevice)
					{
						tile.FormatStub(buffer, tileX - left, tileY - top, width);
					}
					// When rendered is true, every tile gets SortXmlFile cleared, copied or not.
					// EditorSite.SaveLine treats such tiles as ready.
					tile.SortXmlFile = !rendered;
				}
			}
		}
	}
}
