/*
 * Event data for adding a visual annotation, with a writable AllowAdd flag that starts true. The
 * delete events' flags start false.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    public class PdfVisualAnnotationAddEventArgs : PdfVisualAnnotationEventArgs
    {
        private bool m_Allow;

        public PdfVisualAnnotationAddEventArgs(PdfVisualAnnotation annotation)
            : base(annotation)
        {
            m_Allow = true;
        }

        public bool AllowAdd
        {
            get { return m_Allow; }
            set { m_Allow = value; }
        }
    }
}
