/*
 * Declares the contract a PDF document view offers to the rest of the viewer: the UI
 * synchronization context, the visual document, zoom and DPI values, page collections and the
 * interaction handler, plus callbacks for the page rendering lifecycle and document changes.
 */
using System;
using System.Threading;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal interface IPdfDocumentView
    {
        SynchronizationContext UISyncContext { get; }

        PdfVisualDocument Document { get; set; }

        int Zoom { get; set; }

        int ScaledZoom { get; }

        double ScreenDpi { get; }

        double ActiveDpi { get; }

        int DocumentID { get; }

        Object Logger { get; }
        Object ExtraData { get; }

        Size AvailableClientSize { get; }

        Object TileManager { get; }
        Object VisiblePages { get; }
        Object Pages { get; }

        Object ActiveInteractionHandler { get; }

        Boolean ShowAnnotations { get; set; }

        Boolean ShowFormFields { get; set; }

        int GetPageIndex(Object displayedPage);

        void LoadNewDocument();

        void DeletePageWithEvents(PdfVisualPage visualPage);

        void ClearDocument(bool resetPageNumber);

        void RenderingRequestsCompleted();

        void OnPageRenderingStarted(int pageNumber);

        void OnPageRenderingCompleted(int pageNumber);

        void OnPageRenderingCancelled(int pageNumber);

        void ExecuteDocumentChange(Object changeData);

        /// <summary>
        /// PointToScreenEx and PointFromScreenEx are the paired conversions between view
        /// coordinates and screen coordinates.
        /// </summary>
        Point PointToScreenEx(Point point);

        Point PointFromScreenEx(Point point);

        int AdjustSizeWithScreenDpi(double size);
    }
}
