/*
 * A QueueSerializer for one page whose service is always PageService.valuesSet.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class PageOptions : QueueSerializer
    {
        internal PageOptions(PdfVisualPage page, int index)
            : base(PageService.valuesSet, page, index)
        {
        }
    }
}
