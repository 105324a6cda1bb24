/*
 * Event data for running a link annotation. It exposes the link read-only, plus a writable Cancel
 * flag that starts false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Annotations;

namespace MivaFen.View
{
    public class PdfLinkExecuteEventArgs : EventArgs
    {
        private PdfLinkAnnotation m_Link;
        private bool m_Cancel;

        internal PdfLinkExecuteEventArgs(PdfLinkAnnotation link)
        {
            m_Link = link;
            m_Cancel = false;
        }

        public PdfLinkAnnotation Link
        {
            get { return m_Link; }
        }

        public bool Cancel
        {
            get { return m_Cancel; }
            set { m_Cancel = value; }
        }

    }
}
