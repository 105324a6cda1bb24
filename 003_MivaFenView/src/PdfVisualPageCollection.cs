/*
 * Keeps the visual pages of a document in step with the fixed document and with every viewer.
 * Inserting a page assigns it a new page ID and, outside bulk loading, inserts it into the fixed
 * document and into each viewer. Removing a page takes it out of the fixed document, the
 * render-list cache, page processing and each viewer.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View
{

    public class PdfVisualPageCollection : Collection<PdfVisualPage>
    {
        #region Fields

        /// <summary>
        /// Next page ID; it only increases, so IDs are never reused after removals or Clear.
        /// </summary>
        private int currentPageID;
        private PdfVisualDocument visualDocument;
        private bool isLoading;
        #endregion Fields

        #region Constructors

        internal PdfVisualPageCollection(PdfVisualDocument visualDocument)
        {
            this.visualDocument = visualDocument;
            this.currentPageID = 0;
        }

        #endregion Constructors

        #region Properties

        internal bool IsLoading
        {
            get { return isLoading; }
            set { isLoading = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// IDs follow insertion order, not index. When not loading, the visual document must
        /// already hold a fixed document.
        /// </summary>
        protected override void InsertItem(int index, PdfVisualPage item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            base.InsertItem(index, item);
            item.PageID = currentPageID;
            item.VisualDocument = visualDocument;
            this.currentPageID++;

            if (!isLoading)
            {
                visualDocument.Document.Pages.Insert(index, item.Page);

                for (int i = 0; i < visualDocument.Viewers.Count; i++)
                    visualDocument.Viewers[i].AddPage(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            // The last remaining page cannot be removed, and the call is silently ignored.
            if (base.Count == 1)
                return;

            PdfVisualPage page = base[index];
            base.RemoveItem(index);
            page.VisualDocument = null;
            visualDocument.Document.Pages.Remove(page.Page);
            this.visualDocument.RemovePageFromCache(page.Page);

            // Processing is stopped on behalf of each viewer, so the page's processor ends once no
            // viewer wants it. Viewers receive the old index and the page ID to find their own
            // entries.
            for (int i = 0; i < visualDocument.Viewers.Count; i++)
            {
                visualDocument.StopPageProcessing(visualDocument.Viewers[i], page.Page);
                visualDocument.Viewers[i].RemovePage(index, page.PageID);
            }
        }

        #endregion Methods
    }
}
