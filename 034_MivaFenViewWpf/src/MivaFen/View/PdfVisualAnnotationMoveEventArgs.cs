/*
 * Event data for dragging a visual annotation. It carries the drag point in viewer form and in two
 * page forms, and the position rectangles before and after the move. It also has two flags, both
 * starting true, that handlers can set to allow or refuse horizontal and vertical movement
 * separately. Everything except the two flags is fixed by the internal constructor.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    public class PdfVisualAnnotationMoveEventArgs : PdfVisualAnnotationEventArgs
    {
        private Point m_DragLocation;
        private PdfPoint m_PageVisualPoint;
        private PdfPoint m_PageStandardPoint;
        private bool m_AllowHorizontalMove;
        private bool m_AllowVerticalMove;
        private PdfVisualRectangle m_OldPosition;
        private PdfVisualRectangle m_NewPosition;


        /// <summary>
        /// Only the two allow flags are forced to true here. The rectangles and points are stored
        /// exactly as passed, and nothing in this class checks them against each other.
        /// </summary>
        internal PdfVisualAnnotationMoveEventArgs(PdfVisualAnnotation annotation, Point dragLocation, PdfPoint pageVisualPoint, PdfPoint pageStandardPoint, PdfVisualRectangle oldPosition, PdfVisualRectangle newPosition)
            : base(annotation)
        {
            m_DragLocation = dragLocation;
            m_PageVisualPoint = pageVisualPoint;
            m_PageStandardPoint = pageStandardPoint;
            m_OldPosition = oldPosition;
            m_NewPosition = newPosition;
            m_AllowHorizontalMove = true;
            m_AllowVerticalMove = true;
        }
        public Point Location
        {
            get
            {
                return m_DragLocation;
            }
        }

        public PdfPoint PageVisualPoint
        {
            get
            {
                return m_PageVisualPoint;
            }
        }

        public PdfPoint PageStandardPoint
        {
            get
            {
                return m_PageStandardPoint;
            }
        }

        /// <summary>
        /// This flag is independent of AllowVerticalMove, so one axis can be turned off while the
        /// other keeps its value.
        /// </summary>
        public bool AllowHorizontalMove
        {
            get
            {
                return m_AllowHorizontalMove;
            }
            set
            {
                m_AllowHorizontalMove = value;
            }
        }

        public bool AllowVerticalMove
        {
            get
            {
                return m_AllowVerticalMove;
            }
            set
            {
                m_AllowVerticalMove = value;
            }
        }

        /// <summary>
        /// These are the rectangles supplied by the caller, not values recomputed from the drag
        /// point.
        /// </summary>
        public PdfVisualRectangle OldPosition
        {
            get { return m_OldPosition; }
        }

        public PdfVisualRectangle NewPosition
        {
            get { return m_NewPosition; }
        }
    }
}
