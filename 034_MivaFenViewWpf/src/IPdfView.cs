/*
 * Interface through which viewer-side code reaches the WPF view. It exposes the UI synchronization
 * context, the visual document, zoom and DPI values, the page collections and tile manager,
 * per-page rendering callbacks keyed by page number, and conversion of points to and from screen
 * coordinates. Several members are typed as object, so callers must cast them to whatever concrete
 * type the implementing view supplies.
 */
using System.Windows;
namespace MivaFen.View.Wpf
{
    internal interface IPdfView
    {
        System.Threading.SynchronizationContext UISyncContext { get; }

        PdfVisualDocument Document { get; set; }

        int Zoom { get; set; }

        int ScaledZoom { get; }

        double ScreenDpi { get; }

        double ActiveDpi { get; }

        int DocumentID { get; }

        object Logger { get; }

        object ExtraData { get; }

        Size AvailableClientSize { get; }

        object TileManager { get; }

        object VisiblePages { get; }

        object Pages { get; }

        object ActiveInteractionHandler { get; }

        bool ShowAnnotations { get; set; }

        bool ShowFormFields { get; set; }

        int GetPageIndex(object displayedPage);

        void LoadNewDocument();

        void DeletePageWithEvents(PdfVisualPage visualPage);

        void ClearDocument(bool resetPageNumber);

        void RenderingRequestsCompleted();

        void OnPageRenderingStarted(int pageNumber);

        void OnPageRenderingCompleted(int pageNumber);

        void OnPageRenderingCancelled(int pageNumber);

        void ExecuteDocumentChange(object changeData);

        Point PointToScreenEx(Point point);

        Point PointFromScreenEx(Point point);

        int AdjustSizeWithScreenDpi(double size);
    }
}
