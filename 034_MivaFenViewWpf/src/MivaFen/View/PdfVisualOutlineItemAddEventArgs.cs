namespace MivaFen.View
{
    /// <summary>
    /// Provides data for events related to the adding items in PdfVisualOutlineItemCollection.
    /// </summary>
    public class PdfVisualOutlineItemAddEventArgs : PdfVisualOutlineItemEventArgs
    {
        private bool allowAdd;

        /// <summary>
        /// Initializes a new instance of the PdfVisualOutlineItemAddEventArgs class.
        /// </summary>
        public PdfVisualOutlineItemAddEventArgs(PdfVisualOutlineItem outlineItem)
            : base(outlineItem)
        {
            // Adding goes ahead unless a handler sets this to false.
            this.allowAdd = true;
        }

        /// <summary>
        /// Gets or sets whether or not the PdfVisualOutlineItem should be added.
        /// </summary>
        public bool AllowAdd
        {
            get
            {
                return allowAdd;
            }
            set
            {
                allowAdd = value;
            }
        }
    }
}
