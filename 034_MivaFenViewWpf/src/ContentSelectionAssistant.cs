using System.Windows;
using System.Windows.Input;

using MivaFen.Annotations;
using MivaFen.Content;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Selection mode that picks its behavior when the drag starts: text highlighting if the press
    /// lands on a text fragment, otherwise a rectangle selection.
    /// </summary>
    internal class ContentSelectionAssistant : InteractionAssistant
    {
        private InteractionAssistant m_CurrentMode;
        private PathVisualAppearance m_SelectionAppearance;
        private PdfTextMarkupAnnotationType m_PdfTextMarkupAnnotationType;

        internal ContentSelectionAssistant(PdfDocumentView pdfView, PathVisualAppearance selectionAppearance, PdfTextMarkupAnnotationType pdfTextMarkupAnnotationType)
            : base(pdfView)
        {
            m_SelectionAppearance = selectionAppearance;
            m_PdfTextMarkupAnnotationType = pdfTextMarkupAnnotationType;
        }

        internal override bool OnKeyDown(KeyEventArgs k)
        {
            // With no active sub-mode yet, this returns true for every key.
            if (m_CurrentMode == null)
            {
                return true;
            }

            return m_CurrentMode.OnKeyDown(k);
        }

        internal void RaiseTextSelect(Point start, Point end)
        {
            TextSelectionAssistant textSelection = m_CurrentMode as TextSelectionAssistant;

            if (textSelection == null)
            {
                return;
            }

            textSelection.RaiseTextSelect(start, end);
        }

        internal override bool CanHandleMouse(Point point, MouseButton button)
        {
            if (m_CurrentMode == null)
            {
                return true;
            }

            return m_CurrentMode.CanHandleMouse(point, button);
        }

        internal override void OnMouseDown(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {
            // A press on a different page first finishes the sub-mode still active on the previous
            // page.
            if (pdfPage != pageContainer && pageContainer != null)
            {
                m_CurrentMode?.Deactivate();
            }

            if (button == MouseButton.Left && pdfPage != null)
            {
                pageContainer = pdfPage;

                // Completes and clears any sub-mode left from an earlier press before a new one is
                // chosen.
                FinishCurrentMode();

                PdfTextFragmentCollection searchFragments = documentView.Document.RequestPageRender(documentView.UISyncContext,
                    pdfPage.VisualPage.Page).TextFragments;
                int currentSearchIndex;
                // A result of -1 means no text fragment lies under the press point.
                int foundIndex = TextSelectionAssistant.FindFragmentAt(pdfPage, searchFragments, viewPoint, out currentSearchIndex);
              
                if (foundIndex != -1)
                {
                    m_CurrentMode = new TextSelectionAssistant(documentView, m_SelectionAppearance, m_PdfTextMarkupAnnotationType);
                }
                else
                {
                    // The rectangle is kept on the surface after release, so the selection stays
                    // visible.
                    m_CurrentMode = new RectangleSelectionAssistant(documentView, documentView.SelectionRectangleAppearance, true);
                }

                // The new sub-mode has to see the same press so that its drag starts at this
                // point.
                m_CurrentMode.OnMouseDown(pdfPage, viewPoint, pagePoint, button);
            }
        }

        internal override void OnMouseMove(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {            
			m_CurrentMode?.OnMouseMove(pdfPage, viewPoint, pagePoint, button); 
        }

        internal override void OnMouseUp(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {
			m_CurrentMode?.OnMouseUp(pdfPage, viewPoint, pagePoint, button);
        }

        internal override void OnMouseLeave(PageContainer pdfPage, Point viewPoint, Point pagePoint, MouseButton button)
        {
			m_CurrentMode?.OnMouseLeave(pdfPage, viewPoint, pagePoint, button);
        }

        internal override void OnZoomChanged(int newZoom)
        {
            m_CurrentMode?.OnZoomChanged(newZoom);
        }

        internal override void Deactivate()
        {            
            // Replays a left press and release at the stored coordinates so the active sub-mode
            // can finish its work, then cleans it up.
            FinishCurrentMode();
        }

        private void FinishCurrentMode()
        {
            if (m_CurrentMode != null)
            {
                if (pageContainer != null)
                {                    
                    // Uses the page's stored coordinates as both the point and the page
                    // position.
                    Point mousePos = new Point(pageContainer.Left, pageContainer.Top);

                    m_CurrentMode.OnMouseDown(pageContainer, mousePos, mousePos, MouseButton.Left);
                    m_CurrentMode.OnMouseUp(pageContainer, mousePos, mousePos, MouseButton.Left);
                    m_CurrentMode.Deactivate();
                }
            }
        }
    }
}
