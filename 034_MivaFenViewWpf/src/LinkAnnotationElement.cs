/*
 * Page element for a link annotation. It can be resized by every handle (0xff) unless locked, and
 * it is drawn through its own LinkAnnotationView.
 */
using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class LinkAnnotationElement : AnnotationElement
    {
        internal LinkAnnotationElement(PdfVisualLinkAnnotation annotation, PageContainer page) : base(annotation, page)
        {
        }

        internal override int GetResizableMask()
        {
            if (!visualAnnotation.Annotation.Locked)
            {
                return 0xff;
            }
            return 0;
        }

        internal override AnnotationView CreateView() => new LinkAnnotationView(this);
    }
}
