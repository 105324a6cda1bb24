/*
 * Page element for a rubber stamp annotation. Its only own rule is the resize mask, which is first
 * chosen from the proportional-resize flag and then replaced by 0 when the annotation is locked.
 */
using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class RubberStampAnnotationElement : AnnotationElement
    {
        internal RubberStampAnnotationElement(PdfVisualRubberStampAnnotation annotation, PageContainer page) : base(annotation, page)
        {
        }

        internal override int GetResizableMask()
        {
            int _flag = 0xff;
            // SupportsProportionalResize narrows 0xff to 0xAA. A locked stamp still gets 0.
            if (visualAnnotation.SupportsProportionalResize) { _flag = 0xAA; }
            if (!visualAnnotation.Annotation.Locked)
            {
                return _flag;
            }
            return 0;
        }
    }
}
