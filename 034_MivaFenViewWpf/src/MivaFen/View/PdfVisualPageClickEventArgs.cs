/*
 * Event data for a mouse click on a page. On top of the page base, it stores the click as a WPF
 * Point, the same click as two points labeled page-visual and page-standard, and the mouse button.
 * The internal constructor sets all of these once. It mirrors the annotation click data, but is
 * tied to a page and its number rather than an annotation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Graphics;

namespace MivaFen.View
{
    public class PdfVisualPageClickEventArgs : PdfVisualPageEventArgs
    {
        private Point m_Location;
        private PdfPoint m_PageVisualPoint;
        private PdfPoint m_PageStandardPoint;
        private MouseButton m_Button;

        internal PdfVisualPageClickEventArgs(PdfVisualPage visualPage, int pageNumber, Point location, PdfPoint pageVisualPoint, PdfPoint pageStandardPoint, MouseButton button)
            : base(visualPage, pageNumber)
        {
            m_Location = location;
            m_PageVisualPoint = pageVisualPoint;
            m_PageStandardPoint = pageStandardPoint;
            m_Button = button;
        }

        public Point Location
        {
            get { return m_Location; }
        }

        public PdfPoint PageVisualPoint
        {
            get { return m_PageVisualPoint; }
        }

        public PdfPoint PageStandardPoint
        {
            get { return m_PageStandardPoint; }
        }

        public MouseButton Button
        {
            get { return m_Button; }
        }
    }
}
