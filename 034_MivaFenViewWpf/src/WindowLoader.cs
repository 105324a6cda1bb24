using System.Windows;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Panning mode: dragging with the left button scrolls the view by the pointer movement.
    /// </summary>
    internal class WindowLoader : InteractionAssistant
    {
        private bool m_CanPan;
        private Point m_PointerPosition;

        internal WindowLoader(PdfDocumentView formHandler)
            : base(formHandler)
        {
            m_CanPan = false;
        }

        internal override bool CanHandleMouse(Point p, MouseButton b)
        {
            // Returns true for every button.
            return true;
        }

        internal override void OnMouseDown(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
            if (m == MouseButton.Left)
            {
                m_CanPan = true;
                m_PointerPosition = p;
            }
        }

        /// <summary>
        /// Each move scrolls by the change since the last event, then resets the reference point,
        /// so the offsets do not add up. For example, moving from (10,10) to (15,12) scrolls by
        /// (5,2).
        /// </summary>
        internal override void OnMouseMove(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {                                    
            if (m_CanPan)
            {                
                double xOffset = p.X - m_PointerPosition.X;
                double yOffset = p.Y - m_PointerPosition.Y;

                documentView.TogglePlugin(xOffset, yOffset);
                m_PointerPosition = p;
            }
        }

        internal override void OnMouseUp(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
            // Any release ends panning, whichever button it is.
            m_CanPan = false;
        }
    }
}
