/*
 * Carries a PDF page click to event handlers: the page number, the viewer position and two
 * page-space points. The internal constructor sets each readonly field once, and the properties
 * just return them.
 */
using System;
using System.Windows;

namespace MivaFen.View
{
    public class PdfPageClickEventArgs : EventArgs
    {
        internal PdfPageClickEventArgs(int pageNumber, float pageViewerPointX, float pageViewerPointY, Graphics.PdfPoint pageVisualPoint, Graphics.PdfPoint pageStandardPoint)
        {
            m_PageNumber = pageNumber;
            // The float viewer coordinates widen to the double components of a WPF Point without
            // loss.
            m_ViewerPoint = new Point(pageViewerPointX, pageViewerPointY);
            m_PageVisualPoint = pageVisualPoint;
            m_PageStandardPoint = pageStandardPoint;
        }

        private readonly int m_PageNumber;
        private readonly Point m_ViewerPoint;
        private readonly Graphics.PdfPoint m_PageVisualPoint;
        private readonly Graphics.PdfPoint m_PageStandardPoint;

        public int PageNumber { get { return m_PageNumber; } }

        public Point ViewerPoint { get { return m_ViewerPoint; } }

        public Graphics.PdfPoint PageVisualPoint { get { return m_PageVisualPoint; } }

        public Graphics.PdfPoint PageStandardPoint { get { return m_PageStandardPoint; } }
    }
}
