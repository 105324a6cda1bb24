/*
 * Coordinates tile images for a PdfCoreView. A TreeNodeToken cache holds finished images by tile
 * key, and pendingRenders holds at most one DomainTable per key. HideEmulator queues a render when
 * the cache has no image at the view's current zoom. Each task's completion is posted through the
 * view's synchronization context to ListAssistant, which caches or disposes the image and removes
 * the task. The cancel methods only flag tasks, and once nothing is pending, the view is rebuilt
 * and images at other zooms are purged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TemplateList
	{
		private PdfCoreView view;

		private TreeNodeToken imageCache;

		/// <summary>
		/// A cancelled task keeps its slot here until its completion runs, so no new render at the
		/// same zoom starts for that key in the meantime.
		/// </summary>
		private Dictionary<int, DomainTable> pendingRenders;

		private IGraphicRendererFactory rendererFactory;

		internal TreeNodeToken RegisterWindow
		{
			get
			{
				return this.imageCache;
			}
		}

		internal IGraphicRendererFactory HideDevice
		{
			get
			{
				return this.rendererFactory;
			}
			set
			{
				this.rendererFactory = value;
			}
		}

		internal TemplateList(PdfCoreView view)
		{
			this.view = view;
			this.imageCache = new TreeNodeToken();
			this.pendingRenders = new Dictionary<int, DomainTable>();
		}

		/// <summary>
		/// Cancels tasks whose key is not among the visible tiles; they stay pending until their
		/// completion removes them.
		/// </summary>
		internal void FreeForm(Dictionary<int, StoreDesigner> visibleTiles)
		{
			using (Dictionary<int, DomainTable>.Enumerator enumerator = this.pendingRenders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, DomainTable> current = enumerator.Current;
					if (visibleTiles.ContainsKey(current.Key))
					{
						continue;
					}
					current.Value.JoinImage();
				}
			}
		}

		internal void UncheckView(int pageIndex)
		{
			using (Dictionary<int, DomainTable>.Enumerator enumerator = this.pendingRenders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, DomainTable> current = enumerator.Current;
					if (current.Value.SortMethod.rootVersion.UncheckActivator != pageIndex)
					{
						continue;
					}
					current.Value.JoinImage();
				}
			}
		}

		internal void SortMethod()
		{
			using (Dictionary<int, DomainTable>.Enumerator enumerator = this.pendingRenders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.JoinImage();
				}
			}
		}

		/// <summary>
		/// Drops the tile's cached image without disposing it.
		/// </summary>
		internal void CleanReference(StoreDesigner tile)
		{
			this.imageCache.HideDevice(tile);
		}

		/// <summary>
		/// Disposes and removes every cached image.
		/// </summary>
		internal void JoinNode()
		{
			this.imageCache.FreeForm();
		}

		internal AspectType TestDrive(StoreDesigner tile, double zoom)
		{
			return this.TestDrive(tile, zoom, true, true);
		}

		/// <summary>
		/// With startRender, a missing image or one at another zoom triggers a render, but the
		/// possibly stale image is still returned now and the new one arrives later through
		/// UpdateView. No render starts when the document gives no render list.
		/// </summary>
		internal AspectType TestDrive(StoreDesigner tile, double zoom, bool startRender, bool ignoreZoom)
		{
			AspectType aspectType = this.imageCache.RegisterWindow(tile.HideResource, zoom, ignoreZoom);
			if (startRender && (aspectType == null || aspectType.captionInstance != (double)this.view.ReplaceConnection))
			{
				PdfRenderList pdfRenderList = this.view.Document.FreeForm(this.view, tile.JoinImage.captionHandle.Page);
				if (pdfRenderList != null)
				{
					this.HideEmulator(tile, pdfRenderList);
				}
			}
			return aspectType;
		}

		internal void HideEmulator(StoreDesigner tile, PdfRenderList renderList)
		{
			// The lookup ignores zoom, so a stale image is found and compared here instead of
			// being disposed by the lookup.
			double replaceConnection = (double)this.view.ReplaceConnection;
			AspectType image = this.imageCache.RegisterWindow(tile.HideResource, replaceConnection, true);
			if (image == null || image.captionInstance != replaceConnection)
			{
				// A pending task at another zoom is cancelled and replaced; one at the current
				// zoom is left to finish.
				if (this.pendingRenders.ContainsKey(tile.HideResource))
				{
					DomainTable item = this.pendingRenders[tile.HideResource];
					if (item.SortMethod.captionInstance != replaceConnection)
					{
						item.JoinImage();
						this.pendingRenders.Remove(tile.HideResource);
					}
				}
				if (!this.pendingRenders.ContainsKey(tile.HideResource))
				{
					object[] args = new object[] { this.rendererFactory };
					image = new AspectType(tile);
					// The buffer holds the tile's full width × height; for example, 258 × 258
					// gives 66564 ints, which AspectType may later trim to 256 × 256.
					image.HideEmulator = new int[(tile.parentTimer - tile.captionHandle) * (tile.activeLog - tile.nodeDisposed)];
					image.captionInstance = replaceConnection;
					image.FreeForm(args);
					// Render scale is zoom × dpi / 72 here, then divided by 100 inside
					// DomainTable.
					DomainTable domainTable = new DomainTable(image, replaceConnection * (double)this.view.Dpi / 72, this.view.SelectDevice, this.view.TestEditor);
					if (this.rendererFactory != null)
					{
						domainTable.CleanReference = this.rendererFactory.CreateRenderer();
					}
					this.pendingRenders[tile.HideResource] = domainTable;
					DomainTable domainTable1 = domainTable;
					// The handler is subscribed before the task is queued, so the completion the
					// worker posts cannot miss it.
					domainTable1.namesID = (SendOrPostCallback)Delegate.Combine(domainTable1.namesID, new SendOrPostCallback(this.ListAssistant));
					ThreadPool.QueueUserWorkItem(new WaitCallback(domainTable.HideResource), renderList);
				}
			}
		}

		/// <summary>
		/// Runs on the synchronization context as each task finishes.
		/// </summary>
		private void ListAssistant(object state)
		{
			DomainTable renderTask = (DomainTable)state;
			DomainTable domainTable = renderTask;
			domainTable.namesID = (SendOrPostCallback)Delegate.Remove(domainTable.namesID, new SendOrPostCallback(this.ListAssistant));
			DomainTable pendingTask;
			// Removes the entry only if this same task is still registered; a newer task for the
			// key may have replaced it at a different zoom.
			if (this.pendingRenders.TryGetValue(renderTask.SortMethod.rootVersion.HideResource, out pendingTask) && pendingTask == renderTask)
			{
				this.pendingRenders.Remove(renderTask.SortMethod.rootVersion.HideResource);
			}
			// An uncancelled task hands its image to the cache, which disposes any image already
			// stored for the key, and asks the view to redraw. A cancelled task disposes its image
			// instead.
			if (!renderTask.captionInstance)
			{
				this.imageCache.ExitQueue(renderTask.SortMethod);
				this.view.UpdateView(renderTask.SortMethod);
			}
			else
			{
				renderTask.SortMethod.TestDrive();
			}
			renderTask.SortMethod = null;
			// When the last task completes, the view is rebuilt and cached images rendered at
			// another zoom are disposed.
			if (this.pendingRenders.Count == 0)
			{
				this.view.RebuildSolution();
				this.imageCache.TestDrive((double)this.view.ReplaceConnection);
			}
		}
	}
}
