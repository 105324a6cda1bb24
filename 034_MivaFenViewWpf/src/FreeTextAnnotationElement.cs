/*
 * Page element for a free text annotation. Its only rule is the resize mask: every handle (0xff)
 * while unlocked, and none (0) when the annotation is locked.
 */
using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class FreeTextAnnotationElement : AnnotationElement
    {
        internal FreeTextAnnotationElement(PdfVisualFreeTextAnnotation annotation, PageContainer page) : base(annotation, page)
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
    }
}
