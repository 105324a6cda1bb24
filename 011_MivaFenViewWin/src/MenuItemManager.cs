namespace MivaFen.View.Win
{
  using System.Threading;
  using System.Drawing;

  /// <summary>
  /// Contract the viewer control exposes to its helper components, so helpers reach zoom,
  /// resolution, pages and events without depending on the concrete control.
  /// </summary>
  internal interface MenuItemManager
  {
    /// <summary>
    /// Helpers post work back through this context so that control and event access stays on the UI
    /// thread.
    /// </summary>
    SynchronizationContext UISyncContext { get; }

    PdfVisualDocument Document { get; set; }

    /// <summary>
    /// Gets or sets zoom factor as multiple of 100.
    /// </summary>
    int Zoom { get; set; }

    int ScaledZoom { get; }

    double ScreenDpi { get; }

    double ActiveDpi { get; }

    int DocumentID { get; }

    object ExtraData { get; }

    object Logger { get; }

    Size AvailableClientSize { get; }

    object TileManager { get; }

    object VisiblePages { get; }

    object Pages { get; }

    object ActiveInteractionHandler { get; }

    bool ShowAnnotations { get; set; }

    bool ShowFormFields { get; set; }

    /// <summary>
    /// Check this before posting to UISyncContext or calling CreateControlGraphics, since the
    /// control may already be gone.
    /// </summary>
    bool IsControlDisposed { get; }

    int GetPageIndex(object displayedPage);

    Graphics CreateControlGraphics();

    void LoadNewDocument();

    void DeletePageWithEvents(PdfVisualPage visualPage);

    /// <summary>
    /// The flag chooses whether the current page number is reset as well.
    /// </summary>
    void ClearDocument(bool resetPageNumber);

    object GetAnnotationResizeAdorner(int enabledHandles);

    /// <summary>
    /// Reports that the outstanding rendering requests have finished, separately from the per-page
    /// notifications below.
    /// </summary>
    void RenderingRequestsCompleted();

    /// <summary>
    /// Raise event when page rendering is starting.
    /// </summary>
    /// <param name="pageNumber">Page number.</param>
    void OnPageRenderingStarted(int pageNumber);

    /// <summary>
    /// Raise event when page rendering is complete.
    /// </summary>
    /// <param name="pageNumber">Page number.</param>
    void OnPageRenderingCompleted(int pageNumber);

    /// <summary>
    /// Raise event when page rendering is cancelled.
    /// </summary>
    /// <param name="pageNumber">Page number.</param>
    void OnPageRenderingCancelled(int pageNumber);

    void ExecuteDocumentChange(object changeData);
  }
}
