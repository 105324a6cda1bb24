/*
 * Event data for a rectangle selection, built on the content-select base. It records the visual
 * page and the selected area in two forms: a WPF Rect in viewer coordinates and a visual rectangle
 * for the page. The internal constructor sets all three once, and the properties expose them
 * read-only.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;

namespace MivaFen.View
{
    public class PdfRectangleSelectEventArgs : PdfContentSelectEventArgs
    {
        private PdfVisualPage m_VisualPage;
        private Rect m_ViewerRectangle;
        private PdfVisualRectangle m_PageRectangle;

        internal PdfRectangleSelectEventArgs(PdfVisualPage visualPage, Rect viewerRectangle, PdfVisualRectangle pageRectangle)
        {
            m_ViewerRectangle = viewerRectangle;
            m_VisualPage = visualPage;
            m_PageRectangle = pageRectangle;
        }

        public PdfVisualPage VisualPage
        {
            get { return m_VisualPage; }
        }

        public Rect ViewerRectangle
        {
            get
            {
                return m_ViewerRectangle;
            }
        }

        public PdfVisualRectangle PageRectangle
        {
            get
            {
                return m_PageRectangle;
            }
        }
    }
}
