/*
 * Event data for deleting a page. Handlers may set AllowDelete, which starts false, like the
 * annotation delete flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View
{
    public class PdfVisualPageDeleteEventArgs : PdfVisualPageEventArgs
    {
        private bool m_AllowDelete;

        internal PdfVisualPageDeleteEventArgs(PdfVisualPage visualPage, int pageNumber)
            : base(visualPage, pageNumber)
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
