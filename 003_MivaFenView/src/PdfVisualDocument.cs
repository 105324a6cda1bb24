/*
 * Ties a loaded PDF document to the viewers that display it. Loading wraps each page in a visual
 * page and tells every viewer to reload; closing clears the viewers first, then the pages and
 * caches. Viewers ask for a page's render list, and a cached list is returned at once. Otherwise a
 * content processor is started on the thread pool and the viewer is recorded as interested. When
 * processing completes, the list is cached and pushed to each interested viewer through
 * ProcessRenderList.
 */
using MivaFen;
using System.Collections.Generic;
using MivaFen.Rendering;
using Windows.System.Threading;
using System.IO;

namespace MivaFen.View
{
    public class PdfVisualDocument
    {
        #region Fields

        /// <summary>
        /// Render lists of processed pages, bounded by PageCacheSize.
        /// </summary>
        private PageRenderListCache renderListCache;
        /// <summary>
        /// At most one running processor per page; an entry is removed when its processor is
        /// stopped or completes.
        /// </summary>
        private Dictionary<PdfPage, PageContentProcessor> processingPages;
        /// <summary>
        /// For each page, the viewers waiting for its render list; the inner dictionary serves as a
        /// set.
        /// </summary>
        private Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>> interestedViewers;
        private PdfCoreViewCollection viewers;
        private PdfFixedDocument document;
        private PdfVisualPageCollection pages;
        #endregion Fields

        #region Constructors

        public PdfVisualDocument()
        {
            this.viewers = new PdfCoreViewCollection(this);
            this.renderListCache = new PageRenderListCache();
            this.processingPages = new Dictionary<PdfPage, PageContentProcessor>();
            this.interestedViewers = new Dictionary<PdfPage, Dictionary<PdfCoreView, PdfCoreView>>();
            this.pages = new PdfVisualPageCollection(this);
        }

        #endregion Constructors

        #region Properties

        public PdfCoreViewCollection Viewers
        {
            get { return viewers; }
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
            set
            {
                // Negative sizes are stored as zero.
                if (value < 0)
                    value = 0;

                renderListCache.Size = value;
            }
            get
            {
                return renderListCache.Size;
            }
        }

        #endregion Properties

        #region Methods

        public void Load(Stream stream)
        {
            Load(stream, null);
        }

        public void Load(Stream stream, string password)
        {
            Load(new PdfFixedDocument(stream, password));
        }

        /// <summary>
        /// IsLoading stays set while the pages are added, so the page collection neither inserts
        /// them again into the fixed document nor announces them to viewers one by one. Viewers are
        /// told about the new document only after every page is in.
        /// </summary>
        public void Load(PdfFixedDocument fixedDocument)
        {
            pages.Clear();

            this.document = fixedDocument;
            pages.IsLoading = true;
            for(int i = 0; i < document.Pages.Count; i++)
            {
                pages.Add(new PdfVisualPage(document.Pages[i]));
            }
            pages.IsLoading = false;

            for(int i = 0; i < viewers.Count; i++)
                viewers[i].LoadNewDocument();
        }

        public void Close()
        {
            for (int i = 0; i < viewers.Count; i++)
                viewers[i].ClearDocument();

            // Clear on a Collection removes items without going through RemoveItem, so the fixed
            // document's pages and the viewers are not touched here.
            pages.Clear();

            this.renderListCache.Clear();
            this.interestedViewers.Clear();            
            this.document = null;
        }

        /// <summary>
        /// Returns null while the page is not cached; the caller receives the list later through
        /// ProcessRenderList. Repeated calls only register the viewer again and never start a
        /// second processor for the same page.
        /// </summary>
        internal PdfRenderList GetRenderListForPage(PdfCoreView viewer, PdfPage page)
        {
            Dictionary<PdfCoreView, PdfCoreView> pageInterestedViewers = null;
            PdfRenderList renderList = renderListCache.Get(page);

            if (renderList == null)
            {
                if (interestedViewers.ContainsKey(page))
                    pageInterestedViewers = interestedViewers[page];
                else
                {
                    pageInterestedViewers = new Dictionary<PdfCoreView,PdfCoreView>();
                    interestedViewers[page] = pageInterestedViewers;
                }

                pageInterestedViewers[viewer] = viewer;

                if (!processingPages.ContainsKey(page))
                {
                    // The processor uses the sync context and renderer factory of the first viewer
                    // that requested the page.
                    PageContentProcessor processor = new PageContentProcessor(page, viewer.UISyncContext, viewer.GraphicRendererFactory);
                    processor.PageCompleted += OnPageProcessingCompleted;
                    processingPages[page] = processor;

                    ThreadPool.RunAsync(processor.ProcessPageContent);
                }
            }

            return renderList;
        }

        /// <summary>
        /// Processing stops only when no interested viewer remains. It also stops when the page has
        /// no interest entry.
        /// </summary>
        internal void StopPageProcessing(PdfCoreView viewer, PdfPage page)
        {
            bool shouldStopPageProcessing = true;

            if (interestedViewers.ContainsKey(page))
            {
                Dictionary<PdfCoreView, PdfCoreView> pageInterestedViewers = interestedViewers[page];

                if (pageInterestedViewers.ContainsKey(viewer))
                {
                    pageInterestedViewers.Remove(viewer);
                }

                shouldStopPageProcessing = pageInterestedViewers.Count == 0;
            }

            if(shouldStopPageProcessing)
            {
                if (processingPages.ContainsKey(page))
                {
                    processingPages[page].Stop();
                    processingPages.Remove(page);
                }
            }
        }

        internal void RemovePageFromCache(PdfPage page)
        {
            renderListCache.Remove(page);
        }

        /// <summary>
        /// Handles a processor's completion. If a newer processor is registered for the page, this
        /// result is dropped. A result is cached and delivered only if its processor was not
        /// stopped and the page still belongs to the loaded document. Unless the result was dropped
        /// as stale, the page's interest entry is then removed, so viewers must ask again after a
        /// stop.
        /// </summary>
        private void OnPageProcessingCompleted(object state)
        {
            PageContentProcessor processor = state as PageContentProcessor;
            processor.PageCompleted -= OnPageProcessingCompleted;
            PageContentProcessor currentProcessor;
            if (processingPages.TryGetValue(processor.Page, out currentProcessor) && currentProcessor != processor)
                return;
            processingPages.Remove(processor.Page);

            if (interestedViewers.ContainsKey(processor.Page))
            {
                if (!processor.Stopped && document != null && document.Pages.IndexOf(processor.Page) != -1)
                {
                    renderListCache.Add(processor.Page, processor.RenderList);

                    foreach (KeyValuePair<PdfCoreView, PdfCoreView> viewerEntry in interestedViewers[processor.Page])
                    {
                        viewerEntry.Value.ProcessRenderList(processor.Page, processor.RenderList);
                    }
                }

                interestedViewers.Remove(processor.Page);
            }
        }

        #endregion Methods
    }
}
