/*
 * Wraps one PDF page for display, carrying the owning visual document and a collection-assigned
 * ID, and converts the page size to pixels for a zoom factor.
 */
using System;
using MivaFen;

namespace MivaFen.View
{
    public class PdfVisualPage
    {
        #region Fields

        private PdfVisualDocument visualDocument;
        private PdfPage page;
        /// <summary>
        /// Assigned by the page collection on insert; tile definitions build their IDs from it.
        /// </summary>
        private int pageID;
        #endregion Fields

        #region Constructors

        public PdfVisualPage(PdfPage page)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            this.page = page;
        }

        #endregion Constructors

        #region Properties

        internal PdfVisualDocument VisualDocument
        {
            get { return visualDocument; }
            set { visualDocument = value; }
        }

        public PdfPage Page
        {
            get
            {
                return this.page;
            }
        }

        internal int PageID
        {
            get { return pageID; }
            set { pageID = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Page sizes are in points, at 72 per inch, so multiplying by 96 / 72 gives pixels at 96
        /// DPI, rounded to the nearest. For example, a width of 612 points at zoom 1 gives 816.
        /// </summary>
        internal void GetPageSizeForZoom(double zoomFactor, out int width, out int height)
        {
            width = (int)(page.Width * zoomFactor * 96 / 72 + 0.5);
            height = (int)(page.Height * zoomFactor * 96 / 72 + 0.5);
        }
        #endregion Methods
    }
}
