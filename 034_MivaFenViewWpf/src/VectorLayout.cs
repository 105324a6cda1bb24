/*
 * A PageSite for one page, passing VectorEventArgs.colorHandle to its base.
 */
namespace MivaFen.View.Wpf {
    internal class VectorLayout : PageSite {
        internal VectorLayout(PdfVisualPage visualPage, int pageIndex)
            : base(VectorEventArgs.colorHandle, visualPage, pageIndex) {
        }
    }
}
