/*
 * Holds the viewers attached to one visual document; inserting a viewer binds it to that document,
 * and a viewer already in the list is not added twice.
 */
using System.Collections.ObjectModel;

namespace MivaFen.View
{
    public class PdfCoreViewCollection : Collection<PdfCoreView>
    {
        #region Fields

        private PdfVisualDocument document;

        #endregion Fields

        #region Constructors

        internal PdfCoreViewCollection(PdfVisualDocument document)
        {
            this.document = document;
        }

        #endregion Constructors

        #region Methods

        protected override void InsertItem(int index, PdfCoreView item)
        {
            // The binding runs before the duplicate check, so an insert skipped as a duplicate
            // still leaves the viewer pointing at this collection's document.
            if (document != item.Document)
                item.Document = this.document;

            if (this.IndexOf(item) == -1)
                base.InsertItem(index, item);
        }

        #endregion Methods
    }
}
