using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.View.Xamarin.Mac;

namespace MivaFen.View
{
	/// <summary>Represents PDF document in the memory.</summary>
	public class PdfVisualDocument
	{
		/// <summary>
		/// Cache of parsed render lists for each page.
		/// </summary>
		private ComponentResolver cache;
		/// <summary>
		/// Pages whose parse is queued, so a page is parsed at most once at a time.
		/// </summary>
		private Dictionary<PdfPage, DomainManager> pendingPages;
		/// <summary>
		/// Viewers waiting on each page's parse; the inner dictionary is used as a set.
		/// </summary>
		private Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>> waitingViewers;
		private PdfCoreViewCollection viewers;
		private PdfFixedDocument document;
		private PdfVisualPageCollection pages;
		/// <summary>Instantiates a new instance of the PdfVisualDocument class.</summary>
		public PdfVisualDocument()
		{
			viewers = new PdfCoreViewCollection(this);
			cache = new ComponentResolver();
			pendingPages = new Dictionary<PdfPage, DomainManager>();
			waitingViewers = new Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>>();
			pages = new PdfVisualPageCollection(this);
		}

		/// <summary>Gets the collection of PdfCoreView objects that rendered this document.</summary>
		public PdfCoreViewCollection Viewers
		{
			get
			{
				return viewers;
			}
		}

		/// <summary>Gets the fixed document that represents PDF document in the memory.</summary>
		public PdfFixedDocument Document
		{
			get
			{
				return document;
			}
		}

		/// <summary>Gets the collection of visual pages in the document.</summary>
		public PdfVisualPageCollection Pages
		{
			get
			{
				return pages;
			}
		}

		/// <summary>Gets or sets the number of pages that should be kept in memory cache.</summary>
		public int PageCacheSize
		{
			get
			{
				return cache.ExtractWindow;
			}
			set
			{
				// Negative sizes are clamped to zero.
				if (value < 0)
				{
					value = 0;
				}
				cache.ExtractWindow = value;
			}
		}

		/// <summary>Loads document from specified stream.</summary>
		/// <param name="stream">Stream from which the local document should be loaded.</param>
		public void Load(Stream stream)
		{
			Load(stream, null);
		}

		/// <summary>Loads document from specified stream.</summary>
		/// <param name="stream">Stream from which the local document should be loaded.</param>
		/// <param name="password">Document password.</param>
		public void Load(Stream stream, string password)
		{
			Load(new PdfFixedDocument(stream, password));
		}

		/// <summary>Loads document from the fixed document object.</summary>
		/// <param name="fixedDocument">Fixed document instance.</param>
		public void Load(PdfFixedDocument fixedDocument)
		{
			// Clearing before document is replaced makes the removals act on the previous
			// document's pages.
			pages.Clear();
			document = fixedDocument;
			// While the loading flag is set, added pages are not inserted into the fixed document
			// again or announced to viewers one by one.
			pages.JoinPlugin = true;
			int i = 0;
			while (i < document.Pages.Count)
			{
				pages.Add(new PdfVisualPage(document.Pages[i]));
				i++;
			}
			pages.JoinPlugin = false;
			int j = 0;
			// Viewers are refreshed once, after the whole page list is built.
			while (j < viewers.Count)
			{
				viewers[j].AddProcess();
				j++;
			}
		}

		/// <summary>Closes the document.</summary>
		public void Close()
		{
			// Viewers are told first, while pages and document are still set.
			for (int i = 0; i < viewers.Count; i++)
			{
				viewers[i].SearchResource();
			}
			pages.Clear();
			cache.PrintServer();
			waitingViewers.Clear();
			document = null;
		}

		/// <summary>
		/// Returns the cached render list, or null after registering the viewer as waiting and
		/// queuing a background parse if none is pending.
		/// </summary>
		internal PdfRenderList PrintServer(PdfCoreView viewer, PdfPage page)
		{
			Dictionary<PdfCoreView, PdfCoreView> dictionary = null;
			PdfRenderList pdfRenderList = cache.PrintDockingPane(page);
			if (pdfRenderList == null)
            {
				if (waitingViewers.ContainsKey(page))
				{
					dictionary = waitingViewers[page];
				}
				else
				{
					dictionary = new Dictionary<PdfCoreView, PdfCoreView>();
					waitingViewers[page] = dictionary;
				}
				dictionary[viewer] = viewer;
				if (!pendingPages.ContainsKey(page))
				{
					DomainManager domainManager = new DomainManager(page, viewer.UpdateDisk, viewer.GraphicRendererFactory);
					domainManager.parentManager += OnPageParsed;
					pendingPages[page] = domainManager;
					bool queued = ThreadPool.QueueUserWorkItem(domainManager.BuildActivity, domainManager);
				}
			}
			return pdfRenderList;
		}

		/// <summary>
		/// Drops the viewer's interest in a page; the pending parse is cancelled only when no
		/// viewer is left waiting.
		/// </summary>
		internal void ConnectActivity(PdfCoreView viewer, PdfPage page)
		{
			bool noViewersLeft = true;
			if (waitingViewers.ContainsKey(page))
			{
				Dictionary<PdfCoreView, PdfCoreView> dictionary = waitingViewers[page];
				if (dictionary.ContainsKey(viewer))
				{
					bool removedViewer = dictionary.Remove(viewer);
				}
				noViewersLeft = (dictionary.Count == 0);
			}
			// Also true when the page was never registered, so a pending parse is then
			// cancelled regardless.
			if (noViewersLeft)
			{
				if (pendingPages.ContainsKey(page))
				{
					pendingPages[page].DisconnectCommand();
					bool removedPage = pendingPages.Remove(page);
				}
			}
		}

		internal void ProcessLine(PdfPage page)
		{
			cache.ChangeNode(page);
		}

		/// <summary>
		/// Runs when a parse finishes, possibly on a thread-pool thread.
		/// </summary>
		private void OnPageParsed(object state)
		{
			DomainManager domainManager = state as DomainManager;
			domainManager.parentManager -= OnPageParsed;
			bool removedPending = pendingPages.Remove(domainManager.PrintServer);
			if (waitingViewers.ContainsKey(domainManager.PrintServer))
            {
				// Results are kept only if the parse was not cancelled, the document is still open
				// and it still contains the page.
				if (!domainManager.ConnectActivity && document != null)
				{
					if (document.Pages.IndexOf(domainManager.PrintServer) != -1)
					{
						cache.JoinPlugin(domainManager.PrintServer, domainManager.ProcessLine);
						foreach (KeyValuePair<PdfCoreView, PdfCoreView> item in waitingViewers[domainManager.PrintServer])
						{
							item.Value.SortWindow(domainManager.PrintServer, domainManager.ProcessLine);
						}
					}
				}
				// Waiters are dropped even when the result was discarded.
				bool removedWaiting = waitingViewers.Remove(domainManager.PrintServer);
			}
		}
	}
}
