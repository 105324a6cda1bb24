using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class ComponentLoader : AnnotationElement
    {
        internal ComponentLoader(PdfVisualRubberStampAnnotation square, PageContainer page) : base(square, page)
        {
        }

        internal override int GetResizableMask()
        {
            int _flag = 0xff;
            // UnregisterTreeNode narrows 0xff to 0xAA. A locked stamp still gets 0.
            if (visualAnnotation.UnregisterTreeNode) { _flag = 0xAA; }
            if (!visualAnnotation.Annotation.Locked)
            {
                return _flag;
            }
            return 0;
        }
    }
}
