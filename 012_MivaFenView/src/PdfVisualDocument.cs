/*
 * Owns a loaded fixed document, its wrapped visual pages and the viewers showing it, and produces
 * page render lists for those viewers. A render list comes from a shared cache. On a miss, the
 * viewer that asked is recorded as interested and one background processor per page is queued.
 * When processing completes, the list is cached and handed to every interested viewer, and the
 * page's interest set is cleared. Viewers that no longer need a page withdraw through
 * StopPageProcessing, which cancels the processor once no viewer waits for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;

namespace MivaFen.View
{
	public class PdfVisualDocument
	{	
		private PageRenderListCache renderListCache;
		private Dictionary<PdfPage, PageContentProcessor> processingPages;
		private Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>> interestedViewers;

		private PdfCoreViewCollection viewers;
		private PdfFixedDocument document;
		private PdfVisualPageCollection pages;

		public PdfVisualDocument()
		{
			this.viewers = new PdfCoreViewCollection(this);
			this.renderListCache = new PageRenderListCache();

			this.processingPages = new Dictionary<PdfPage, PageContentProcessor>();
			this.interestedViewers = new Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>>();

			this.pages = new PdfVisualPageCollection(this);
		}

		public PdfCoreViewCollection Viewers
		{
			get
			{
				return this.viewers;
			}
		}

		public PdfFixedDocument Document
		{
			get
			{
				return this.document;
			}
		}

		public PdfVisualPageCollection Pages
		{
			get
			{
				return this.pages;
			}
		}

		public int PageCacheSize
		{
			get
			{
				return this.renderListCache.Size;
			}
			set
			{
				// Negative sizes are treated as zero.
				if (value < 0)
				{
					value = 0;
				}

				this.renderListCache.Size = value; 
			}
		}

		public void Load(Stream stream)
		{
			this.Load(stream, null);
		}

		public void Load(Stream stream, string password)
		{		
			this.Load(new PdfFixedDocument(stream, password));
		}

		public void Load(PdfFixedDocument fixedDocument)
		{
			this.pages.Clear();
			this.document = fixedDocument;
			// While loading, the page collection adds visual pages without inserting them into the
			// fixed document again and without notifying viewers. Viewers are told once, after all
			// pages exist.
			this.pages.IsLoading = true;

			for (int i = 0; i < this.document.Pages.Count; i++)
			{
				this.pages.Add(new PdfVisualPage(this.document.Pages[i]));
			}

			this.pages.IsLoading = false;

			for (int i = 0; i < this.viewers.Count; i++)
			{
				this.viewers[i].LoadNewDocument();
			}
		}

		public void Close()
		{			
			for (int i = 0; i < this.viewers.Count; i++)
			{
				this.viewers[i].ClearDocument();
			}

			this.pages.Clear();
			this.renderListCache.Clear();
			this.interestedViewers.Clear();
			this.document = null;
		}

		/// <summary>
		/// Returns the cached list, or null while the page is still being processed; the viewer
		/// gets the list later through ProcessRenderList. A second request for the same page only
		/// joins the interest set and does not queue another processor.
		/// </summary>
		internal PdfRenderList GetRenderListForPage(PdfCoreView viewer, PdfPage page)
		{		
			Dictionary<PdfCoreView, PdfCoreView> pageViewers = null;
			PdfRenderList renderList = this.renderListCache.Get(page);
			if (renderList == null)
			{
				if (this.interestedViewers.ContainsKey(page))
				{
					pageViewers = this.interestedViewers[page];
				}
				else
				{
					pageViewers = new Dictionary<PdfCoreView, PdfCoreView>();
					this.interestedViewers[page] = pageViewers;
				}

				pageViewers[viewer] = viewer;

				if (!this.processingPages.ContainsKey(page))
				{					
					PageContentProcessor pageContentProcessor = new PageContentProcessor(page, viewer.UISyncContext, viewer.GraphicRendererFactory);
					pageContentProcessor.PageCompleted += this.OnPageProcessingCompleted;
					this.processingPages[page] = pageContentProcessor;

					ThreadPool.QueueUserWorkItem(pageContentProcessor.ProcessPageContent, pageContentProcessor);
				}
			}
		
			return renderList;
		}

		internal void StopPageProcessing(PdfCoreView viewer, PdfPage page)
		{
			// Processing is cancelled unless removing this viewer leaves other viewers still
			// waiting on the page.
			bool stop = true;
			
			if (this.interestedViewers.ContainsKey(page))
			{
				Dictionary<PdfCoreView, PdfCoreView> viewers = this.interestedViewers[page];
				if (viewers.ContainsKey(viewer))
				{
					viewers.Remove(viewer);
					stop = viewers.Count == 0;
				}				
			}

			if (stop && processingPages.ContainsKey(page))
			{
				processingPages[page].Stop();
				processingPages.Remove(page);
			}
		}

		internal void RemovePageFromCache(PdfPage page)
		{
			this.renderListCache.Remove(page);
		}

		private void OnPageProcessingCompleted(object state)
		{
			PageContentProcessor processor = state as PageContentProcessor;
			
			processor.PageCompleted -= this.OnPageProcessingCompleted;
			PageContentProcessor current;
			// A completion from a processor that has since been replaced for the same page is
			// ignored, so it cannot remove the newer processor.
			if (this.processingPages.TryGetValue(processor.Page, out current) && current != processor)
			{
				return;
			}
			this.processingPages.Remove(processor.Page);
			
			if (this.interestedViewers.ContainsKey(processor.Page))
			{
				// The list is cached and delivered only if the processor was not stopped and the
				// page still belongs to a loaded document.
				if (!processor.Stopped && this.document != null && this.document.Pages.IndexOf(processor.Page) != -1) 
				{
					this.renderListCache.Add(processor.Page, processor.RenderList);

					foreach (KeyValuePair<PdfCoreView, PdfCoreView> keyValue in this.interestedViewers[processor.Page])
					{
						keyValue.Value.ProcessRenderList(processor.Page, processor.RenderList);
					}
				}

				this.interestedViewers.Remove(processor.Page);
			}
		}
	}
}
