/*
 * Base element for form field widgets, which CheckWidgetAnnotationElement extends. Widgets can be
 * resized by every handle (0xff) unless the annotation is locked.
 */
using System.Windows;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    internal class WidgetAnnotationElement : AnnotationElement
    {
        internal WidgetAnnotationElement(PdfVisualFieldWidget widget, PageContainer page) : base(widget, page)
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
