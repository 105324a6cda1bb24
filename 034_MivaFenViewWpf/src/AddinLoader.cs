using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class AddinLoader : ResourceTable
    {
        internal AddinLoader(PdfVisualSquareAnnotation square, PageContainer page) : base(square, page)
        {
        }

        internal override int ConnectClient()
        {
            // Returns 0xff while unlocked and 0 while locked.
            if (!currentKeywords.Annotation.Locked)
            {
                return 0xff;
            }
            return 0;
        }
    }
}
