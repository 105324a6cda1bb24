using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Page element for a square annotation. Its only rule is the resize mask: every handle (0xff)
    /// while unlocked, and none (0) when locked.
    /// </summary>
    internal class SquareAnnotationElement : AnnotationElement
    {
        internal SquareAnnotationElement(PdfVisualSquareAnnotation square, PageContainer page) : base(square, page)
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
