/*
 * Event data for adding a visual form field, extending the field base with a writable AllowAdd
 * flag that starts true.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Forms;

namespace MivaFen.View
{
    public class PdfVisualFieldAddEventArgs : PdfVisualFieldEventArgs
    {
        private bool m_Allow;

        public PdfVisualFieldAddEventArgs(PdfVisualField annotation)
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
