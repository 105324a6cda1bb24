namespace MivaFen.View.Wpf
{
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Display model interface.
    /// </summary>
    internal interface DomainSet
    {
        /// <summary>
        /// Gets UI synchronization context.
        /// </summary>
        SynchronizationContext UISyncContext
        {
            get;
        }

        /// <summary>
        /// Gets or sets PDF document.
        /// </summary>
        PdfVisualDocument Document
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets zoom level (ex.: 115).
        /// </summary>
        int Zoom
        {
            get;
            set;
        }

        /// <summary>
        /// Gets scaled zoom level.
        /// </summary>
        int ScaledZoom
        {
            get;
        }

        /// <summary>
        /// Gets value indicating screen dpi.
        /// </summary>
        double ScreenDpi 
        {
            get;
        }

        /// <summary>
        /// Gets value indicating dpi that should be used for rendering.
        /// </summary>
        double ActiveDpi
        {
            get;
        }

        /// <summary>
        /// Gets value indicating current document id.
        /// </summary>
        int DocumentID
        {
            get;
        }

        /// <summary>
        /// Exposed as object, so callers must cast to the concrete logger type.
        /// </summary>
        object Logger
        {
            get;
        }

        object ExtraData
        {
            get;
        }

        Size AvailableClientSize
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

        /// <summary>
        /// ControlSite casts this to FormEventArgs without a null check, so any other handler type
        /// makes the drag handlers throw.
        /// </summary>
        object ActiveInteractionHandler { get; }

        bool ShowAnnotations { get; set; }

        bool ShowFormFields { get; set; }

        int GetPageIndex(object displayedPage);

        void LoadNewDocument();

        void DeletePageWithEvents(PdfVisualPage visualPage);

        void ClearDocument(bool resetPageNumber);

        /// <summary>
        /// Indicates all pending rendering tasks are completed.
        /// </summary>
        void RenderingRequestsCompleted();

        void OnPageRenderingStarted(int pageNumber);

        void OnPageRenderingCompleted(int pageNumber);

        void OnPageRenderingCancelled(int pageNumber);

        void ExecuteDocumentChange(object changeData);

        /// <summary>
        /// The drag handlers apply this after WPF's PointToScreen, so it takes points that are
        /// already in screen coordinates.
        /// </summary>
        Point PointToScreenEx(Point point);

        Point PointFromScreenEx(Point point);

        /// <summary>
        /// Convert size to integer value using adjustment of device to scren ratio.
        /// </summary>
        int AdjustSizeWithScreenDpi(double size);
    }
}
