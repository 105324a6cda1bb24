/*
 * Event data for resizing a visual annotation. It holds the rectangles before and after the
 * resize, plus separate writable flags for horizontal and vertical resizing that both start true.
 * Unlike the move event, it carries no pointer location.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    public class PdfVisualAnnotationResizeEventArgs : PdfVisualAnnotationEventArgs
    {
        private bool m_AllowHorizontalResize;
        private bool m_AllowVerticalResize;
        private PdfVisualRectangle m_OldSize;
        private PdfVisualRectangle m_NewSize;

        internal PdfVisualAnnotationResizeEventArgs(PdfVisualAnnotation annotation, PdfVisualRectangle oldSize, PdfVisualRectangle newSize)
            : base(annotation)
        {
            m_OldSize = oldSize;
            m_NewSize = newSize;
            m_AllowHorizontalResize = true;
            m_AllowVerticalResize = true;
        }

        /// <summary>
        /// The two axis flags are independent: setting one false leaves the other unchanged.
        /// </summary>
        public bool AllowHorizontalResize
        {
            get
            {
                return m_AllowHorizontalResize;
            }
            set
            {
                m_AllowHorizontalResize = value;
            }
        }

        public bool AllowVerticalResize
        {
            get
            {
                return m_AllowVerticalResize;
            }
            set
            {
                m_AllowVerticalResize = value;
            }
        }

        public PdfVisualRectangle OldSize
        {
            get { return m_OldSize; }
        }

        public PdfVisualRectangle NewSize
        {
            get { return m_NewSize; }
        }
    }
}
