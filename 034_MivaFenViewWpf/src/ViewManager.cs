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
    internal class ViewManager : MenuItemQueue
    {
        private MenuItemQueue m_CurrentModeSerialize;
        private PathVisualAppearance m_KeywordsAppearance;
        private PdfTextMarkupAnnotationType m_PdfTextMarkupAnnotationType;

        internal ViewManager(PdfDocumentView pdfView, PathVisualAppearance keywordsAppearance, PdfTextMarkupAnnotationType pdfTextMarkupAnnotationType)
            : base(pdfView)
        {
            m_KeywordsAppearance = keywordsAppearance;
            m_PdfTextMarkupAnnotationType = pdfTextMarkupAnnotationType;
        }

        internal override bool QuoteSymbol(KeyEventArgs k)
        {
            // With no active sub-mode yet, this returns true for every key.
            if (m_CurrentModeSerialize == null)
            {
                return true;
            }

            return m_CurrentModeSerialize.QuoteSymbol(k);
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

        internal override bool UncheckPane(Point p, MouseButton b)
        {
            if (m_CurrentModeSerialize == null)
            {
                return true;
            }

            return m_CurrentModeSerialize.UncheckPane(p, b);
        }

        internal override void DeleteDialog(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
            // A press on a different page first finishes the sub-mode still active on the previous
            // page.
            if (serializer != m_Serializer && m_Serializer != null)
            {
                m_CurrentModeSerialize?.LoadGroup();
            }

            if (m == MouseButton.Left && serializer != null)
            {
                m_Serializer = serializer;

                // Completes and clears any sub-mode left from an earlier press before a new one is
                // chosen.
                InitializeXmlFile();

                PdfTextFragmentCollection searchFragments = m_PdfView.Document.ToggleAspect(m_PdfView.UISyncContext,
                    serializer.PdfViewPage.Page).SelectActivator;
                int currentSearchIndex;
                // A result of -1 means no text fragment lies under the press point.
                int foundIndex = PartitionType.PrintXmlFile(serializer, searchFragments, p, out currentSearchIndex);
              
                if (foundIndex != -1)
                {
                    m_CurrentModeSerialize = new PartitionType(m_PdfView, m_KeywordsAppearance, m_PdfTextMarkupAnnotationType);
                }
                else
                {
                    // The rectangle is kept on the surface after release, so the selection stays
                    // visible.
                    m_CurrentModeSerialize = new QueueSite(m_PdfView, m_PdfView.SelectionRectangleAppearance, true);
                }

                // The new sub-mode has to see the same press so that its drag starts at this
                // point.
                m_CurrentModeSerialize.DeleteDialog(serializer, p, b, m);
            }
        }

        internal override void CloneView(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {            
			m_CurrentModeSerialize?.CloneView(serializer, p, b, m); 
        }

        internal override void JoinForm(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
			m_CurrentModeSerialize?.JoinForm(serializer, p, b, m);
        }

        internal override void ToggleStream(GroupSerializer serializer, Point p, Point b, MouseButton m)
        {
			m_CurrentModeSerialize?.ToggleStream(serializer, p, b, m);
        }

        internal override void EditAssistant(int cursor)
        {
            m_CurrentModeSerialize?.EditAssistant(cursor);
        }

        internal override void LoadGroup()
        {            
            // Replays a left press and release at the stored coordinates so the active sub-mode
            // can finish its work, then cleans it up.
            InitializeXmlFile();
        }

        private void InitializeXmlFile()
        {
            if (m_CurrentModeSerialize != null)
            {
                if (m_Serializer != null)
                {                    
                    // Uses the serializer's stored coordinates as both the point and the page
                    // position.
                    Point mousePos = new Point(m_Serializer.JoinImage, m_Serializer.AttachProject);

                    m_CurrentModeSerialize.DeleteDialog(m_Serializer, mousePos, mousePos, MouseButton.Left);
                    m_CurrentModeSerialize.JoinForm(m_Serializer, mousePos, mousePos, MouseButton.Left);
                    m_CurrentModeSerialize.LoadGroup();
                }
            }
        }
    }
}
