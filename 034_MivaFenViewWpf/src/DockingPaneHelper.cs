/*
 * Contract that a document view host implements for WPF rendering code. It exposes the UI thread's
 * SynchronizationContext, the loaded PdfVisualDocument, zoom and DPI values, page collections and
 * the active interaction handler. It also takes notices that page rendering started, completed or
 * was cancelled. It converts points to and from screen coordinates and scales a size by screen
 * DPI, returning a whole number.
 */
using System.Threading;
using System.Windows;

namespace MivaFen.View.Wpf
{
  internal interface DockingPaneHelper
  {
    SynchronizationContext UISyncContext { get; }

    PdfVisualDocument Document { get; set; }

    int Zoom { get; set; }

    int ScaledZoom { get; }

    double ScreenDpi { get; }

    double ActiveDpi { get; }

    int DocumentID { get;}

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
