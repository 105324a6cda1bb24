using MivaFen.View.Annotations;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class MenuQueue : AnnotationElement
    {
        internal MenuQueue(PdfVisualFreeTextAnnotation square, PageContainer page) : base(square, page)
        {
        }

        /// <summary>
        /// Returns 0xff while unlocked and 0 while locked.
        /// </summary>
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
