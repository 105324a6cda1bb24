/*
 * Renders PDF pages into on-screen tiles using two background worker threads and two
 * capacity-bounded caches that evict by last access time. PaneStream maps a PdfPage to its
 * ConfigOptions, and GroupSet's thread turns queued page requests into render lists and extracted
 * text. ToolboxContext takes a set of page tiles and checks each one out of the EditorConverter
 * cache. It batches the tiles that need drawing into one DockingPaneLoader and queues it on
 * TileRenderWorker, whose thread renders a single tile and copies its pixels into each page.
 * Results go back as posted callbacks. Each worker sleeps on a monitor until a producer sets
 * workPending and pulses it. Stopping a worker sets a flag, pulses the monitor, and has the loop
 * signal a caller-supplied event when it exits.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Maps each PdfPage to its ConfigOptions and removes the entry with the oldest access time
	/// once the count exceeds capacity. It takes no locks.
	/// </summary>
	internal class PaneStream
	{
		private class CacheEntry
		{
			internal ConfigOptions options;

			/// <summary>
			/// DateTime.Now ticks of the last store or lookup; the entry with the smallest value is
			/// evicted first.
			/// </summary>
			internal long lastAccess;

			internal CacheEntry(ConfigOptions options)
			{
				this.options = options;
			}
		}

		/// <summary>
		/// Defaults to 32 and is exposed through SaveOptions. Lowering it does not trim the cache
		/// at once, and each later insert removes only one entry.
		/// </summary>
		private int capacity;

		private Dictionary<PdfPage, CacheEntry> entries;

		internal int SaveOptions
		{
			get
			{
				return this.capacity;
			}
			set
			{
				this.capacity = value;
			}
		}

		internal PaneStream()
		{
			this.capacity = 32;
			this.entries = new Dictionary<PdfPage, CacheEntry>();
		}

		/// <summary>
		/// Stores or replaces the options for a page and stamps it with the current time. Only
		/// inserting a new page can trigger eviction.
		/// </summary>
		internal void BuildProcess(PdfPage page, ConfigOptions options)
		{
			DateTime now;
			// An existing page is updated in place, so the count is unchanged and no eviction is
			// needed.
			if (this.entries.ContainsKey(page))
			{
				CacheEntry entry = this.entries[page];
				entry.options = options;
				now = DateTime.Now;
				entry.lastAccess = now.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry(options);
			now = DateTime.Now;
			newEntry.lastAccess = now.Ticks;
			this.entries[page] = newEntry;
			// The new entry is already in the dictionary, so with 32 slots the 33rd page gives a
			// count of 33 and removes exactly one entry, normally an older one since the new entry
			// has the latest ticks.
			if (this.entries.Count > this.capacity)
			{
				long oldestAccess = long.MaxValue;
				PdfPage oldestPage = null;
				using (Dictionary<PdfPage, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<PdfPage, CacheEntry> current = enumerator.Current;
						// The strict comparison keeps the first entry found among equal
						// timestamps, in enumeration order.
						if (current.Value.lastAccess < oldestAccess)
						{
							oldestAccess = current.Value.lastAccess;
							oldestPage = current.Key;
						}
					}
				}
				if (oldestPage != null)
				{
					this.entries.Remove(oldestPage);
				}
			}
		}

		/// <summary>
		/// Returns the cached options or null. A hit refreshes the timestamp, which delays that
		/// page's eviction.
		/// </summary>
		internal ConfigOptions ExitGroup(PdfPage page)
		{
			ConfigOptions result = null;
			if (this.entries.ContainsKey(page))
			{
				CacheEntry entry = this.entries[page];
				DateTime now = DateTime.Now;
				entry.lastAccess = now.Ticks;
				result = entry.options;
			}
			return result;
		}

		/// <summary>
		/// Removes only the dictionary entry and leaves the options object's contents untouched,
		/// unlike HideTreeNode below.
		/// </summary>
		internal void SaveNetwork(PdfPage page)
		{
			if (this.entries.ContainsKey(page))
			{
				this.entries.Remove(page);
			}
		}

		/// <summary>
		/// Empties each cached options' SaveNetwork list and nulls its HideTreeNode before dropping
		/// every entry. Any holder that still references those options sees them emptied.
		/// </summary>
		internal void HideTreeNode()
		{
			using (Dictionary<PdfPage, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<PdfPage, CacheEntry> current = enumerator.Current;
					current.Value.options.SaveNetwork.Clear();
					current.Value.options.HideTreeNode = null;
				}
			}
			this.entries.Clear();
		}
	}
	/// <summary>
	/// Runs one background thread that converts queued DeviceTable requests into page and
	/// annotation render lists plus extracted text.
	/// </summary>
	internal class GroupSet
	{
		/// <summary>
		/// Posted through the request's HideTreeNode context once a visible request has been
		/// converted.
		/// </summary>
		internal SendOrPostCallback logCollection;

		/// <summary>
		/// Posted through the request's HideTreeNode context when the request's page matches no
		/// visible-page hash.
		/// </summary>
		internal SendOrPostCallback lineDisposed;

		private object syncRoot;

		/// <summary>
		/// Set under syncRoot by producers and cleared by the worker after it wakes, so a pulse
		/// that arrives while the worker is busy is not lost.
		/// </summary>
		private bool workPending;

		private Thread workerThread;

		private ConcurrentQueue<DeviceTable> queue;

		/// <summary>
		/// Non-null only while a request is being converted, so ReplaceStub can interrupt that
		/// conversion.
		/// </summary>
		private PdfPageRenderer pageRenderer;

		/// <summary>
		/// Replaced as a whole on each ConnectComponent call and read at dequeue time, so older
		/// queued requests are checked against the newest visibility list.
		/// </summary>
		private List<int[]> visiblePages;

		/// <summary>
		/// Volatile because the worker reads it outside the lock.
		/// </summary>
		private volatile bool stopRequested;

		private ManualResetEventSlim stoppedEvent;

		/// <summary>
		/// The thread starts at once and blocks in NavigateToolbox until the first pulse.
		/// </summary>
		internal GroupSet()
		{
			this.queue = new ConcurrentQueue<DeviceTable>();
			this.workerThread = new Thread(new ThreadStart(this.NavigateToolbox))
			{
				IsBackground = true,
				Name = DirectoryTable.SplitSolution(1)
			};
			this.stopRequested = false;
			this.pageRenderer = null;
			this.syncRoot = new object();
			this.workerThread.Start();
		}

		/// <summary>
		/// Enqueues before setting workPending, so the request is already in the queue when the
		/// woken worker calls TryDequeue.
		/// </summary>
		internal void ConnectComponent(DeviceTable request, List<int[]> visiblePages)
		{
			this.visiblePages = visiblePages;
			this.queue.Enqueue(request);
			lock (this.syncRoot)
			{
				this.workPending = true;
				Monitor.Pulse(this.syncRoot);
			}
		}

		/// <summary>
		/// Stores the event first because the worker sets it on exit. It then aborts any conversion
		/// in progress and wakes the worker. The worker finishes the request it holds and then
		/// stops, leaving queued requests unprocessed.
		/// </summary>
		internal void ReplaceStub(ManualResetEventSlim stoppedEvent)
		{
			this.stoppedEvent = stoppedEvent;
			if (this.pageRenderer != null)
			{
				this.pageRenderer.StopPageToRenderListConversion();
			}
			this.stopRequested = true;
			lock (this.syncRoot)
			{
				this.workPending = true;
				Monitor.Pulse(this.syncRoot);
			}
		}

		/// <summary>
		/// Worker loop. The settings, the 1048576-byte work buffer, the graphic paths and the
		/// extraction context are created once and reused for every request on this thread.
		/// </summary>
		internal void NavigateToolbox()
		{
			bool dequeued = true;
			PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
			pdfRendererSettings.InternalContext.RenderListWorkbuffer = new byte[1048576];
			pdfRendererSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
			pdfRendererSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
			pdfRendererSettings.ErrorHandling = PdfRenderingErrorHandling.ContinueOnDecodeError | PdfRenderingErrorHandling.ContinueOnDrawError;
			PdfContentExtractionContext pdfContentExtractionContext = new PdfContentExtractionContext();
			PdfFixedDocument pdfFixedDocument = null;
			// Drains the queue without blocking and waits on the monitor only after TryDequeue
			// finds it empty.
			while (true)
			{
				DeviceTable request;
				dequeued = this.queue.TryDequeue(out request);
				if (dequeued)
				{
					List<int[]> list = this.visiblePages;
					// For an invisible page, HideGroup.EnableNetwork is called and the request is
					// skipped; IsPageVisible has already posted lineDisposed.
					if (!this.IsPageVisible(request, list))
					{
						request.HideGroup.EnableNetwork();
						continue;
					}
					this.pageRenderer = new PdfPageRenderer(request.DisconnectSolution);
					// The global cache is cleared only when the document changes, so consecutive
					// requests from one document share cached resources.
					if (pdfFixedDocument != request.DisconnectSolution.Document)
					{
						pdfFixedDocument = request.DisconnectSolution.Document;
						pdfRendererSettings.GlobalCache.Clear();
					}
					// A null EnableNetwork means the whole page: content, both appearances of
					// every annotation, and text. Otherwise only that one annotation's render
					// lists are rebuilt.
					if (request.EnableNetwork == null)
					{
						try
						{
							pdfRendererSettings.InternalContext.Data = request.HideGroup.ExitGroup;
							this.pageRenderer.ConvertPageToRenderList(pdfRendererSettings);
						}
						catch (Exception exception)
						{
							request.ResolveMenu = exception;
						}
						// SaveNetwork holds two slots per annotation: slot 2*i for appearance 0,
						// and slot 2*i+1 for appearance 1, which is used only when non-null.
						// Annotation 3, for example, uses slots 6 and 7.
						int i = 0;
						while (i < request.DisconnectSolution.Annotations.Count)
						{
							pdfRendererSettings.InternalContext.Data = request.HideGroup.SaveNetwork[2 * i];
							this.pageRenderer.ConvertAnnotationToRenderList(request.DisconnectSolution.Annotations[i], pdfRendererSettings, 0);
							if (request.HideGroup.SaveNetwork[2 * i + 1] != null)
							{
								pdfRendererSettings.InternalContext.Data = request.HideGroup.SaveNetwork[2 * i + 1];
								this.pageRenderer.ConvertAnnotationToRenderList(request.DisconnectSolution.Annotations[i], pdfRendererSettings, 1);
							}
							i++;
						}
						PdfContentExtractor pdfContentExtractor = new PdfContentExtractor(request.DisconnectSolution);
						request.HideGroup.HideTreeNode = pdfContentExtractor.ExtractTextFragments(pdfContentExtractionContext);
						// Clears the extraction context so the next request starts from an empty
						// state.
						pdfContentExtractionContext.Clear();
					}
					else
					{
						// Finds the annotation's position to address its slots with the same
						// 2*index layout as the full-page path.
						int index = request.DisconnectSolution.Annotations.IndexOf(request.EnableNetwork);
						pdfRendererSettings.InternalContext.Data = request.HideGroup.SaveNetwork[2 * index];
						this.pageRenderer.ConvertAnnotationToRenderList(request.DisconnectSolution.Annotations[index], pdfRendererSettings, 0);
						if (request.HideGroup.SaveNetwork[2 * index + 1] != null)
						{
							pdfRendererSettings.InternalContext.Data = request.HideGroup.SaveNetwork[2 * index + 1];
							this.pageRenderer.ConvertAnnotationToRenderList(request.DisconnectSolution.Annotations[index], pdfRendererSettings, 1);
						}
					}
					// After posting, the renderer reference is dropped so a later stop call cannot
					// touch a finished renderer, and Data is nulled so the settings no longer
					// reference this request's target.
					request.HideTreeNode.Post(this.logCollection, request);
					this.pageRenderer = null;
					pdfRendererSettings.InternalContext.Data = null;
				}
				if (this.stopRequested)
				{
					break;
				}
				// Blocks only when the queue was empty. The stop flag is checked again after
				// waking because ReplaceStub wakes the loop too.
				if (!dequeued)
				{
					lock (this.syncRoot)
					{
						while (!this.workPending)
						{
							Monitor.Wait(this.syncRoot);
						}
						this.workPending = false;
					}
					if (this.stopRequested)
					{
						break;
					}
				}
			}
			// stoppedEvent is assigned only by ReplaceStub, which must run before the loop reaches
			// this point.
			this.stoppedEvent.Set();
		}

		/// <summary>
		/// Compares the page's GetHashCode against every int in every array, without stopping at
		/// the first match. On no match it posts lineDisposed as a side effect.
		/// </summary>
		private bool IsPageVisible(DeviceTable request, List<int[]> visiblePages)
		{
			bool visible = false;
			int i = 0;
			while (i < visiblePages.Count)
			{
				int[] array = visiblePages[i];
				int j = 0;
				while (j < array.Length)
				{
					int hash = array[j];
					if (hash == request.DisconnectSolution.GetHashCode())
					{
						visible = true;
					}
					j++;
				}
				i++;
			}
			if (!visible)
			{
				request.HideTreeNode.Post(this.lineDisposed, request);
			}
			return visible;
		}
	}
	/// <summary>
	/// Connects a PdfDocumentView to a page-tile cache and a tile-rendering thread, turning
	/// requests for page tiles into batched tile renders.
	/// </summary>
	internal class ToolboxContext : IDisposable
	{
		/// <summary>
		/// Incremented for each loader enqueued and stored in the loader's CheckContext.
		/// </summary>
		private uint requestCounter;

		private PdfDocumentView view;

		private TileRenderWorker tileWorker;

		/// <summary>
		/// Pixel buffer shared by successive tile requests and grown by FindDirectory.
		/// </summary>
		private int[] tileBuffer;

		private EditorConverter pageCache;

		internal PdfDocumentView SaveNetwork
		{
			get
			{
				return this.view;
			}
		}

		internal EditorConverter HideTreeNode
		{
			get
			{
				return this.pageCache;
			}
		}

		internal IGraphicRendererFactory DisconnectSolution
		{
			get
			{
				return this.tileWorker.RendererFactory;
			}
			set
			{
				this.tileWorker.RendererFactory = value;
			}
		}

		internal bool EnableNetwork
		{
			get
			{
				return this.tileWorker.IsBusy;
			}
		}

		/// <summary>
		/// Subscribes to the worker's callbacks, which arrive through the synchronization context
		/// carried by each loader.
		/// </summary>
		internal ToolboxContext(PdfDocumentView view)
		{
			this.view = view;
			this.pageCache = new EditorConverter();
			this.tileWorker = new TileRenderWorker(this);
			this.tileWorker.tileRendered += new SendOrPostCallback(this.OnTileRendered);
			this.tileWorker.tileDiscarded += new SendOrPostCallback(this.OnTileDiscarded);
			this.tileWorker.queueEmptied += new SendOrPostCallback(this.OnQueueEmptied);
			this.requestCounter = 0u;
		}

		/// <summary>
		/// For each page, EditorConverter returns a reusable PageOptions. Valid ones are kept under
		/// their original key. Stale ones are added to the render batch unless context.BuildProcess
		/// accepts them, and are keyed by ResolveResource. The batch is rendered as one tile
		/// covering the union of the batched pages' bounds.
		/// </summary>
		internal Dictionary<long, PageOptions> HideGroup(Dictionary<long, PageOptions> pages, ControlContext context, int appearanceIndex, double horizontal, double vertical)
		{
			Dictionary<long, PageOptions> dictionary = new Dictionary<long, PageOptions>();
			List<PageOptions> list = new List<PageOptions>();
			using (Dictionary<long, PageOptions>.Enumerator enumerator = pages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, PageOptions> current = enumerator.Current;
					PageOptions pageOptions = this.pageCache.EnableNetwork(current.Value);
					if (!pageOptions.DisposeQueue)
					{
						dictionary.Add(current.Key, pageOptions);
					}
					else
					{
						if (!context.BuildProcess(current.Value))
						{
							list.Add(pageOptions);
							pageOptions.ProcessBuilder();
							context.SaveOptions(pageOptions);
						}
						dictionary.Add(pageOptions.ResolveResource, pageOptions);
					}
				}
			}
			// Only the first batched page's ChangeImage decides the render source, and every
			// batched page shares the one tile request.
			if (list.Count > 0)
			{
				VectorSet vectorSet = list[0].ChangeImage as VectorSet;
				if (vectorSet != null)
				{
					// VectorSet pages render from the page content list; MenuInvoker pages render
					// from one annotation appearance.
					vectorSet.AttachDatabase();
				}
				int[] bounds = this.GetBounds(list);
				ConfigOptions configOptions = null;
				PdfRenderList pdfRenderList = null;
				if (vectorSet != null)
				{
					configOptions = this.view.Document.CheckContext(this.view, vectorSet.UncheckTeltanex.Page);
					pdfRenderList = configOptions.ExitGroup;
				}
				else
				{
					MenuInvoker menuInvoker = list[0].ChangeImage as MenuInvoker;
					PdfPage page = menuInvoker.BatchBuildFunction.VisualPage.Page;
					PdfAnnotation annotation = menuInvoker.BatchBuildFunction.Annotation;
					int index = page.Annotations.IndexOf(annotation);
					// ClearAspect forces the annotation's render list to be rebuilt through
					// RemoveComponent. Clearing the flag makes later calls use the CheckContext
					// path.
					if (menuInvoker.BatchBuildFunction.ClearAspect)
					{
						configOptions = this.view.Document.RemoveComponent(this.view, annotation);
						menuInvoker.BatchBuildFunction.ClearAspect = false;
					}
					else
					{
						configOptions = this.view.Document.CheckContext(this.view, page);
					}
					// appearanceIndex picks the slot within the annotation's pair; annotation 2
					// with appearance 1 uses slot 5.
					pdfRenderList = configOptions.SaveNetwork[2 * index + appearanceIndex];
				}
				this.tileBuffer = this.FindDirectory(bounds);
				DockingPaneLoader dockingPaneLoader = new DockingPaneLoader(this.view.ClosePage, list, bounds, horizontal, vertical, configOptions, pdfRenderList, this.tileBuffer)
				{
					TestDeployment = appearanceIndex,
					CheckContext = this.requestCounter++
				};
				// The MemoryInvoker snapshot lets the worker drop this request if the view has
				// changed before it is dequeued.
				this.tileWorker.Enqueue(dockingPaneLoader, new PdfDocumentView.MemoryInvoker(this.view.TestConfig, this.view.Zoom, this.view.PublishGroup, this.view.InsertView));
			}
			return dictionary;
		}

		/// <summary>
		/// Notifies the target that the tile was discarded, then returns the pages to the cache so
		/// they can be reused.
		/// </summary>
		private void OnTileDiscarded(object state)
		{
			DockingPaneLoader dockingPaneLoader = (DockingPaneLoader)state;
			dockingPaneLoader.NavigateToolbox[0].ChangeImage.CloneDialog(dockingPaneLoader.NavigateToolbox, dockingPaneLoader.TestDeployment);
			this.pageCache.HideTreeNode(dockingPaneLoader.NavigateToolbox);
		}

		/// <summary>
		/// Clears DisposeQueue and ReduceProcess to mark the pages valid and no longer checked out,
		/// then hands them to the target. They are not returned to the cache here.
		/// </summary>
		private void OnTileRendered(object state)
		{
			DockingPaneLoader dockingPaneLoader = (DockingPaneLoader)state;
			using (List<PageOptions>.Enumerator enumerator = dockingPaneLoader.NavigateToolbox.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PageOptions current = enumerator.Current;
					current.DisposeQueue = false;
					current.ReduceProcess = false;
				}
			}
			dockingPaneLoader.NavigateToolbox[0].ChangeImage.CopyDatabase(dockingPaneLoader.NavigateToolbox, true, dockingPaneLoader.TestDeployment, this.view.SplitEditor);
		}

		private void OnQueueEmptied(object state)
		{
			this.view.QuoteComponent();
		}

		/// <summary>
		/// Marks every cached page whose CopySymbol equals value as stale.
		/// </summary>
		internal void NavigateToolbox(int value)
		{
			this.pageCache.HideGroup(value);
		}

		/// <summary>
		/// Disposes every cached page and empties the cache.
		/// </summary>
		internal void CheckContext()
		{
			this.pageCache.ResolveMenu();
		}

		/// <summary>
		/// Returns the union rectangle as [left, top, right, bottom], with right and bottom
		/// exclusive. Pages at (0,0) and (256,0), each 256 by 256, give [0,0,512,256]. It is only
		/// called with a non-empty list.
		/// </summary>
		private int[] GetBounds(List<PageOptions> pages)
		{
			int left = int.MaxValue;
			int top = int.MaxValue;
			int right = int.MinValue;
			int bottom = int.MinValue;
			using (List<PageOptions>.Enumerator enumerator = pages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PageOptions current = enumerator.Current;
					if (current.SplitPartition < left)
					{
						left = current.SplitPartition;
					}
					if (current.UpdateVector < top)
					{
						top = current.UpdateVector;
					}
					if (current.SplitPartition + current.ViewDeployment > right)
					{
						right = current.SplitPartition + current.ViewDeployment;
					}
					if (current.UpdateVector + current.BatchBuildAspect > bottom)
					{
						bottom = current.UpdateVector + current.BatchBuildAspect;
					}
				}
			}
			return new int[]
			{
				left,
				top,
				right,
				bottom
			};
		}

		/// <summary>
		/// Keeps the current buffer if it holds width*height ints. Otherwise it allocates with 256
		/// extra in each dimension: a 512 by 256 tile needs 131072 ints and gets 768*512 = 393216,
		/// so slightly larger later tiles reuse it.
		/// </summary>
		internal int[] FindDirectory(int[] bounds)
		{
			int width = bounds[2] - bounds[0];
			int height = bounds[3] - bounds[1];
			if (this.tileBuffer == null || this.tileBuffer.Length < width * height)
			{
				this.tileBuffer = new int[(width + 256) * (height + 256)];
			}
			return this.tileBuffer;
		}

		/// <summary>
		/// Blocks until the worker thread has left its loop, then detaches the handlers and
		/// disposes the cache, which disposes every cached page.
		/// </summary>
		public void Dispose()
		{
			ManualResetEventSlim manualResetEventSlim = new ManualResetEventSlim(false);
			this.tileWorker.Stop(manualResetEventSlim);
			manualResetEventSlim.Wait();
			manualResetEventSlim.Dispose();
			this.tileWorker.tileRendered -= new SendOrPostCallback(this.OnTileRendered);
			this.tileWorker.tileDiscarded -= new SendOrPostCallback(this.OnTileDiscarded);
			this.tileWorker = null;
			this.pageCache.Dispose();
		}
	}
	/// <summary>
	/// Owns PageOptions keyed by ResolveResource and disposes them when they are evicted or
	/// cleared. EnableNetwork takes a page out of the cache for use, and DisconnectSolution puts it
	/// back.
	/// </summary>
	internal class EditorConverter : IDisposable
	{
		private class CacheEntry
		{
			internal PageOptions page;

			internal long lastAccess;

			internal CacheEntry(PageOptions page)
			{
				this.page = page;
			}

			public override string ToString()
			{
				return this.page.ToString();
			}
		}

		private bool disposed;

		private int capacity;

		private Dictionary<long, CacheEntry> entries;

		internal int ExitGroup
		{
			get
			{
				return this.capacity;
			}
			set
			{
				this.capacity = value;
			}
		}

		internal int SaveNetwork
		{
			get
			{
				return this.entries.Count;
			}
		}

		internal EditorConverter()
		{
			this.capacity = 32;
			this.entries = new Dictionary<long, CacheEntry>();
			this.disposed = false;
		}

		internal void HideTreeNode(List<PageOptions> pages)
		{
			using (List<PageOptions>.Enumerator enumerator = pages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PageOptions current = enumerator.Current;
					this.DisconnectSolution(current);
				}
			}
		}

		/// <summary>
		/// Pages flagged ReduceProcess, which means checked out for rendering, or TestLine are not
		/// cached. A stored page overwrites any entry with the same key. Oldest entries are then
		/// disposed and removed until the count is within capacity.
		/// </summary>
		internal void DisconnectSolution(PageOptions page)
		{
			if (page.ReduceProcess || page.TestLine)
			{
				return;
			}
			CacheEntry entry = new CacheEntry(page);
			entry.lastAccess = DateTime.Now.Ticks;
			this.entries[page.ResolveResource] = entry;
			if (this.entries.Count <= this.capacity)
			{
				return;
			}
			while (this.entries.Count > this.capacity)
			{
				long oldestAccess = long.MaxValue;
				long oldestKey = 0L;
				using (Dictionary<long, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<long, CacheEntry> current = enumerator.Current;
						if (current.Value.lastAccess < oldestAccess)
						{
							oldestAccess = current.Value.lastAccess;
							oldestKey = current.Key;
						}
					}
				}
				// A key of zero or below ends the eviction loop, so such an entry is not evicted
				// here and the count can stay above capacity.
				if (oldestKey <= 0L)
				{
					break;
				}
				page = this.entries[oldestKey].page;
				page.Dispose();
				this.entries.Remove(oldestKey);
			}
		}

		/// <summary>
		/// Checks out a page. A cached entry with the same key and LoadDomain is removed and
		/// returned with its flags unchanged. On a miss it uses the given page if there is room;
		/// otherwise it recycles a cached entry with equal ViewDeployment and BatchBuildAspect. A
		/// miss result is flagged for rendering.
		/// </summary>
		internal PageOptions EnableNetwork(PageOptions page)
		{
			PageOptions pageOptions = null;
			bool found = false;
			if (this.entries.ContainsKey(page.ResolveResource))
			{
				this.entries[page.ResolveResource].lastAccess = DateTime.Now.Ticks;
				pageOptions = this.entries[page.ResolveResource].page;
				// A key hit with a different LoadDomain counts as a miss. That entry stays cached
				// and may be chosen for recycling below.
				found = (pageOptions.LoadDomain == page.LoadDomain);
			}
			if (found)
			{
				this.entries.Remove(page.ResolveResource);
			}
			else
			{
				pageOptions = null;
				// With room in the cache nothing needs recycling, so the caller's object is used
				// directly.
				if (this.entries.Count < this.capacity)
				{
					pageOptions = page;
				}
				else
				{
					using (Dictionary<long, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<long, CacheEntry> current = enumerator.Current;
							if (current.Value.page.ViewDeployment == page.ViewDeployment && current.Value.page.BatchBuildAspect == page.BatchBuildAspect)
							{
								pageOptions = current.Value.page;
								break;
							}
						}
					}
					if (pageOptions == null)
					{
						pageOptions = page;
					}
					else
					{
						this.entries.Remove(pageOptions.ResolveResource);
						// The recycled object takes the requested page's state through ReduceDisk
						// and is removed from the cache before it is handed out.
						pageOptions.ReduceDisk(page);
						pageOptions.CloseQueue(!page.ChangeImage.LoadOutline);
					}
				}
				// These flags make ToolboxContext render the page, and they keep
				// DisconnectSolution from caching it until OnTileRendered clears them.
				pageOptions.DisposeQueue = true;
				pageOptions.ReduceProcess = true;
			}
			return pageOptions;
		}

		/// <summary>
		/// Setting DisposeQueue makes the next EnableNetwork hit come back stale, so ToolboxContext
		/// renders it again.
		/// </summary>
		internal void HideGroup(int value)
		{
			using (Dictionary<long, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, CacheEntry> current = enumerator.Current;
					if (current.Value.page.CopySymbol == value)
					{
						current.Value.page.DisposeQueue = true;
					}
				}
			}
		}

		internal void ResolveMenu()
		{
			using (Dictionary<long, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, CacheEntry> current = enumerator.Current;
					current.Value.page.Dispose();
				}
			}
			this.entries.Clear();
		}

		/// <summary>
		/// The disposed flag makes repeated calls do nothing after the first.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				this.ResolveMenu();
				this.disposed = true;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Renders one DockingPaneLoader at a time on a background thread and posts the rendered,
	/// discarded or queue-empty callbacks to the loader's context.
	/// </summary>
	internal class TileRenderWorker
	{
		internal SendOrPostCallback tileRendered;

		internal SendOrPostCallback queueEmptied;

		internal SendOrPostCallback tileDiscarded;

		private ToolboxContext owner;

		private Thread workerThread;

		private ConcurrentQueue<DockingPaneLoader> queue;

		private PdfRendererSettings settings;

		private volatile bool stopRequested;

		private DockingPaneLoader currentRequest;

		/// <summary>
		/// Set true on every Enqueue and set false only under the lock when the worker finds the
		/// queue empty.
		/// </summary>
		private bool isBusy;

		private IGraphicRendererFactory rendererFactory;

		private PdfTileRenderer tileRenderer;

		private object syncRoot = new object();

		private ManualResetEventSlim stoppedEvent;

		private int lastRequestKey;

		private int lastRequestVersion;

		/// <summary>
		/// Overwritten by each Enqueue, so the worker always checks against the newest view state.
		/// </summary>
		private PdfDocumentView.MemoryInvoker viewState;

		private bool workPending;

		/// <summary>
		/// Once the worker has created tileRenderer, a new value takes effect immediately; before
		/// that, RenderLoop reads the factory when it starts.
		/// </summary>
		internal IGraphicRendererFactory RendererFactory
		{
			get
			{
				return this.rendererFactory;
			}
			set
			{
				this.rendererFactory = value;
				if (this.tileRenderer != null)
				{
					if (this.rendererFactory != null)
					{
						this.tileRenderer.GraphicRenderer = this.rendererFactory.CreateRenderer();
						return;
					}
					this.tileRenderer.GraphicRenderer = null;
				}
			}
		}

		internal bool IsBusy
		{
			get
			{
				return this.isBusy;
			}
		}

		internal TileRenderWorker(ToolboxContext owner)
		{
			this.owner = owner;
			this.queue = new ConcurrentQueue<DockingPaneLoader>();
			this.settings = new PdfRendererSettings();
			this.workerThread = new Thread(new ThreadStart(this.RenderLoop))
			{
				IsBackground = true,
				Name = DirectoryTable.SplitSolution(40)
			};
			this.workPending = false;
			this.syncRoot = new object();
			this.workerThread.Start();
		}

		/// <summary>
		/// Records the view state and enqueues before pulsing, so the woken worker finds both.
		/// </summary>
		internal void Enqueue(DockingPaneLoader request, PdfDocumentView.MemoryInvoker viewState)
		{
			this.viewState = viewState;
			this.lastRequestKey = request.NavigateToolbox[0].OrderDirectory;
			this.lastRequestVersion = request.NavigateToolbox[0].TogglePlugin;
			this.queue.Enqueue(request);
			lock (this.syncRoot)
			{
				this.isBusy = true;
				this.workPending = true;
				Monitor.Pulse(this.syncRoot);
			}
		}

		/// <summary>
		/// The worker finishes any request it holds, then sets stoppedEvent and clears its owner.
		/// </summary>
		internal void Stop(ManualResetEventSlim stoppedEvent)
		{
			this.stoppedEvent = stoppedEvent;
			this.stopRequested = true;
			lock (this.syncRoot)
			{
				this.workPending = true;
				Monitor.Pulse(this.syncRoot);
			}
		}

		/// <summary>
		/// Creates the tile renderer on the worker thread, then runs the same drain-then-wait loop
		/// as GroupSet.
		/// </summary>
		internal void RenderLoop()
		{
			this.tileRenderer = new PdfTileRenderer(0, 1);
			IGraphicRendererFactory factory = this.rendererFactory;
			if (factory != null)
			{
				this.tileRenderer.GraphicRenderer = factory.CreateRenderer();
			}
			this.tileRenderer.TileRenderingProgress += new TileRenderingProgress(this.OnTileRenderingProgress);
			this.tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
			bool dequeued = false;
			SynchronizationContext synchronizationContext = null;
			while (true)
			{
				dequeued = this.queue.TryDequeue(out this.currentRequest);
				if (dequeued)
				{
					// The context is kept so that queueEmptied goes to the context of the last
					// dequeued request.
					synchronizationContext = this.currentRequest.ReplaceStub;
					PdfDocumentView.MemoryInvoker memoryInvoker = this.viewState;
					// A stale or unneeded request is skipped; PrepareRequest has already posted
					// tileDiscarded for it.
					if (!this.PrepareRequest(this.currentRequest, memoryInvoker))
					{
						continue;
					}
					DeploymentAttribute target = this.currentRequest.NavigateToolbox[0].ChangeImage;
					// LoadOutline picks between the two background values.
					this.settings.BackgroundColor = (target.LoadOutline ? -1 : 16777215);
					try
					{
						// The tile size comes from RemoveComponent as [left, top, right, bottom],
						// so width is right minus left. Exceptions are swallowed so a callback is
						// still posted and the loop continues.
						this.tileRenderer.RenderTile(-1, this.currentRequest.SavePage, new BoundingBox(target.RebuildGroup, target.ExitStore, target.RebuildGroup + target.ClearQueue, target.ExitStore + target.BatchBuildStream), target.DisposeQueue, target.FormatImage, this.currentRequest.RemoveComponent[0], this.currentRequest.RemoveComponent[1], this.currentRequest.RemoveComponent[2] - this.currentRequest.RemoveComponent[0], this.currentRequest.RemoveComponent[3] - this.currentRequest.RemoveComponent[1], this.currentRequest.DetachCondition, this.currentRequest.UnregisterEditor, this.currentRequest.ConnectActivator, this.settings);
					}
					catch
					{
					}
					// When the request's FindDirectory.DisconnectSolution is set, the request ends
					// in tileDiscarded instead of a pixel copy.
					if (!this.currentRequest.FindDirectory.DisconnectSolution)
					{
						this.CopyTileToPages(this.currentRequest.SavePage, this.currentRequest.NavigateToolbox, this.currentRequest.RemoveComponent, true);
						synchronizationContext.Post(this.tileRendered, this.currentRequest);
					}
					else
					{
						synchronizationContext.Post(this.tileDiscarded, this.currentRequest);
					}
					this.tileRenderer.Reset();
				}
				if (this.stopRequested)
				{
					break;
				}
				if (!dequeued)
				{
					// queueEmptied is posted once per drain, and only when at least one request
					// was dequeued since the last wait.
					if (synchronizationContext != null)
					{
						synchronizationContext.Post(this.queueEmptied, null);
					}
					lock (this.syncRoot)
					{
						synchronizationContext = null;
						this.isBusy = false;
						while (!this.workPending)
						{
							Monitor.Wait(this.syncRoot);
						}
						this.workPending = false;
					}
					if (this.stopRequested)
					{
						break;
					}
				}
			}
			this.tileRenderer.TileRenderingProgress -= new TileRenderingProgress(this.OnTileRenderingProgress);
			this.stoppedEvent.Set();
			this.owner = null;
		}

		private void OnTileRenderingProgress()
		{
		}

		/// <summary>
		/// Returns false unless the first page's OrderDirectory and TogglePlugin match the
		/// snapshot's ExitGroup and SaveNetwork. It returns true only if some page's target
		/// CloseQueue accepts the view width and height. When true, it applies DeleteCommand with
		/// the snapshot scale to pages without FindOptions. When false for that last reason, it
		/// posts tileDiscarded.
		/// </summary>
		private bool PrepareRequest(DockingPaneLoader request, PdfDocumentView.MemoryInvoker viewState)
		{
			if (this.currentRequest.NavigateToolbox[0].OrderDirectory != viewState.ExitGroup)
			{
				return false;
			}
			if (this.currentRequest.NavigateToolbox[0].TogglePlugin != viewState.SaveNetwork)
			{
				return false;
			}
			bool needsRendering = false;
			int i = 0;
			while (i < this.currentRequest.NavigateToolbox.Count)
			{
				if (this.currentRequest.NavigateToolbox[i].ChangeImage.CloseQueue(this.currentRequest.NavigateToolbox[i], viewState.DisconnectSolution.Width, viewState.DisconnectSolution.Height))
				{
					needsRendering = true;
					break;
				}
				i++;
			}
			if (needsRendering)
			{
				double scale = viewState.HideTreeNode;
				for (int j = 0; j < this.currentRequest.NavigateToolbox.Count; j++)
				{
					if (!this.currentRequest.NavigateToolbox[j].FindOptions)
					{
						this.currentRequest.NavigateToolbox[j].DeleteCommand(!this.currentRequest.NavigateToolbox[j].ChangeImage.LoadOutline, scale, this.currentRequest.NavigateToolbox[j].ChangeImage.ToggleMenuItem.ToggleTreeNode);
					}
				}
			}
			else
			{
				request.ReplaceStub.Post(this.tileDiscarded, this.currentRequest);
			}
			return needsRendering;
		}

		/// <summary>
		/// Copies each page's region out of the tile at offset (x-left, y-top), using the tile
		/// width as row stride. With bounds [0,0,512,256], a page at x=256 starts 256 ints into
		/// each 512-int row.
		/// </summary>
		private void CopyTileToPages(int[] tile, List<PageOptions> pages, int[] bounds, bool rendered)
		{
			int left = bounds[0];
			int top = bounds[1];
			int width = bounds[2] - bounds[0];
			using (List<PageOptions>.Enumerator enumerator = pages.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PageOptions current = enumerator.Current;
					int x = current.SplitPartition;
					int y = current.UpdateVector;
					if (current.FindOptions)
					{
						current.GenerateView(tile, x - left, y - top, width);
					}
					// Every page in the batch gets DisposeQueue set from rendered, including pages
					// skipped by the copy.
					current.DisposeQueue = !rendered;
				}
			}
		}
	}
}
