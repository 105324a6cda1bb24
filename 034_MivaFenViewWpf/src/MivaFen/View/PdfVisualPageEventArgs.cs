/*
 * Base event data for page events: a visual page and an integer page number, both fixed by the
 * internal constructor. The two values are stored independently, exactly as passed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View
{
    public class PdfVisualPageEventArgs : EventArgs
    {
        private PdfVisualPage m_VisualPage;
        private int m_PageNumber;

        internal PdfVisualPageEventArgs(PdfVisualPage visualPage, int pageNumber)
            : base()
        {
            m_VisualPage = visualPage;
            m_PageNumber = pageNumber;
        }

        public PdfVisualPage VisualPage  
        {
            get { return m_VisualPage; }
        }

        public int PageNumber
        {
            get { return m_PageNumber; }
        }

    }
}
