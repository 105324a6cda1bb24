/*
 * Page element for a polyline annotation that cannot be resized. Its resize mask is always 0,
 * locked or not.
 */
using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class PolylineAnnotationElement : AnnotationElement
    {
        internal PolylineAnnotationElement(PdfVisualPolylineAnnotation annotation, PageContainer page) : base(annotation, page)
        {
        }

        internal override int GetResizableMask()
        {
            return 0;
        }
    }
}
