using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class MenuQueue : ResourceTable
    {
        internal MenuQueue(PdfVisualFreeTextAnnotation square, PageContainer page) : base(square, page)
        {
        }

        /// <summary>
        /// Returns 0xff while unlocked and 0 while locked.
        /// </summary>
        internal override int ConnectClient()
        {
            if (!currentKeywords.Annotation.Locked)
            {
                return 0xff;
            }
            return 0;
        }
    }
}
