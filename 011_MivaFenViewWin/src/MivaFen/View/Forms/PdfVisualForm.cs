using MivaFen.Forms;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the PDF specific interactive form object.    
    /// </summary>
    public class PdfVisualForm
    {

        private PdfVisualDocument visualDocument;
        private PdfVisualFieldCollection fields;

        internal PdfVisualForm(PdfVisualDocument visualDocument, PdfForm form)
        {
            this.visualDocument = visualDocument;           
            // A form-level collection has no page, so the page-based updates in InsertItem and
            // RemoveItem would dereference null. ClearItems does nothing without a page.
            this.fields = new PdfVisualFieldCollection(null, form.Fields, null);
        }

        internal PdfVisualDocument RegisterClient { get { return visualDocument; } }

        /// <summary>
        /// Gets the collection of <see cref="PdfVisualField"/> objects.
        /// </summary>
        public PdfVisualFieldCollection Fields { get { return fields; } }

    }
}
