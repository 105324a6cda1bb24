/*
 * Holds the visual document and a visual field collection built over the form's fields. The
 * collection gets no page and no annotation collection, so it only wraps each field; its
 * InsertItem throws and its ClearItems does nothing.
 */
namespace MivaFen.View.Forms
{
    /// <summary>
    /// Represents form.
    /// </summary>
    public class PdfVisualForm
    {
        PdfVisualDocument m_visualDocument;
        PdfVisualFieldCollection m_visualFieldCollection;

        internal PdfVisualForm(PdfVisualDocument visualDocument, MivaFen.Forms.PdfForm form)
        {
            m_visualDocument = visualDocument;
            m_visualFieldCollection = new PdfVisualFieldCollection(null, form.Fields, null);
        }

        /// <summary>
        /// Gets visual document.
        /// </summary>
        internal PdfVisualDocument VisualDocument
        {
            get
            {
                return m_visualDocument;
            }
        }

        /// <summary>
        /// Gets visual fields.
        /// </summary>
        public PdfVisualFieldCollection Fields
        {
            get
            {
                return m_visualFieldCollection;
            }
        }
    }
}
