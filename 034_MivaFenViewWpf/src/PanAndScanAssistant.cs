/*
 * Lets the user drag the document with the left mouse button. A press records the pointer position
 * and arms panning. Each move scrolls the view by the distance moved since the last event, then
 * stores the new position. Any release disarms panning.
 */
using System.Windows;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class PanAndScanAssistant : InteractionAssistant
    {
        private bool m_CanPan;
        private Point m_PointerPosition;

        internal PanAndScanAssistant(PdfDocumentView formHandler)
            : base(formHandler)
        {
            m_CanPan = false;
        }

        /// <summary>
        /// Returns true for every point and button.
        /// </summary>
        internal override bool CanHandleMouse(Point point, MouseButton button)
        {
            return true;
        }

        internal override void OnMouseDown(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (button == MouseButton.Left)
            {
                m_CanPan = true;
                m_PointerPosition = viewPoint;
            }
        }

        internal override void OnMouseMove(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {                                    
            if (m_CanPan)
            {                
                // Deltas are incremental, not measured from the press point: a move from (100,50)
                // to (110,45) calls ScrollBy(10,-5).
                double xOffset = viewPoint.X - m_PointerPosition.X;
                double yOffset = viewPoint.Y - m_PointerPosition.Y;

                documentView.ScrollBy(xOffset, yOffset);
                // Storing the new position keeps the next move from scrolling by the same distance
                // twice.
                m_PointerPosition = viewPoint;
            }
        }

        internal override void OnMouseUp(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {
            m_CanPan = false;
        }
    }
}
