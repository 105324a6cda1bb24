/*
 * Keeps the visual page list in step with its owning PdfVisualDocument. Each insert stamps the
 * page, and any annotation still at 0, with ids from the document, attaches the page and reports a
 * PageInserted change; each remove detaches the page and reports PageRemoved. MovePages and
 * MovePage first reorder the FixedDocument's pages, then reorder this list through base members,
 * which skips the overridden hooks and their id stamping, then report one PagesMoved change. Clear
 * is refused, and ReleasePages is the internal way to empty the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.View.Wpf;

namespace MivaFen.View
{
    /// <summary>
    /// Represent collection of PdfVisualPage
    /// </summary>
    public class PdfVisualPageCollection : Collection<PdfVisualPage>
    {
        #region private members
        private readonly PdfVisualDocument visualDocument;
        /// <summary>
        /// When true, InsertItem still assigns ids and attaches the document but raises no
        /// PageInserted change.
        /// </summary>
        private bool suppressInsertNotifications = false;
        #endregion

        /// <summary>
        /// Create new instance of PdfVisualPageCollection
        /// </summary>
        /// <param name="visualDocument"></param>
        internal PdfVisualPageCollection(PdfVisualDocument visualDocument)
        {
            this.visualDocument = visualDocument;
        }

        internal bool SuppressInsertNotifications
        {
            get
            {
                return suppressInsertNotifications;
            }
            set
            {
                suppressInsertNotifications = value;
            }
        }

        protected override void InsertItem(int index, PdfVisualPage item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "PdfVisualPage cannot be null");
            }

            // The page's SequenceNumber is replaced on every insert, even when it already had one,
            // unlike its annotations.
            base.InsertItem(index, item);

            item.SequenceNumber = visualDocument.GetNextId();

            item.Document = visualDocument;

            // Annotations whose SequenceNumber is still 0 get a fresh value from the document,
            // and nonzero values are kept as they are.
            for (var i = 0; i < item.VisualAnnotations.Count; i++)
            {
                if (item.VisualAnnotations[i].SequenceNumber == 0)
                {
                    item.VisualAnnotations[i].SequenceNumber = visualDocument.GetNextId();
                }
            }

            if (!suppressInsertNotifications)
            {
                visualDocument.ProcessDocumentChange(new PageChange(DocumentChangeType.PageInserted, item, index), null);
            }
        }

        protected override void RemoveItem(int index)
        {
            //prevent delete all items
            if (Count == 1)
            {
                return;
            }

            // Taken before removal, because afterwards the index points at the next page.
            PdfVisualPage removedPage = this[index];

            base.RemoveItem(index);
            removedPage.Document = null;

            visualDocument.ProcessDocumentChange(new PageChange(DocumentChangeType.PageRemoved, removedPage, index), null);
        }

        /// <summary>
        /// Clear() always throws, so ReleasePages is the only way to empty the collection.
        /// </summary>
        protected override void ClearItems()
        {
            //not implemented
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clears each page's annotation visual items and detaches it, then empties the list
        /// through base.ClearItems, which skips the throwing override; no change is reported.
        /// </summary>
        internal void ReleasePages()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].VisualAnnotations.ClearVisualItems();
                this[i].Document = null;
            }

            base.ClearItems();
        }

        /// <summary>
        /// Move PdfVisualPages in new order. 
        /// </summary>
        /// <param name="visualPages">Collection visual pages to move. The order will be remained after reorder.</param>
        /// <param name="newIndex">New index of first item in list of moved visual pages.</param>
        public void MovePages(IEnumerable<PdfVisualPage> visualPages, int newIndex)
        {
            // Keeps the caller's index for the PagesMoved change, because newIndex is reused
            // below.
            int fullNewIndex = newIndex;

            List<PdfPage> pages = new List<PdfPage>();

            // visualPages is enumerated several times in this method, so it must yield the same
            // pages in the same order on every pass.
            foreach (PdfVisualPage visualPage in visualPages)
            {
                pages.Add(visualPage.Page);
            }

            // The document's pages are reordered before the early return further down.
            visualDocument.FixedDocument.Pages.MovePages(pages, newIndex);

            // Moving to the end: remove all moved pages, then append them in order; for A B C D,
            // moving [A, B] to 4 gives C D A B.
            if (newIndex == Count)
            {
                foreach (PdfVisualPage visualPage in visualPages)
                {
                    base.RemoveItem(IndexOf(visualPage));
                }

                foreach (PdfVisualPage visualPage in visualPages)
                {
                    base.InsertItem(Count, visualPage);
                }
            }
            else
            {
                // The page now at newIndex is the anchor; the moved pages end up just before it.
                PdfVisualPage nextPage = this[newIndex];

                bool nextPageIsInVisualPages = false;
                foreach (PdfVisualPage visualPage in visualPages)
                {
                    if (visualPage == nextPage)
                    {
                        nextPageIsInVisualPages = true;
                        break;
                    }
                }

                // If the anchor is one of the moved pages, the visual list is left as it is and no
                // PagesMoved change is raised.
                if (nextPageIsInVisualPages == true)
                {
                    return;
                }

                foreach (PdfVisualPage visualPage in visualPages)
                {
                    base.RemoveItem(IndexOf(visualPage));
                }

                // Looked up again because removals before the anchor shift it left; for A B C D E,
                // moving [A, B] to 4 leaves C D E with E at 2, giving C D A B E.
                newIndex = IndexOf(nextPage);

                foreach (PdfVisualPage visualPage in visualPages)
                {
                    base.InsertItem(newIndex++, visualPage);
                }
            }

            visualDocument.ProcessDocumentChange(new PageChange(DocumentChangeType.PagesMoved, visualPages, fullNewIndex), null);
        }

        /// <summary>
        /// Move single PdfVisualPage.
        /// </summary>
        /// <param name="visualPage">Visual page to move.</param>
        /// <param name="newIndex">New position.</param>
        public void MovePage(PdfVisualPage visualPage, int newIndex)
        {
            visualDocument.FixedDocument.Pages.MovePage(visualPage.Page, newIndex);

            // The document's page is moved before the equal-index check, so it moves even when
            // this list does not.
            int oldIndex = IndexOf(visualPage);

            if (oldIndex == newIndex)
            {
                return;
            }

            int parameterIndex = newIndex;

            // newIndex counts positions in the list before removal, so moving forward loses one
            // slot; for A B C D, moving A to 3 removes A, inserts at 2 and gives B C A D, while
            // the change still reports 3.
            if (newIndex > oldIndex)
            {
                newIndex--;
            }

            // Base members bypass the one-page guard and the insert and remove notifications.
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, visualPage);

            visualDocument.ProcessDocumentChange(new PageChange(DocumentChangeType.PagesMoved, visualPage, parameterIndex), null);
        }
    }
}
