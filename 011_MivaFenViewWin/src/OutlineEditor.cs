/*
 * Viewer contract used by UI helpers such as PartitionFactory. It exposes the loaded document,
 * zoom and DPI values, page collections, and callbacks for when page rendering starts, completes
 * or is cancelled. Many members are typed Object, so callers cast them to concrete types.
 */
using System;
using MivaFen;
using System.Drawing;
using System.Threading;
using System.Collections.Concurrent;

namespace MivaFen.View.Win
{
    internal interface OutlineEditor
    {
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

        /// <summary>
        /// PartitionFactory casts this to List&lt;ProcessService&gt; and compares its Count with
        /// the number of selected pages.
        /// </summary>
        Object Pages { get; }

        Object ActiveInteractionHandler { get; }

        bool ShowAnnotations { get; set; }
        bool ShowFormFields { get; set; }

        bool IsControlDisposed { get; }

        int GetPageIndex(Object displayedPage);

        Graphics CreateControlGraphics();

        void LoadNewDocument();
        /// <summary>
        /// PartitionFactory calls this once per selected page, after reversing the selection array.
        /// </summary>
        void DeletePageWithEvents(PdfVisualPage visualPage);
        void ClearDocument(bool resetPageNumber);

        Object GetAnnotationResizeAdorner(int enabledHandles);

        void RenderingRequestsCompleted();

        void OnPageRenderingStarted(int pageNumber);
        void OnPageRenderingCompleted(int pageNumber);
        void OnPageRenderingCancelled(int pageNumber);

        /// <summary>
        /// The changes to the document, notifying the viewer about them to perform required actions/change viewer state
        /// </summary>
        /// <param name="changeData">The object that contains change data</param>
        void ExecuteDocumentChange(Object changeData);
    }
}
