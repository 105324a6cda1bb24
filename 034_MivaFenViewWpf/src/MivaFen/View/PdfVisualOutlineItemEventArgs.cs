using System;

namespace MivaFen.View
{
    /// <summary>
    /// Provides data for events related to PdfVisualOutlineItem.
    /// </summary>
    public class PdfVisualOutlineItemEventArgs : EventArgs
    {
        /// <summary>
        /// Represents the visual outline item.
        /// </summary>
        protected PdfVisualOutlineItem visualOutlineItem;

        /// <summary>
        /// Initializes a new instance of the PdfVisualOutlineItemEventArgs class.
        /// </summary>
        internal PdfVisualOutlineItemEventArgs(PdfVisualOutlineItem outlineItem)
        {
            // No null check is made here, so VisualOutlineItem can be null if the caller passed
            // null.
            visualOutlineItem = outlineItem;
        }

        /// <summary>
        /// Gets the PdfVisualOutlineItem object.
        /// </summary>
        public PdfVisualOutlineItem VisualOutlineItem
        {
            get { return visualOutlineItem; }
        }
    }
}
