/*
 * Base interaction tool that holds a path appearance for derived tools and exposes the annotation
 * being worked on through ActiveAnnotation, a plain get and set with no checks.
 */
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class AnnotationAssistant : InteractionAssistant
    {
        protected PathVisualAppearance m_Appearance;
        protected AnnotationElement m_ActiveAnnotation;

        internal AnnotationAssistant(PdfDocumentView view)
            : base(view)
        {
        }

        internal AnnotationElement ActiveAnnotation
        {
            get
            {
                return m_ActiveAnnotation;
            }
            set
            {
                m_ActiveAnnotation = value;
            }
        }
    }
}
