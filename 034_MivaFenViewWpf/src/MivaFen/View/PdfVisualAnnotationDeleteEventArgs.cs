/*
 * Event data for deleting a visual annotation. Handlers may set AllowDelete, which starts false,
 * the opposite of the add event's starting value.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    public class PdfVisualAnnotationDeleteEventArgs : PdfVisualAnnotationEventArgs
    {
        private bool m_AllowDelete;

        public PdfVisualAnnotationDeleteEventArgs(PdfVisualAnnotation annotation)
            : base(annotation)
        {
            m_AllowDelete = false;
        }
        public bool AllowDelete
        {
            get { return m_AllowDelete; }
            set { m_AllowDelete = value; }
        }
    }
}
