using System;

namespace MivaFen.View
{
    /// <summary>
    /// Provides data for events related to reordering pages.
    /// </summary>
    public class PdfVisualPageReorderEventArgs : EventArgs
    {
        /// <summary>
        /// Pages and InsertPosition are set once at construction. The array is handed out as is, so
        /// a handler that changes its elements changes them for the sender too.
        /// </summary>
        private int[] pages;
        private int insertPosition;
        private bool cancel;
        internal PdfVisualPageReorderEventArgs(int[] pages,int insertPosition)
        {
            this.pages = pages;
            this.insertPosition= insertPosition;
            // Reordering goes ahead unless a handler sets Cancel.
            this.cancel = false;
        }

        /// <summary>
        /// Gets list of pages to be re-ordered.
        /// </summary>
        public int[] Pages
        {
            get { return pages; }
        }
        /// <summary>
        /// Gets position to which the pages should be insrted.
        /// </summary>
        public int InsertPosition
        {
            get { return insertPosition; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether or not to cancel reordering. 
        /// </summary>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }
}
