/*
 * Describes what a host control exposes: UI synchronization context, current document, zoom and
 * DPI values, available client size, toggles for annotations and form fields, and callbacks for
 * page rendering start, completion and cancellation. Several members are typed as Object, so
 * callers must cast them to the concrete types they expect.
 */
using System;
using System.Threading;
using System.Drawing;
using MivaFen.Render.Win;

namespace MivaFen.View.Win
{
    internal interface QueueDesigner {

        SynchronizationContext UISyncContext { get; }
        PdfVisualDocument Document { get; set; }
        int Zoom { get; set; }
        int ScaledZoom { get; }
        double ScreenDpi { get; }
        double ActiveDpi { get; }
        int DocumentID { get; }
        Object ExtraData { get; }
        Object Logger { get; }
        Size AvailableClientSize { get; }
        Object TileManager { get; }
        Object VisiblePages { get; }
        Object Pages { get; }
        Object ActiveInteractionHandler { get; }
        bool ShowAnnotations { get; set; }
        bool ShowFormFields { get; set; }
        bool IsControlDisposed { get; }

        int GetPageIndex(Object displayedPage);
        Graphics CreateControlGraphics();
        void LoadNewDocument();
        void DeletePageWithEvents(PdfVisualPage visualPage);
        void ClearDocument(bool resetPageNumber);
        Object GetAnnotationResizeAdorner(int enabledHandles);
        void RenderingRequestsCompleted();
        void OnPageRenderingStarted(int pageNumber);
        void OnPageRenderingCompleted(int pageNumber);
        void OnPageRenderingCancelled(int pageNumber);
        void ExecuteDocumentChange(Object changeData);
    }
}
