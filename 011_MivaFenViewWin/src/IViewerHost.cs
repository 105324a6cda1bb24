/*
 * Declares what a viewer control offers to the code that works with it: its UI synchronization
 * context, the current document with its identifier, zoom and DPI readings, the available client
 * size, and flags for showing annotations and form fields. It also declares methods to load, clear
 * or edit the document and to report page rendering progress.
 */
using System.Threading;

namespace MivaFen.View.Win
{
    internal interface IViewerHost
    {
        /// <summary>
        /// The SynchronizationContext of the control's UI thread, through which work started
        /// elsewhere can be posted back to the control.
        /// </summary>
        SynchronizationContext UISyncContext
        {
            get;
        }

        PdfVisualDocument Document 
        {
            get;
            set;
        }

        int Zoom
        {
            get;
            set;
        }

        int ScaledZoom
        {
            get;
        }

        double ScreenDpi
        {
            get;
        }

        double ActiveDpi
        {
            get;
        }

        int DocumentID
        {
            get;
        }

        object ExtraData
        {
            get;
        }

        object Logger
        {
            get;
        }

        System.Drawing.Size AvailableClientSize
        {
            get;
        }

        object TileManager
        {
            get;
        }

        object VisiblePages
        {
            get;
        }

        object Pages
        {
            get;
        }

        object ActiveInteractionHandler
        {
            get;
        }

        bool ShowAnnotations
        {
            get;
            set;
        }

        bool ShowFormFields
        {
            get;
            set;
        }

        bool IsControlDisposed
        {
            get;
        }

        int GetPageIndex(object displayedPage);

        System.Drawing.Graphics CreateControlGraphics();

        void LoadNewDocument();

        void DeletePageWithEvents(PdfVisualPage visualPage);

        void ClearDocument(bool resetPageNumber);

        object GetAnnotationResizeAdorner(int enabledHandles);

        void RenderingRequestsCompleted();

        void OnPageRenderingStarted(int pageNumber);

        void OnPageRenderingCompleted(int pageNumber);

        void OnPageRenderingCancelled(int pageNumber);

        void ExecuteDocumentChange(object changeData);
    }
}
