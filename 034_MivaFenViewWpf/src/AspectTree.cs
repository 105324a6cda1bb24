using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class AspectTree : AnnotationElement
    {
        internal AspectTree(PdfVisualTextAnnotation square, PageContainer page) : base(square, page)
        {
        }

        /// <summary>
        /// Always 0, whether the annotation is locked or not.
        /// </summary>
        internal override int GetResizableMask()
        {
            return 0;
        }
    }
}
