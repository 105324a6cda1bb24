/*
 * Passes ViewSettings.urlInitialized, with the given page and page index, to WindowAttribute.
 */
namespace MivaFen.View.Win
{
    internal class PackageService : WindowAttribute
    {
        internal PackageService(PdfVisualPage page, int pageIndex)
            : base(ViewSettings.urlInitialized, page, pageIndex)
        {
        }
    }
}
