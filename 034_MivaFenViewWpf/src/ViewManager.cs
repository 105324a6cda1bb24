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
    internal class ViewManager : InteractionAssistant
    {
        private InteractionAssistant m_CurrentModeSerialize;
        private PathVisualAppearance m_KeywordsAppearance;
        private PdfTextMarkupAnnotationType m_PdfTextMarkupAnnotationType;

        internal ViewManager(PdfDocumentView pdfView, PathVisualAppearance keywordsAppearance, PdfTextMarkupAnnotationType pdfTextMarkupAnnotationType)
            : base(pdfView)
        {
            m_KeywordsAppearance = keywordsAppearance;
            m_PdfTextMarkupAnnotationType = pdfTextMarkupAnnotationType;
        }

        internal override bool OnKeyDown(KeyEventArgs k)
        {
            // With no active sub-mode yet, this returns true for every key.
            if (m_CurrentModeSerialize == null)
            {
                return true;
            }

            return m_CurrentModeSerialize.OnKeyDown(k);
        }

        internal void AddMenuItem(Point width, Point position)
        {
            PartitionType searchSerializer = m_CurrentModeSerialize as PartitionType;

            if (searchSerializer == null)
            {
                return;
            }

            searchSerializer.AddMenuItem(width, position);
        }

        internal override bool CanHandleMouse(Point p, MouseButton b)
        {
            if (m_CurrentModeSerialize == null)
            {
                return true;
            }

            return m_CurrentModeSerialize.CanHandleMouse(p, b);
        }

        internal override void OnMouseDown(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
            // A press on a different page first finishes the sub-mode still active on the previous
            // page.
            if (serializer != pageContainer && pageContainer != null)
            {
                m_CurrentModeSerialize?.Deactivate();
            }

            if (m == MouseButton.Left && serializer != null)
            {
                pageContainer = serializer;

                // Completes and clears any sub-mode left from an earlier press before a new one is
                // chosen.
                InitializeXmlFile();

                PdfTextFragmentCollection searchFragments = documentView.Document.RequestPageRender(documentView.UISyncContext,
                    serializer.OrderTeltanex.Page).TextFragments;
                int currentSearchIndex;
                // A result of -1 means no text fragment lies under the press point.
                int foundIndex = PartitionType.PrintXmlFile(serializer, searchFragments, p, out currentSearchIndex);
              
                if (foundIndex != -1)
                {
                    m_CurrentModeSerialize = new PartitionType(documentView, m_KeywordsAppearance, m_PdfTextMarkupAnnotationType);
                }
                else
                {
                    // The rectangle is kept on the surface after release, so the selection stays
                    // visible.
                    m_CurrentModeSerialize = new QueueSite(documentView, documentView.SelectionRectangleAppearance, true);
                }

                // The new sub-mode has to see the same press so that its drag starts at this
                // point.
                m_CurrentModeSerialize.OnMouseDown(serializer, p, b, m);
            }
        }

        internal override void OnMouseMove(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {            
			m_CurrentModeSerialize?.OnMouseMove(serializer, p, b, m); 
        }

        internal override void OnMouseUp(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
			m_CurrentModeSerialize?.OnMouseUp(serializer, p, b, m);
        }

        internal override void OnMouseLeave(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
			m_CurrentModeSerialize?.OnMouseLeave(serializer, p, b, m);
        }

        internal override void OnZoomChanged(int cursor)
        {
            m_CurrentModeSerialize?.OnZoomChanged(cursor);
        }

        internal override void Deactivate()
        {            
            // Replays a left press and release at the stored coordinates so the active sub-mode
            // can finish its work, then cleans it up.
            InitializeXmlFile();
        }

        private void InitializeXmlFile()
        {
            if (m_CurrentModeSerialize != null)
            {
                if (pageContainer != null)
                {                    
                    // Uses the serializer's stored coordinates as both the point and the page
                    // position.
                    Point mousePos = new Point(pageContainer.JoinImage, pageContainer.AttachProject);

                    m_CurrentModeSerialize.OnMouseDown(pageContainer, mousePos, mousePos, MouseButton.Left);
                    m_CurrentModeSerialize.OnMouseUp(pageContainer, mousePos, mousePos, MouseButton.Left);
                    m_CurrentModeSerialize.Deactivate();
                }
            }
        }
    }
}
