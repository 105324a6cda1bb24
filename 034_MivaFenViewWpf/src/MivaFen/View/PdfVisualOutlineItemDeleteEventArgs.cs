namespace MivaFen.View
{
    /// <summary>
    /// Provides data for events related to the deleting PdfVisualOutlineItem in PdfVisualOutlineItemCollection.
    /// </summary>
    public class PdfVisualOutlineItemDeleteEventArgs : PdfVisualOutlineItemEventArgs
    {
        private bool allowDelete;
        /// <summary>
        /// Initializes a new instance of the PdfVisualOutlineItemDeleteEventArgs class.
        /// </summary>
        public PdfVisualOutlineItemDeleteEventArgs(PdfVisualOutlineItem outlineItem)
            : base(outlineItem)
        {
            // Unlike AllowAdd, this starts as false, so deletion happens only if a handler allows
            // it.
            this.allowDelete =false;
        }

        /// <summary>
        /// Gets or sets whether or not the PdfVisualOutlineItem should be deleted.
        /// </summary>
        public bool AllowDelete
        {
            get 
            { 
                return allowDelete; 
            }
            set 
            {
                allowDelete = value; 
            }
        }
    }
}
