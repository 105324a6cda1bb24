/*
 * Carries an outline view, an outline item and an index, together with the PageService held by
 * DriveCollection. All three values are set once by the constructor and exposed read-only through
 * PublishDatabase, SaveTreeNode and ShowStore.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class PartitionEditor : DriveCollection
    {
        #region Lifecycle

        internal PartitionEditor(PdfDocumentOutlineView outlineView, PageService service, PdfVisualOutlineItem outlineItem, int index)
            : base(service)
        {
            this.outlineView = outlineView;

            this.outlineItem = outlineItem;

            this.index = index;
        }

        #endregion

        #region Properties

        internal PdfDocumentOutlineView PublishDatabase
        {
            get
            {
                return outlineView;
            }
        }

        internal PdfVisualOutlineItem SaveTreeNode
        {
            get
            {
                return outlineItem;
            }
        }

        /// <summary>
        /// Returned exactly as it was passed in; the constructor applies no range check.
        /// </summary>
        internal int ShowStore
        {
            get
            {
                return index;
            }
        }

        #endregion

        #region Private

        private PdfDocumentOutlineView outlineView;

        private PdfVisualOutlineItem outlineItem;

        private int index;

        #endregion
    }
}
