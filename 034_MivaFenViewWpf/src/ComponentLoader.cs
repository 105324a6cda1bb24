using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class ComponentLoader : ResourceTable
    {
        internal ComponentLoader(PdfVisualRubberStampAnnotation square, PageContainer page) : base(square, page)
        {
        }

        internal override int ConnectClient()
        {
            int _flag = 0xff;
            // UnregisterTreeNode narrows 0xff to 0xAA. A locked stamp still gets 0.
            if (currentKeywords.UnregisterTreeNode) { _flag = 0xAA; }
            if (!currentKeywords.Annotation.Locked)
            {
                return _flag;
            }
            return 0;
        }
    }
}
