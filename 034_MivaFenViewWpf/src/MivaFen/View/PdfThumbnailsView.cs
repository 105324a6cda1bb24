using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Input;
using MivaFen.View.Wpf;
using System.Windows.Documents;
using MivaFen.View.Layouts;
using MivaFen.Rendering.Core;
using System.Threading;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    /// <summary>
    /// Represents a Viewer that shows the pages thumbnails within a PdfDocumentView.
    /// </summary>
    public partial class PdfThumbnailsView : System.Windows.Controls.UserControl, System.IDisposable, IPdfView
    {
        /// <summary>
        /// Identifies the ShowAnnotations dependency property.
        /// </summary>
        public static DependencyProperty ShowAnnotationsProperty = DependencyProperty.Register(
           DockingPaneScope.BatchBuildMethod(5461), typeof(bool), typeof(PdfThumbnailsView),
           new FrameworkPropertyMetadata(true,
                   new PropertyChangedCallback(ShowAnnotationsAfterChange)));

        /// <summary>
        /// Identifies the ShowFormFields dependency property.
        /// </summary>
        public static DependencyProperty ShowFormFieldsProperty = DependencyProperty.Register(
           DockingPaneScope.BatchBuildMethod(5665), typeof(bool), typeof(PdfThumbnailsView),
           new FrameworkPropertyMetadata(true,
                   new PropertyChangedCallback(ShowFormFieldsAfterChange)));

        /// <summary>
        /// Event is raised after the level of zoom has changed.
        /// </summary>
        [Description("The event that is fired when the zoom has changed")]
        [Category("PDF")]
        public event EventHandler<EventArgs> ZoomChanged;

        /// <summary>
        /// Event is raised when the page number has changed.
        /// </summary>
        [Description("The event that is fired when the page number has changed")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageEventArgs> PageNumberChanged;

        /// <summary>
        /// Event is raised when a page has been clicked.
        /// </summary>
        [Category("PDF")]
        [Description("The event that is fired when a page has been clicked")]
        public event EventHandler<PdfVisualPageClickEventArgs> PageClick;

        /// <summary>
        /// Event is raised when a page has been double clicked.
        /// </summary>
        [Description("The event that is fired when a page has been double clicked")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageClickEventArgs> PageDoubleClick;

        /// <summary>
        /// Event is raised when a page context menu should be displayed. Raised on right click.
        /// </summary>
        [Description("The event that is fired when a page context menu should be displayed")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageClickEventArgs> PageContextMenu;

        /// <summary>
        /// Event is raised when a set of pages is about to be reordered using drag and drop.
        /// When the event is raised it is possible to cancel the operation by setting the Cancel property to true.
        /// </summary>
        [Category("PDF")]
        [Description("The event that is fired when a set of pages is about to be reordered using drag and drop operations")]
        public event EventHandler<PdfVisualPageReorderEventArgs> BeforePageReorder;

        /// <summary>
        /// Event is raised when a page has been reordered.
        /// </summary>
        [Description("The event that is fired after a set of pages has been reordered")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageReorderEventArgs> AfterPageReorder;

        /// <summary>
        /// Event is raised when a page is about to be deleted using the default page context menu.
        /// When the event is raised it is possible to cancel the operation by setting the AllowDelete property to false.
        /// </summary>
        [Description("The event that is fired when a page is about to be deleted using the default page context menu")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageDeleteEventArgs> BeforePageDelete;

        /// <summary>
        /// Event is raised after a page has been deleted.
        /// </summary>
        [Description("The event that is fired after a page has been deleted")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageDeleteEventArgs> AfterPageDelete;

        /// <summary>
        /// Event that notifies when the page content has started to be displayed.
        /// </summary>
        [Description("The event that is fired when a page begins to be displayed")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageEventArgs> PageRenderingStarted;

        /// <summary>
        /// Event that notifies when the page content for the page visible area has been displayed in full.
        /// </summary>
        [Description("The event that is fired when the page content for the page visible area is displayed in full")]
        [Category("PDF")]
        public event EventHandler<PdfVisualPageEventArgs> PageRenderingCompleted;

        /// <summary>
        /// Event that notifies when the page stops displaying content.
        /// </summary>
        [Category("PDF")]
        [Description("The event that is fired when the page stops displaying content")]
        public event EventHandler<PdfVisualPageEventArgs> PageRenderingCancelled;

        private PageHighlightAdorner currentPageAdorner;
        /// <summary>
        /// Device pixels, not device-independent units.
        /// </summary>
        private Size clientSize = new Size(0, 0);

        private static void ShowAnnotationsAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PdfThumbnailsView view = (PdfThumbnailsView)d;
            view.UpdateAnnotationsVisibility(true, (bool)e.NewValue);
        }

        /// <summary>
        /// Gets or sets a value that determines whether annotations are shown.
        /// </summary>
        [Category("PDF Annotations")]
        [DefaultValue(true)]
        [Description("Shows or hides the annotations")]
        public bool ShowAnnotations
        {
            get
            {
                return (bool)this.GetValue(ShowAnnotationsProperty);
            }

            set
            {
                this.SetValue(ShowAnnotationsProperty, value);
            }
        }

        /// <summary>
        /// Both properties default to true, so on a new control these sets raise no change
        /// callback.
        /// </summary>
        private void ResetAnnotationsVisibility()
        {
            ShowAnnotations = true;
            ShowFormFields = true;
        }

        /// <summary>
        /// Only pages in visiblePages are updated. annotations selects SetAnnotationsVisible; otherwise
        /// SetFieldsVisible is called.
        /// </summary>
        private void UpdateAnnotationsVisibility(bool annotations, bool visible)
        {
            foreach (PageContainer pageAppearance in visiblePages)
            {
                if (annotations)
                {
                    pageAppearance.SetAnnotationsVisible(visible);
                }
                else
                {
                    pageAppearance.SetFieldsVisible(visible);
                }
            }
        }

        /// <summary>
        /// Applies a change of the displayed document to the thumbnails.
        /// </summary>
        /// <param name="changeData">The change description.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExecuteDocumentChange(object changeData)
        {
            // changeData is cast to the type that matches its kind, and kinds that are not listed
            // are ignored.
            switch (((DocumentChange)changeData).ChangeType)
            {
                case DocumentChangeType.PageInserted:
                    OnPageInserted((PageChange)changeData);
                    break;
                case DocumentChangeType.PagesMoved:
                    OnPagesMoved((PageChange)changeData);
                    break;
                case DocumentChangeType.PageRemoved:
                    OnPageRemoved((PageChange)changeData);
                    break;
                case DocumentChangeType.PageRedraw:
                    RefreshPage(((PageRedrawChange)changeData).PageIndex);
                    break;
                case DocumentChangeType.firstVersion:
                case DocumentChangeType.outputInstance:
                case DocumentChangeType.PageSizeChanged:
                    RefreshPage(((PageChange)changeData).PageIndex);
                    break;
                case DocumentChangeType.AnnotationsAdded:
                    OnAnnotationsAdded((AnnotationChange)changeData);
                    break;
                case DocumentChangeType.AnnotationsMoved:
                    OnAnnotationsMoved((AnnotationChange)changeData, false);
                    break;
                case DocumentChangeType.AnnotationsResized:
                    OnAnnotationsMoved((AnnotationChange)changeData, true);
                    break;
                case DocumentChangeType.AnnotationsRemoved:
                    OnAnnotationsRemoved((AnnotationChange)changeData);
                    break;
                case DocumentChangeType.AnnotationsChanged:
                case DocumentChangeType.FieldStateChanged:
                    RefreshAnnotations((AnnotationChange)changeData);
                    break;
            }
        }

        /// <summary>
        /// Keeps pageAppearances and pageAppearanceMap in step with the document. change.PageIndex
        /// is the index of the inserted page.
        /// </summary>
        private void OnPageInserted(PageChange change)
        {
            PageContainer pageAppearance = new PageContainer(document.Pages[change.PageIndex], this);
            pageAppearances.Insert(change.PageIndex, pageAppearance);
            pageAppearanceMap[pageAppearance.VisualPage] = pageAppearance;

            // The order matters. Sizes are rebuilt first, the offset is clamped to them, the
            // scroll bars are set from the clamped offset, visibility is computed from the new
            // positions, and only then are viewers created or released for that visible set.
            RecomputeLayout();
            AlignContent();
            UpdateScrollBars();
            UpdateVisiblePages();
            UpdatePageViews(false);
        }

        /// <summary>
        /// Applies a page move from the document to pageAppearances. change.PageIndex is the
        /// target index in the list as it was before the move, and change.Pages lists the
        /// moved pages in their new order. Each of those pages must already be in
        /// pageAppearanceMap.
        /// </summary>
        private void OnPagesMoved(PageChange change)
        {
            int index = change.PageIndex;
            // An index equal to the count means the pages go to the end. The moved entries are
            // removed and then appended in the order of change.Pages.
            if (index == pageAppearances.Count)
            {
                foreach (PdfVisualPage page in change.Pages)
                {
                    pageAppearances.Remove(pageAppearanceMap[page]);
                }

                foreach (PdfVisualPage page in change.Pages)
                {
                    pageAppearances.Add(pageAppearanceMap[page]);
                }
            }
            else
            {
                // The target entry is captured before removal because removing moved entries ahead
                // of it shifts its index, so its position is looked up again afterwards. Example:
                // list A B C D, moving A to index 3 (before D): after removing A the list is B C
                // D, D is found at 2, and inserting A there gives B C A D.
                PageContainer target = pageAppearances[index];
                foreach (PdfVisualPage page in change.Pages)
                {
                    pageAppearances.Remove(pageAppearanceMap[page]);
                }

                index = pageAppearances.IndexOf(target);
                foreach (PdfVisualPage page in change.Pages)
                {
                    pageAppearances.Insert(index, pageAppearanceMap[page]);
                    // Incrementing keeps the moved pages together and in the given order.
                    index++;
                }
            }

            RecomputeLayout();
            AlignContent();
            UpdateScrollBars();
            UpdateVisiblePages();
            UpdatePageViews(false);
            // currentPageNumber is kept as an index, so after the move the adorner is rebuilt for
            // whichever page now holds that index when it is visible. Otherwise UpdatePageViews
            // attaches it once that page gets a viewer.
            RemoveCurrentPageAdorner();
            if (visiblePages.Contains(pageAppearances[currentPageNumber]))
            {
                AddCurrentPageAdorner(pageAppearances[currentPageNumber]);
            }
        }

        private void OnPageRemoved(PageChange change)
        {
            // This is compared before removal; afterwards PageIndex refers to the page that
            // followed.
            bool isCurrentPage = change.PageIndex == currentPageNumber;
            if (isCurrentPage)
            {
                // The adorner is removed while it still refers to the viewer of the removed page.
                RemoveCurrentPageAdorner();
            }

            PageContainer removedPage = pageAppearances[change.PageIndex];
            pageAppearances.RemoveAt(change.PageIndex);
            pageAppearanceMap.Remove(removedPage.VisualPage);

            // With no pages left there is nothing to lay out, so the display area is cleared.
            if (pageAppearances.Count == 0)
            {
                ClearDocument(true);
                return;
            }

            bool pageNumberChanged = false;
            // document.Pages no longer contains the removed page here, so a current index equal to
            // the new count is one past the end and is moved back by one. Example: 5 pages,
            // current index 4, last page removed: the count becomes 4 and the current index
            // becomes 3.
            if (currentPageNumber == document.Pages.Count)
            {
                currentPageNumber--;
                pageNumberChanged = true;
            }

            RecomputeLayout();
            AlignContent();
            UpdateScrollBars();
            UpdateVisiblePages();
            UpdatePageViews(false);

            // The adorner is restored here only when the page at the current index is visible.
            // Otherwise UpdatePageViews attaches it once that page gets a viewer.
            if (isCurrentPage && visiblePages.Contains(pageAppearances[currentPageNumber]))
            {
                AddCurrentPageAdorner(pageAppearances[currentPageNumber]);
            }

            // The event is raised only when the index had to move back, and only after the layout
            // is rebuilt.
            if (pageNumberChanged && PageNumberChanged != null)
            {
                PageNumberChanged(this, new PdfVisualPageEventArgs(pageAppearances[currentPageNumber].VisualPage, currentPageNumber));
            }
        }

        private void RefreshPage(int pageIndex)
        {
            PageContainer pageAppearance = pageAppearances[pageIndex];
            pageAppearance.ClearPendingTiles(0);
            tileManager.InvalidateTiles(pageAppearance.VisualPage.SequenceNumber);

            PageView viewer = pageAppearance.View as PageView;
            if (viewer != null)
            {
                viewer.ClearTiles();
            }

            RecomputeLayout();
            AlignContent();
            UpdateScrollBars();
            UpdateVisiblePages();
            UpdatePageViews(false);
        }

        private void OnAnnotationsAdded(AnnotationChange change)
        {
            // change.Annotations maps each new annotation to its final index in the page's
            // annotation list. Sorting lets placeholders be inserted in ascending order, so each
            // one lands at its final index. Example: existing [a, b] with new annotations at 0 and
            // 2: inserting at 0 gives [n, a, b], then inserting at 2 gives [n, a, n, b].
            int[] indices = new int[change.Annotations.Count];
            change.Annotations.Values.CopyTo(indices, 0);
            Array.Sort(indices);

            PageContainer pageAppearance = pageAppearances[change.PageIndex];
            List<AnnotationElement> annotations = pageAppearance.Overlays;
            PageView viewer = pageAppearance.View as PageView;
            // In the viewer's children the annotation elements start after TileCount leading
            // children, so annotation index i is child offset + i.
            int offset = viewer != null ? viewer.TileCount : 0;

            // reserve the positions of the new annotations
            for (int i = 0; i < indices.Length; i++)
            {
                annotations.Insert(indices[i], null);
                if (viewer != null)
                {
                    // A blank element holds the slot so that later child indices stay aligned
                    // until the real element replaces it.
                    viewer.PageCanvas.Children.Insert(offset + indices[i], new UIElement());
                }
            }

            int zoom = ScaledZoom;
            // Example: ScaledZoom 10 at 96 dpi gives 9.6.
            double scaledDpi = zoom * ActiveDpi / 100;
            foreach (KeyValuePair<PdfVisualAnnotation, int> entry in change.Annotations)
            {
                AnnotationElement annotation = AnnotationElement.Create(entry.Key, pageAppearance);
                annotations[entry.Value] = annotation;
                annotation.Viewer = this;
                annotation.SetZoom(zoom, scaledDpi);

                if (viewer != null)
                {
                    AnnotationView annotationViewer = annotation.CreateView();
                    // The placeholder is swapped in place, so the indices of the other children do
                    // not move.
                    viewer.PageCanvas.Children.RemoveAt(entry.Value + offset);
                    viewer.PageCanvas.Children.Insert(entry.Value + offset, annotationViewer);
                    annotationViewer.UpdateBounds(false);
                }

                for (int i = 0; i < annotation.LayerCount; i++)
                {
                    annotation.RequestTiles(i, zoom, (int)clientSize.Width, (int)clientSize.Height);
                }
            }
        }

        private void OnAnnotationsMoved(AnnotationChange change, bool resized)
        {
            PageContainer pageAppearance = pageAppearances[change.PageIndex];
            foreach (KeyValuePair<PdfVisualAnnotation, int> entry in change.Annotations)
            {
                AnnotationElement annotation = pageAppearance.Overlays[entry.Value];
                Rect bounds = pageAppearance.ToPixelRect(annotation.VisualAnnotation.VisualRectangle);
                AnnotationView annotationViewer = annotation.View as AnnotationView;

                // Rounded half up to whole pixels for non-negative values. Example: 12.5 becomes
                // 13 and 12.4 becomes 12.
                annotation.Left = (int)(bounds.Left + 0.5);
                annotation.Top = (int)(bounds.Top + 0.5);
                // Width and height change only on a resize; a plain move keeps them.
                if (resized)
                {
                    annotation.Width = (int)(bounds.Width + 0.5);
                    annotation.Height = (int)(bounds.Height + 0.5);
                    if (annotationViewer != null)
                    {
                        annotationViewer.UpdateBounds(true);
                        annotationViewer.ClearTiles();
                    }

                    for (int i = 0; i < annotation.LayerCount; i++)
                    {
                        annotation.Refresh(i);
                    }
                }
                else if (annotationViewer != null)
                {
                    annotationViewer.UpdateBounds(true);
                }
            }
        }

        private void OnAnnotationsRemoved(AnnotationChange change)
        {
            PageContainer pageAppearance = pageAppearances[change.PageIndex];
            PageView viewer = pageAppearance.View as PageView;
            AnnotationEditAssistant handler = interactionHandler as AnnotationEditAssistant;

            // A null map means that every annotation on the page was removed.
            if (change.Annotations == null)
            {
                // all annotations removed
                pageAppearance.ClearOverlays();
                if (handler != null)
                {
                    handler.ClearSelection();
                    handler.ActiveAnnotation = null;
                }

                if (viewer != null)
                {
                    viewer.RemoveAnnotationViews();
                }
            }
            else
            {
                List<AnnotationElement> removedAnnotations = new List<AnnotationElement>();
                List<AnnotationElement> annotations = pageAppearance.Overlays;
                // Matches are found by annotation object, not by index, and are only collected
                // here. Removal happens in the later loops, so the list is not changed while it is
                // being indexed.
                for (int i = 0; i < annotations.Count; i++)
                {
                    if (change.Annotations.ContainsKey(annotations[i].VisualAnnotation))
                    {
                        removedAnnotations.Add(annotations[i]);
                    }
                }

                if (handler != null)
                {
                    for (int i = 0; i < removedAnnotations.Count; i++)
                    {
                        handler.SetSelected(removedAnnotations[i], false);
                    }
                }

                for (int i = 0; i < removedAnnotations.Count; i++)
                {
                    if (viewer != null && removedAnnotations[i].View != null)
                    {
                        viewer.PageCanvas.Children.Remove((UIElement)removedAnnotations[i].View);
                    }

                    // View is cleared whether or not a viewer exists.
                    removedAnnotations[i].View = null;
                    pageAppearance.RemoveOverlay(removedAnnotations[i]);
                }
            }
        }

        private void RefreshAnnotations(AnnotationChange change)
        {
            foreach (KeyValuePair<PdfVisualAnnotation, int> entry in change.Annotations)
            {
                AnnotationElement annotation = pageAppearances[change.PageIndex].Overlays[entry.Value];
                AnnotationView annotationViewer = annotation.View as AnnotationView;
                if (annotationViewer != null)
                {
                    annotationViewer.ClearTiles();
                }

                for (int i = 0; i < annotation.LayerCount; i++)
                {
                    annotation.Refresh(i);
                }
            }
        }

        private static void ShowFormFieldsAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PdfThumbnailsView view = (PdfThumbnailsView)d;
            view.UpdateAnnotationsVisibility(false, (bool)e.NewValue);
        }

        /// <summary>
        /// Gets or sets a value that determines whether form fields are shown.
        /// </summary>
        [DefaultValue(true)]
        [Description("Shows or hides the form fields")]
        [Category("PDF Forms")]
        public bool ShowFormFields
        {
            get
            {
                return (bool)this.GetValue(ShowFormFieldsProperty);
            }

            set
            {
                this.SetValue(ShowFormFieldsProperty, value);
            }
        }

        /// <summary>
        /// Gets the non docked size of the PDF Viewer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Size AvailableClientSize
        {
            get
            {
                return clientSize;
            }
        }

        private const int FONT_HEIGHT = 12;
        private int PageNumberOffset
        {
            get
            {
                return 3;
            }
        }

        private ActionLoader PageNumberPosition
        {
            get
            {
                return ShowPageNumbers ? ActionLoader.uriMap : ActionLoader.handlerHeader;
            }
        }

        /// <summary>
        /// Example: with page numbers shown, 11 + 12 + 3 = 26.
        /// </summary>
        private int VerticalSpaceBetweenPages
        {
            get
            {
                int space = SpaceBetweenPages;
                if (ShowPageNumbers)
                {
                    space += FONT_HEIGHT + PageNumberOffset;
                }

                return space;
            }
        }

        private int HorizontalSpaceBetweenPages = 11;
        private int SpaceBetweenPages = 11;
        private int BeforeFirstPage = 11;
        private int AfterLastPage = 11;
        private const int DragDropMarkerThickness = 5;
        private const int SelectedPageHighlightThickness = 3;
        private const int DragDropMarkerToPageHighlightOffset = 2;
        internal const int PageBorderWidth = 1;

        private HashSet<DependencyProperty> suppressedProperties = new HashSet<DependencyProperty>(); // Set of DependencyProperty for which changes should be ignored

        private HashSet<int> renderingPages;
        private HashSet<PageContainer> visiblePages;
        private ViewerLog logger;
        private ThumbnailsCanvas container;
        private bool isRuntime;
        private InteractionAssistant interactionHandler;
        private bool isVerticalScroll;
        private int documentCounter;
        private PdfVisualDocumentRenderingEngine tileManager;
        private double lastScreenDpi;
        private double activeDpi;
        private ThumbnailsSelectionManager selectionManager;
        /// <summary>
        /// X and Y are the content offset, 0 or negative when scrolled; Width and Height are the
        /// layout size in device pixels.
        /// </summary>
        private Rect contentBounds;
        private Dictionary<PdfVisualPage, PageContainer> pageAppearanceMap;
        /// <summary>
        /// Kept in document page order, with pageAppearanceMap holding the same entries keyed by
        /// page.
        /// </summary>
        private List<PageContainer> pageAppearances;
        private SynchronizationContext uiContext;
        private PathVisualAppearance selectionRectangleAppearance;
        /// <summary>
        /// Zero-based index into pageAppearances.
        /// </summary>
        private int currentPageNumber;
        private PdfVisualDocument document;
        private bool isDisposed;

        // Manipulation handling
        /// <summary>
        /// Called when the Pan gesture is started.
        /// </summary>
        /// <param name="e">A ManipulationStartedEventArgs that contains the event data.</param>
        protected override void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            base.OnManipulationStarted(e);
        }

        /// <summary>
        /// Called when the inertia phase of the manipulation starts.
        /// </summary>
        /// <param name="e">A ManipulationInertiaStartingEventArgs that contains the event data.</param>
        protected override void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            base.OnManipulationInertiaStarting(e);

            // Setup the TranslationBehavior instertia
            e.TranslationBehavior = new InertiaTranslationBehavior();
            e.TranslationBehavior.InitialVelocity = e.InitialVelocities.LinearVelocity;
            // 96/100000 units per square millisecond equals 10 inches per second squared at 96
            // units per inch.
            e.TranslationBehavior.DesiredDeceleration = 96.0 / 100000.0;

            // Setup the ExpansionBehavior instertia
            e.ExpansionBehavior = new InertiaExpansionBehavior();
            e.ExpansionBehavior.InitialVelocity = e.InitialVelocities.ExpansionVelocity;
            // Expansion inertia uses one hundredth of that, 9.6e-6, so it slows much more gently.
            e.ExpansionBehavior.DesiredDeceleration = e.TranslationBehavior.DesiredDeceleration / 100;
        }

        /// <summary>
        /// Called when the manipulation is active.
        /// </summary>
        /// <param name="e">A ManipulationDeltaEventArgs that contains the event data.</param>
        protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            base.OnManipulationDelta(e);
            // Returns when both scale factors differ from 1; such deltas are not used for panning.
            if (e.DeltaManipulation.Scale.X != 1 && e.DeltaManipulation.Scale.Y != 1)
            {
                return;
            }

            double dx = e.DeltaManipulation.Translation.X;
            double dy = e.DeltaManipulation.Translation.Y;

            // do not show white away from document borders
            if (contentBounds.X + dx > 0)
            {
                dx = 0;
            }

            if (contentBounds.Y + dy > 0)
            {
                dy = 0;
            }

            if (contentBounds.X + dx + contentBounds.Width < clientSize.Width)
            {
                dx = 0;
            }

            if (contentBounds.Y + dy + contentBounds.Height < clientSize.Height)
            {
                dy = 0;
            }

            SetDocumentOrigin(contentBounds.X + dx, contentBounds.Y + dy);
            UpdateScrollBars();
            UpdateVisiblePages();
            UpdatePageViews(false);
        }

        /// <summary>
        /// Called when the Pan gesture is completed.
        /// </summary>
        /// <param name="e">A ManipulationCompletedEventArgs that contains the event data.</param>
        protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            base.OnManipulationCompleted(e);
        }

        /// <summary>
        /// ZoomAfterChange returns early while ZoomProperty is in suppressedProperties, so Zoom
        /// changes without ApplyZoom.
        /// </summary>
        private void SetZoomSilently(int zoom)
        {
            suppressedProperties.Add(ZoomProperty);
            Zoom = zoom;
            suppressedProperties.Remove(ZoomProperty);
        }

        private void HScroll_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // The scroll value is the negated content offset. The bar has already moved itself, so
            // UpdateScrollBars is not called.
            SetDocumentOrigin(-e.NewValue, contentBounds.Y);
            UpdateVisiblePages();
            UpdatePageViews(false);
        }

        private void VScroll_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            SetDocumentOrigin(contentBounds.X, -e.NewValue);
            UpdateVisiblePages();
            UpdatePageViews(false);
        }

        /// <summary>
        /// Handle the render event.
        /// </summary>
        /// <param name="sizeInfo">Event arguments.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // clientSize is kept in device pixels. Example: 300 units wide at 144 dpi gives 450.
            base.OnRenderSizeChanged(sizeInfo);

            // Seeding this on the first call means a later UpdateOnDpiChange rezooms only when the
            // dpi really differs.
            if (lastScreenDpi == 0)
            {
                // initial call
                lastScreenDpi = ScreenDpi;
            }

            clientSize.Width = container.ActualWidth * ScreenDpi / 96.0;
            clientSize.Height = container.ActualHeight * ScreenDpi / 96.0;

            if (pageDisplayLayout.NeedsViewportSize)
            {
                // calculate new locations
                pageDisplayLayout.SetViewportSize((int)clientSize.Width, (int)clientSize.Height);
                IntegerSize workspaceSize = pageDisplayLayout.ArrangePages(pageAppearances, currentPageNumber, BeforeFirstPage, AfterLastPage,
                    HorizontalSpaceBetweenPages, VerticalSpaceBetweenPages, PageNumberPosition);
                contentBounds.Size = new Size(workspaceSize.Width, workspaceSize.Height);
            }

            AlignContent();
            UpdateScrollBars();
            UpdateVisiblePages();
            UpdatePageViews(false);
        }

        /// <summary>
        /// Updates display when the monitor dpi has changed.
        /// </summary>
        public void UpdateOnDpiChange()
        {
            double screenDpi = ScreenDpi;
            if (lastScreenDpi != screenDpi)
            {
                lastScreenDpi = screenDpi;
                ApplyZoom(false, new Point());
            }
        }

        /// <summary>
        /// Scrolls to the position specified within the page.
        /// </summary>
        /// <param name="visualPage">The visual page to which the location belongs.</param>
        /// <param name="x">Horizontal coordinate of the page location.</param>
        /// <param name="y">Vertical cooridinate of the page location.</param>
        public void ScrollToPageLocation(PdfVisualPage visualPage, double x, double y)
        {
            x = Math.Max(x, 0);
            y = Math.Max(y, 0);

            x = Math.Min(x, visualPage.Page.Width);
            y = Math.Min(y, visualPage.Page.Height);

            int pageIndex = Document.Pages.IndexOf(visualPage);

            if (pageIndex == -1)
            {
                return;
            }

            PageContainer visualPageAppearance = pageAppearances[pageIndex];

            Point realCoordinates = visualPageAppearance.ToPixelPoint(x, y);
            realCoordinates.X = realCoordinates.X + visualPageAppearance.Left;
            realCoordinates.Y = realCoordinates.Y + visualPageAppearance.Top;

            ScrollBy(-realCoordinates.X, -realCoordinates.Y);
        }

        /// <summary>
        /// Ensures that the specified page number is set as the current page. Device independent render.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        internal void ScrollToPage(int pageNumber)
        {
            if (visiblePages.Contains(pageAppearances[pageNumber]))
            {
                return;
            }

            if (!pageDisplayLayout.IsPageInLayout(pageNumber))
            {
                // page not fully created from old line location
                // recalculate line locations
                IntegerSize workspaceSize = pageDisplayLayout.ArrangePages(pageAppearances, pageNumber, BeforeFirstPage,
                    AfterLastPage, HorizontalSpaceBetweenPages, VerticalSpaceBetweenPages, PageNumberPosition);
                contentBounds.Size = new Size(workspaceSize.Width, workspaceSize.Height);
            }
            contentBounds.X = -(pageAppearances[pageNumber].PageX - 1);
            contentBounds.Y = -(pageAppearances[pageNumber].PageY - 1);
            AlignContent();
            UpdateScrollBars();
            UpdateVisiblePages();
            UpdatePageViews(false);
        }

        internal void ScrollToStart()
        {
            // An offset of the whole content height always clamps to 0, so this scrolls to the top
            // whenever there is a vertical range.
            ScrollBy(0, contentBounds.Height);
        }

        internal void ScrollToEnd()
        {
            // The negative full height clamps to the bottom edge.
            ScrollBy(0, -contentBounds.Height);
        }

        /// <summary>
        /// Scrolls by a relative offset. The result is clamped so the content never moves past 0,
        /// and never leaves blank space after its far edge. An axis with no scroll range is left as
        /// it is. When the position does not change, nothing is refreshed. Example: Y -100, height
        /// 1000, client 400, offset -600: y would be -700 and leave 300 blank, so it becomes 400 -
        /// 1000 = -600.
        /// </summary>
        internal void ScrollBy(double offsetX, double offsetY)
        {
            double x = contentBounds.X;
            double y = contentBounds.Y;

            // calculate new Y offset
            if (verticalScrollBar.Maximum > 0)
            {
                y = contentBounds.Y + offsetY;
                if (y > 0)
                {
                    y = 0;
                }
                else if (y + contentBounds.Height < clientSize.Height)
                {
                    y = clientSize.Height - contentBounds.Height;
                }
            }

            // calculate new X offset
            if (horizontalScrollBar.Maximum > 0)
            {
                x = contentBounds.X + offsetX;
                if (x > 0)
                {
                    x = 0;
                }
                else if (x + contentBounds.Width < clientSize.Width)
                {
                    x = clientSize.Width - contentBounds.Width;
                }
            }

            if (x != contentBounds.X || y != contentBounds.Y)
            {
                SetDocumentOrigin(x, y);
                UpdateScrollBars();
                UpdateVisiblePages();
                UpdatePageViews(false);
            }
        }

        /// <summary>
        /// Scroll values are the negated content offsets, which are 0 or negative. A range exists
        /// only when the content is larger than a non-zero client size. Otherwise Maximum and
        /// ViewportSize are zeroed, and ScrollBy and ApplyZoom read that as no scrolling on the
        /// axis. Example: content 1500, client 500, Y -300 gives Maximum 1000 and Value 300.
        /// </summary>
        private void UpdateScrollBars()
        {
            // scroll bar maximums
            if (contentBounds.Height > clientSize.Height)
            {
                if (clientSize.Height > 0)
                {
                    verticalScrollBar.Maximum = contentBounds.Height - clientSize.Height;
                    verticalScrollBar.LargeChange = clientSize.Height;
                    verticalScrollBar.Value = -contentBounds.Y;
                    verticalScrollBar.ViewportSize = clientSize.Height;
                }
                else
                {
                    verticalScrollBar.Maximum = 0;
                    verticalScrollBar.ViewportSize = 0;
                }
            }
            else
            {
                verticalScrollBar.Maximum = 0;
                verticalScrollBar.ViewportSize = 0;
            }

            if (contentBounds.Width > clientSize.Width)
            {
                if (clientSize.Width > 0)
                {
                    horizontalScrollBar.Maximum = contentBounds.Width - clientSize.Width;
                    horizontalScrollBar.LargeChange = clientSize.Width;
                    horizontalScrollBar.Value = -contentBounds.X;
                    horizontalScrollBar.ViewportSize = clientSize.Width;
                }
                else
                {
                    horizontalScrollBar.Maximum = 0;
                    horizontalScrollBar.ViewportSize = 0;
                }
            }
            else
            {
                horizontalScrollBar.Maximum = 0;
                horizontalScrollBar.ViewportSize = 0;
            }
        }

        // act on gestures
        internal void SetDocumentOrigin(double offsetX, double offsetY)
        {
            // save the location offset after scrolling
            if ((null == document) || (document.Pages.Count == 0))
            {
                return;
            }
            contentBounds.X = offsetX;
            contentBounds.Y = offsetY;
            pageDisplayLayout.PositionPages(pageAppearances, (int)offsetX, (int)offsetY);
        }

        /// <summary>
        /// Every page, not only the visible ones, gets the new zoom before the layout is recomputed
        /// from the whole list, anchored on currentPageNumber.
        /// </summary>
        internal void RecomputeLayout()
        {
            if (null == document || document.Pages.Count == 0)
            {
                return;
            }

            int zoom = ScaledZoom;
            double scaledDpi = ActiveDpi * zoom / 100;
            for (int i = 0; i < pageAppearances.Count; ++i)
            {
                pageAppearances[i].SetZoom(zoom, scaledDpi);
            }

            IntegerSize workspaceSize = pageDisplayLayout.ArrangePages(pageAppearances, currentPageNumber, BeforeFirstPage,
                AfterLastPage, HorizontalSpaceBetweenPages, VerticalSpaceBetweenPages, PageNumberPosition);
            contentBounds.Size = new Size(workspaceSize.Width, workspaceSize.Height);
        }

        /// <summary>
        /// Content narrower than the client is centred horizontally, and shorter content is placed
        /// at the top. Larger content is clamped so that no blank space shows past either edge.
        /// Example: width 300 in a client of 500 gives X 100.
        /// </summary>
        private void AlignContent()
        {
            // do not show white away from document borders
            double x = contentBounds.X;
            double y = contentBounds.Y;

            if (contentBounds.Width < clientSize.Width)
            {
                x = (clientSize.Width - contentBounds.Width) / 2;
            }
            else
            {
                if (contentBounds.X + contentBounds.Width < clientSize.Width)
                {
                    x = clientSize.Width - contentBounds.Width;
                }
                else if (contentBounds.X > 0)
                {
                    x = 0;
                }
            }

            if (contentBounds.Height < clientSize.Height)
            {
                y = 0;
            }
            else
            {
                if (contentBounds.Y + contentBounds.Height < clientSize.Height)
                {
                    y = clientSize.Height - contentBounds.Height;
                }
                else if (contentBounds.Y > 0)
                {
                    y = 0;
                }
            }

            SetDocumentOrigin(x, y);
        }

        /// <summary>
        /// The layout returns a candidate range from idx1 up to but excluding idx2. A candidate is
        /// kept only when IsVisible accepts it for the current client size.
        /// </summary>
        private void UpdateVisiblePages()
        {
            visiblePages.Clear();

            int idx1;
            int idx2;
            pageDisplayLayout.GetPageRange(pageAppearances, out idx1, out idx2);

            for (int i = idx1; i < idx2; ++i)
            {
                if (pageAppearances[i].IsVisible((int)clientSize.Width, (int)clientSize.Height))
                {
                    visiblePages.Add(pageAppearances[i]);
                }
            }
        }

        private void ApplyPageNumber()
        {
            PdfVisualPage visualPage = null;

            // process the thumbnails views line within the container panel
            if (IsDocumentAvailable)
            {
                if (!visiblePages.Contains(pageAppearances[currentPageNumber]))
                {
                    // on document layout update force virtualization for the current page
                    ScrollToPage(currentPageNumber);
                }

                visualPage = pageAppearances[currentPageNumber].VisualPage;
                RemoveCurrentPageAdorner();
                AddCurrentPageAdorner(pageAppearances[currentPageNumber]);
            }

            // Raised even without a document; visualPage is null in that case.
            if (PageNumberChanged != null)
            {
                PageNumberChanged(this, new PdfVisualPageEventArgs(visualPage, currentPageNumber));
            }
        }

        /// <summary>
        /// Without an adorner layer nothing is added, and currentPageAdorner keeps its previous
        /// value.
        /// </summary>
        internal void AddCurrentPageAdorner(PageContainer visualPageAppearance)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                this.currentPageAdorner = new PageHighlightAdorner(visualPageAppearance.View as PageView, null);
                layer.Add(this.currentPageAdorner);
            }
        }

        internal void RemoveCurrentPageAdorner()
        {
            // The reference is cleared only when a layer was found and the adorner removed from
            // it.
            if (this.currentPageAdorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    layer.Remove(this.currentPageAdorner);
                    this.currentPageAdorner = null;
                }
            }
        }

        /// <summary>
        /// Adds or removes a page-number TextBlock after each viewer to match ShowPageNumbers. The
        /// walk goes backwards so that inserting at i + 1 or removing at i never shifts an index
        /// that has not been visited yet. New labels have no text; UpdatePageViews fills them in at
        /// the end.
        /// </summary>
        private void UpdatePageNumbers()
        {
            if (IsDocumentAvailable)
            {
                // change available actions
                if (IsDocumentAvailable)
                {
                    // rearrange Ui
                    if (false == ShowPageNumbers)
                    {
                        for (int i = container.Children.Count - 1; i >= 0; --i)
                        {
                            TextBlock textBox = container.Children[i] as TextBlock;
                            if (null != textBox)
                            {
                                if ((string)textBox.Tag == DockingPaneScope.BatchBuildMethod(5794))
                                {
                                    container.Children.Remove(textBox);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = container.Children.Count - 1; i >= 0; --i)
                        {
                            if (container.Children[i] is PageView)
                            {
                                TextBlock textBox = new TextBlock();
                                textBox.Tag = DockingPaneScope.BatchBuildMethod(5794);
                                container.Children.Insert(i + 1, textBox);
                            }
                        }
                    }

                    // set locations
                    IntegerSize workspaceSize = pageDisplayLayout.ArrangePages(pageAppearances, currentPageNumber, BeforeFirstPage,
                        AfterLastPage, HorizontalSpaceBetweenPages, VerticalSpaceBetweenPages, PageNumberPosition);
                    contentBounds.Size = new Size(workspaceSize.Width, workspaceSize.Height);
                    // The offset is re-anchored on the current page's vertical position and then
                    // clamped by AlignContent.
                    contentBounds.Y = -(pageAppearances[currentPageNumber].PageY - 1);
                    AlignContent();
                    UpdateScrollBars();
                    UpdateVisiblePages();
                    UpdatePageViews(false);
                }
            }
        }

        /// <summary>
        /// Rebuilds the page images for a new zoom or dpi. It keeps the same content point under
        /// screenPoint, or under the top-left corner when isPoint is false.
        /// </summary>
        private void ApplyZoom(bool isPoint, Point screenPoint)
        {
            // zoom level changed
            if (IsDocumentAvailable)
            {
                foreach (PageContainer pageAppearance in visiblePages)
                {
                    pageAppearance.PendingTiles.RemoveLayer(0);
                }

                // save current image position
                double screenPointX = 0;
                double screenPointY = 0;

                if (isPoint)
                {
                    screenPointX = screenPoint.X;
                    screenPointY = screenPoint.Y;
                }

                // calculate point on the image where we want to remain the scroll after the dpi change
                double xRelative = 0;
                // The scroll position plus the anchor is kept as a fraction of the content size,
                // which survives the size change. The vertical fraction is held in xRelative and
                // the horizontal one in yRelative. With no scroll range on an axis the fraction
                // stays 0. Example: value 300, anchor 0 and height 1000 give 0.3; if the height
                // becomes 2000, Y is restored to -600.
                if (verticalScrollBar.Maximum > 0)
                {
                    xRelative = (verticalScrollBar.Value + screenPointY) / contentBounds.Height;
                }

                double yRelative = 0;
                if (horizontalScrollBar.Maximum > 0)
                {
                    yRelative = (horizontalScrollBar.Value + screenPointX) / contentBounds.Width;
                }

                // udpate the images dpi
                RecomputeLayout();

                // restore the image position
                contentBounds.X = -((int)(yRelative * contentBounds.Width + 0.5) - screenPointX);
                contentBounds.Y = -((int)(xRelative * contentBounds.Height + 0.5) - screenPointY);

                AlignContent();
                UpdateScrollBars();
                UpdateVisiblePages();
                UpdatePageViews(true);
                interactionHandler.OnZoomChanged(ScaledZoom);
            }

            // ZoomChanged is raised even when no document is loaded.
            if (ZoomChanged != null)
            {
                ZoomChanged(this, new EventArgs());
            }
        }

        private void ApplyPageDisplayLayout()
        {
            // reset locations
            if (IsDocumentAvailable)
            {
                bool reloadImages = false;
                IntegerSize workspaceSize = pageDisplayLayout.ArrangePages(pageAppearances, currentPageNumber, BeforeFirstPage,
                    AfterLastPage, HorizontalSpaceBetweenPages, VerticalSpaceBetweenPages, PageNumberPosition);
                contentBounds.Size = new Size(workspaceSize.Width, workspaceSize.Height);
                // The view is re-anchored on the current page; images are not reloaded.
                contentBounds.Y = -(pageAppearances[currentPageNumber].PageY - 1);
                AlignContent();
                UpdateScrollBars();
                UpdateVisiblePages();
                UpdatePageViews(reloadImages);
            }
        }

        internal void RaiseBeforePageDelete(PdfVisualPageDeleteEventArgs e)
        {
            if (this.BeforePageDelete != null)
            {
                this.BeforePageDelete(this, e);
            }
        }

        internal void RaiseAfterPageDelete(PdfVisualPageDeleteEventArgs e)
        {
            if (this.AfterPageDelete != null)
            {
                this.AfterPageDelete(this, e);
            }
        }

        /// <summary>
        /// Deletes the specified page from the document.
        /// </summary>
        /// <param name="visualPage">The page to be deleted.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DeletePageWithEvents(PdfVisualPage visualPage)
        {
            int pageIndex = Document.Pages.IndexOf(visualPage);
            var args = new PdfVisualPageDeleteEventArgs(visualPage, pageIndex);

            RaiseBeforePageDelete(args);

            if (args.AllowDelete)
            {
                Document.Pages.Remove(visualPage);
                // A new args object is passed, so an AllowDelete value set during BeforePageDelete
                // does not carry over. The index is the one the page had before removal, and it is
                // -1 if the page was not in the document.
                args = new PdfVisualPageDeleteEventArgs(visualPage, pageIndex);
                RaiseAfterPageDelete(args);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pages can be reordered using drag and drop operations.
        /// </summary>
        [DefaultValue(false)]
        [Category("PDF")]
        [Description("Allows pages reordering using drag and drop.")]
        public bool AllowPagesReorder
        {
            get { return (bool)GetValue(AllowPagesReorderProperty); }
            set { SetValue(AllowPagesReorderProperty, value); }
        }

        /// <summary>
        /// Identifies the AllowPagesReorder dependency property.
        /// </summary>
        public static DependencyProperty AllowPagesReorderProperty = DependencyProperty.Register(DockingPaneScope.BatchBuildMethod(6015),
            typeof(bool), typeof(PdfThumbnailsView));

        /// <summary>
        /// Handles the mouse wheel event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);

            // handle scroll
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // The wheel delta is used directly as a pixel offset; a positive delta moves
                // toward the top. Nothing scrolls here while Ctrl is held.
                ScrollBy(0, e.Delta);
            }
        }

        /// <summary>
        /// Handles the mouse button event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
        }

        internal void RaisePageClick(PdfVisualPageClickEventArgs e)
        {
            if (this.PageClick != null)
            {
                this.PageClick(this, e);
            }
        }

        internal void RaisePageDoubleClick(PdfVisualPageClickEventArgs e)
        {
            if (this.PageDoubleClick != null)
            {
                this.PageDoubleClick(this, e);
            }
        }

        internal void RaisePageContextMenu(PdfVisualPageClickEventArgs e)
        {
            if (this.PageContextMenu != null)
            {
                this.PageContextMenu(this, e);
            }
        }

        /// <summary>
        /// The menu is a shared resource, so its DataContext is replaced each time it opens. The
        /// first OptionsInvoker item is hidden when the document has only one page.
        /// </summary>
        internal void ShowPageContextMenu(PdfVisualPage visualPage)
        {
            var cmenu = this.Resources[DockingPaneScope.BatchBuildMethod(4737)] as ContextMenu;

            for (int i = 0; i < cmenu.Items.Count; ++i)
            {
                var menuItem = cmenu.Items[i] as MenuItem;
                if (menuItem != null)
                {
                    if (menuItem.Command is DeletePageCommand)
                    {
                        menuItem.Visibility = Document.Pages.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
                        break;
                    }
                }
            }

            cmenu.PlacementTarget = this;
            cmenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
            cmenu.DataContext = new PageViewModel(this, visualPage);
            cmenu.IsOpen = true;
        }

        internal PageContainer GetDropTarget(double x, double y, out string position)
        {
            return pageDisplayLayout.GetDropTarget(visiblePages, x, y, out position);
        }

        /// <summary>
        /// Builds the triangular drop marker drawn beside a page during drag and drop. An empty
        /// position returns null, and an unknown position returns a figure with no segments.
        /// </summary>
        internal PathGeometry CreateInsertionMarkerGeometry(PageContainer pageAppearance, string position)
        {
            if (String.IsNullOrEmpty(position))
            {
                return null;
            }

            PathGeometry geometry = new PathGeometry();

            PathFigure figure = new PathFigure();
            figure.IsClosed = true;
            figure.IsFilled = true;
            geometry.Figures.Add(figure);

            // The marker is pushed out past the selection highlight, which only the current page
            // has.
            int pageDistance = SelectedPageHighlightThickness;
            if (pageAppearances[currentPageNumber] != pageAppearance)
            {
                pageDistance = 0;
            }

            if (position == DockingPaneScope.BatchBuildMethod(5815))
            {
                // top
                figure.StartPoint = new Point(pageAppearance.Left,
                    pageAppearance.Top - pageDistance - DragDropMarkerToPageHighlightOffset + 1);
                figure.Segments.Add(new LineSegment(new Point(
                    pageAppearance.Left + pageAppearance.Width,
                    pageAppearance.Top - pageDistance - DragDropMarkerToPageHighlightOffset + 1), false));
                figure.Segments.Add(new LineSegment(new Point(
                    pageAppearance.Left + pageAppearance.Width / 2,
                    pageAppearance.Top - pageDistance - DragDropMarkerToPageHighlightOffset - DragDropMarkerThickness + 1), false));
            }
            else if (position == DockingPaneScope.BatchBuildMethod(5822))
            {
                // bottom
                figure.StartPoint = new Point(pageAppearance.Left,
                    pageAppearance.Top + pageAppearance.Height + pageDistance + DragDropMarkerToPageHighlightOffset + 1);
                figure.Segments.Add(new LineSegment(new Point(
                    pageAppearance.Left + pageAppearance.Width,
                    pageAppearance.Top + pageAppearance.Height + pageDistance + DragDropMarkerToPageHighlightOffset + 1), false));
                figure.Segments.Add(new LineSegment(new Point(
                    pageAppearance.Left + pageAppearance.Width / 2,
                    pageAppearance.Top + pageAppearance.Height + pageDistance + DragDropMarkerToPageHighlightOffset + DragDropMarkerThickness + 1), false));
            }
            else if (position == DockingPaneScope.BatchBuildMethod(5835))
            {
                // left
                figure.StartPoint = new Point(pageAppearance.Left - pageDistance - DragDropMarkerToPageHighlightOffset,
                    pageAppearance.Top);
                figure.Segments.Add(new LineSegment(new Point(pageAppearance.Left - pageDistance - DragDropMarkerToPageHighlightOffset,
                    pageAppearance.Top + pageAppearance.LayoutHeight), false));
                figure.Segments.Add(new LineSegment(new Point(pageAppearance.Left - pageDistance - DragDropMarkerToPageHighlightOffset - DragDropMarkerThickness,
                    pageAppearance.Top + pageAppearance.LayoutHeight / 2), false));
            }
            else if (position == DockingPaneScope.BatchBuildMethod(5844))
            {
                // right
                figure.StartPoint = new Point(pageAppearance.Left + pageAppearance.Width + pageDistance + DragDropMarkerToPageHighlightOffset,
                    pageAppearance.Top);
                figure.Segments.Add(new LineSegment(new Point(pageAppearance.Left + pageAppearance.Width + pageDistance + DragDropMarkerToPageHighlightOffset,
                    pageAppearance.Top + pageAppearance.LayoutHeight), false));
                figure.Segments.Add(new LineSegment(new Point(pageAppearance.Left + pageAppearance.Width + pageDistance + DragDropMarkerToPageHighlightOffset + DragDropMarkerThickness,
                    pageAppearance.Top + pageAppearance.LayoutHeight / 2), false));
            }

            return geometry;
        }

        /// <summary>
        /// Performs a drag and drop reorder. The moved pages are the current selection, or just the
        /// dragged page when nothing is selected. They go before currentPageAppearance, or after it
        /// for the right and bottom marker positions.
        /// </summary>
        internal void MovePages(PageContainer dragPointPageAppearance, PageContainer
            currentPageAppearance, string position)
        {
            bool canceled = false;
            int newPageIndex = pageAppearances.IndexOf(currentPageAppearance);
            // These are the same position strings that CreateInsertionMarkerGeometry draws as the right and
            // bottom markers.
            if (position == DockingPaneScope.BatchBuildMethod(5844) || position == DockingPaneScope.BatchBuildMethod(5822))
            {
                newPageIndex++;
            }

            int[] pages = selectionManager.SelectedPages;
            if (null == pages || pages.Length == 0)
            {
                pages = new int[] { pageAppearances.IndexOf(dragPointPageAppearance) };
            }

            if (this.BeforePageReorder != null)
            {
                var reoderEventArgs = new PdfVisualPageReorderEventArgs(pages, newPageIndex);
                this.BeforePageReorder(this, reoderEventArgs);
                // Cancel is read only when a handler exists; with no subscriber the move always
                // goes ahead.
                canceled = reoderEventArgs.Cancel;
            }

            if (!canceled)
            {
                // The indices are resolved to page objects before the move, because the indices no
                // longer match once the document changes.
                PdfVisualPage[] visualPages = new PdfVisualPage[pages.Length];
                for (int i = 0; i < pages.Length; i++)
                {
                    visualPages[i] = Document.Pages[pages[i]];
                }

                Document.Pages.MovePages(visualPages, newPageIndex);
                selectionManager.SelectNone();

                if (this.AfterPageReorder != null)
                {
                    // The target index is looked up again because the move shifts it. The args
                    // carry this new index, while pages still holds the indices from before the
                    // move.
                    newPageIndex = pageAppearances.IndexOf(currentPageAppearance);
                    var reoderEventArgs = new PdfVisualPageReorderEventArgs(pages, newPageIndex);
                    this.AfterPageReorder(this, reoderEventArgs);
                }
            }
        }

        /// <summary>
        /// Gets the visible pages.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object VisiblePages
        {
            get
            {
                return visiblePages;
            }
        }

        /// <summary>
        /// Brings the container's viewers in line with visiblePages. Viewers of pages that are no
        /// longer visible are released and kept for reuse. Viewers of pages that are still visible
        /// are repositioned. Each visible page without a viewer gets one. reloadImages asks the
        /// repositioned viewers to reload their images.
        /// </summary>
        internal void UpdatePageViews(bool reloadImages)
        {
            // visualise
            HashSet<PageContainer> visiblePagesClone = new HashSet<PageContainer>(visiblePages);
            List<PageView> unusedViewers = new List<PageView>();
            // The loop walks backwards because children are removed at index i inside it.
            for (int i = container.Children.Count - 1; i >= 0; --i)
            {
                PageView viewer = container.Children[i] as PageView;
                if (null != viewer)
                {
                    PageContainer pageAppearance = (PageContainer)viewer.Item;

                    if (!visiblePages.Contains(pageAppearance))
                    {
                        // collapse
                        unusedViewers.Add(viewer);
                        viewer.CopyEmulator();
                        if (selectionManager.PageIsSelected(pageAppearance))
                        {
                            pageAppearance.RemoveHighlightAdorner();
                        }
                        pageAppearance.View = null;
                        pageAppearance.CancelRendering();
                        pageAppearance.ClearPendingTiles(0);
                        viewer.ReleaseTiles();
                        viewer.Reset();
                        // The current-page adorner belongs to this viewer, so it is removed
                        // together with the viewer.
                        if (pageAppearances[PageNumber] == pageAppearance)
                        {
                            RemoveCurrentPageAdorner();
                        }
                        container.Children.RemoveAt(i);

                        // A viewer may be followed by its TextBlock, shown or collapsed. After
                        // the viewer is removed, that TextBlock has moved to index i.
                        if (i < container.Children.Count && container.Children[i] is TextBlock)
                        {
                            container.Children.RemoveAt(i);
                        }
                    }
                    else
                    {
                        // Layout coordinates are in device pixels, while Canvas positions are in
                        // device-independent units, hence the conversion.
                        Canvas.SetLeft(viewer, AdjustSizeWithScreenDpi(pageAppearance.Left));
                        Canvas.SetTop(viewer, AdjustSizeWithScreenDpi(pageAppearance.Top));

                        // page layout updated
                        viewer.UpdateSize();

                        if (ShowPageNumbers)
                        {
                            // This relies on the label sitting directly after its viewer.
                            TextBlock textBlock = container.Children[i + 1] as TextBlock;
                            textBlock.Text = (pageAppearances.IndexOf(pageAppearance) + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                            textBlock.FontSize = FONT_HEIGHT;
                            textBlock.Width = pageAppearance.LayoutWidth;
                            textBlock.TextAlignment = TextAlignment.Center;
                            Canvas.SetLeft(textBlock, AdjustSizeWithScreenDpi(pageAppearance.Left));
                            Canvas.SetTop(textBlock, AdjustSizeWithScreenDpi(pageAppearance.Top + pageAppearance.Height + PageNumberOffset));
                        }

                        if (reloadImages)
                        {
                            viewer.ScaleOldTiles();
                        }

                        // in case client size has changed, recalculate image resize
                        viewer.RequestTiles(ScaledZoom, (int)clientSize.Width, (int)clientSize.Height);
                        visiblePagesClone.Remove(pageAppearance);
                    }
                }
            }

            // new images
            foreach (PageContainer pageAppearance in visiblePagesClone)
            {
                // reuse old viewers for better performance
                PageView viewer = null;
                // A reused viewer is rebound through both links, Item on the viewer and
                // View on the page.
                if (unusedViewers.Count > 0)
                {
                    viewer = unusedViewers[0];
                    viewer.Item = pageAppearance;
                    pageAppearance.View = viewer;
                    unusedViewers.RemoveAt(0);
                }
                else
                {
                    viewer = new PageView(pageAppearance, true);
                }
                viewer.UpdatePlacement();
                viewer.RequestTiles(ScaledZoom, (int)clientSize.Width, (int)clientSize.Height);

                container.Children.Add(viewer);

                // A label is always added right after the viewer and is collapsed when page
                // numbers are hidden. This keeps the viewer-then-label order.
                TextBlock textBox = new TextBlock();
                textBox.Tag = DockingPaneScope.BatchBuildMethod(5794);
                textBox.Text = (pageAppearances.IndexOf(pageAppearance) + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                textBox.FontSize = FONT_HEIGHT;
                textBox.Width = pageAppearance.LayoutWidth;
                textBox.TextAlignment = TextAlignment.Center;
                textBox.Visibility = ShowPageNumbers ? Visibility.Visible : Visibility.Collapsed;
                container.Children.Add(textBox);
                Canvas.SetLeft(textBox, AdjustSizeWithScreenDpi(pageAppearance.Left));
                Canvas.SetTop(textBox, AdjustSizeWithScreenDpi(pageAppearance.Top + pageAppearance.Height + PageNumberOffset));

                // The page at the current index gets its adorner once its viewer exists.
                if (pageAppearances[PageNumber] == pageAppearance)
                {
                    AddCurrentPageAdorner(pageAppearance);
                }

                // draw border if needed
                if (selectionManager.PageIsSelected(pageAppearance))
                {
                    pageAppearance.AddHighlightAdorner(selectionRectangleAppearance);
                }
            }
        }

        /// <summary>
        /// A set is used, so repeated start or end calls for the same page count once. The
        /// indicator stays visible while any page is still rendering.
        /// </summary>
        private void UpdateRenderingIndicator(int pageNumber, bool visible)
        {
            if (visible)
            {
                this.renderingPages.Add(pageNumber);
            }
            else
            {
                this.renderingPages.Remove(pageNumber);
            }

            this.loadingImage.Visibility = (0 < this.renderingPages.Count) ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Invoked when displayed page content rendering has started.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnPageRenderingStarted(int pageNumber)
        {
            UpdateRenderingIndicator(pageNumber, true);

            if (this.PageRenderingStarted != null)
            {
                this.PageRenderingStarted(this, new PdfVisualPageEventArgs(pageAppearances[pageNumber].VisualPage, pageNumber));
            }
        }

        /// <summary>
        /// Invoked when displayed page content rendering has completed.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnPageRenderingCompleted(int pageNumber)
        {
            UpdateRenderingIndicator(pageNumber, false);

            if (this.PageRenderingCompleted != null)
            {
                this.PageRenderingCompleted(this, new PdfVisualPageEventArgs(pageAppearances[pageNumber].VisualPage, pageNumber));
            }
        }

        /// <summary>
        /// Invoked when the displayed page content rendering has been cancelled.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnPageRenderingCancelled(int pageNumber)
        {
            UpdateRenderingIndicator(pageNumber, false);

            if (this.PageRenderingCancelled != null)
            {
                this.PageRenderingCancelled(this, new PdfVisualPageEventArgs(pageAppearances[pageNumber].VisualPage, pageNumber));
            }
        }

        /// <summary>
        /// Invoked after render queue was emptied. Batch update.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderingRequestsCompleted()
        {
        }

        /// <summary>
        /// Returns a page index.
        /// </summary>
        /// <param name="displayedPage">The page.</param>
        /// <returns>The psotion.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetPageIndex(object displayedPage)
        {
            // Returns -1 when the object is not in the list.
            return pageAppearances.IndexOf((PageContainer)displayedPage);
        }

        /// <summary>
        /// Transforms coordinates using the specified visual to client coordinates. Dpi aware.
        /// </summary>
        /// <param name="point">A point relative to the origin of the visual.</param>
        /// <returns>A System.Windows.Point object that represents the value of this method.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Point PointToScreenEx(Point point)
        {
            return this.PointToScreen(point);
        }

        /// <summary>
        /// Transforms from screen to visual coordinates. Dpi aware.
        /// </summary>
        /// <param name="point">A point relative to the origin of the visual.</param>
        /// <returns>A System.Windows.Point object that represents the value of this method.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Point PointFromScreenEx(Point point)
        {
            return this.PointFromScreen(point);
        }

        /// <summary>
        /// Scales a value taking into account the viewer Dpi.
        /// </summary>
        /// <param name="size">The value.</param>
        /// <returns>The result value.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AdjustSizeWithScreenDpi(double size)
        {
            // Converts device pixels to device-independent units, rounded half up for non-negative
            // sizes. Example: 150 at 144 dpi gives 100.
            return (int)((size * 96 / ScreenDpi) + 0.5);
        }

        /// <summary>
        /// Gets extra data of the viewer. Always null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ExtraData
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the Log.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Logger
        {
            get { return this.logger; }
        }

        internal ThumbnailsCanvas ThumbnailsView
        {
            get
            {
                return container;
            }
        }

        /// <summary>
        /// Gets the current ActiveInteractionHandler instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ActiveInteractionHandler
        {
            get { return interactionHandler; }
        }

        internal bool IsVerticalScroll
        {
            get
            {
                return isVerticalScroll;
            }
        }

        /// <summary>
        /// Gets a unique document identifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DocumentID
        {
            get { return documentCounter; }
        }

        /// <summary>
        /// Gets the tile manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object TileManager
        {
            get { return tileManager; }
        }

        /// <summary>
        /// Gets the screen dpi.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double ScreenDpi
        {
            // 96 is used in the designer and when there is no main window. Example: an M11 of 1.5
            // gives 144.
            get
            {
                // determine the screen Dpi setting
                double dpiScale = 1.0;

                if (isRuntime)
                {
                    if (Application.Current.MainWindow != null)
                    {
                        dpiScale = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice.M11;
                    }
                }
                
                return dpiScale * 96;
            }
        }

        /// <summary>
        /// Gets the active dpi.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double ActiveDpi
        {
            get
            {
                // A Dpi of 0 means the screen dpi is followed.
                if (0 != activeDpi)
                {
                    return activeDpi;
                }

                return this.ScreenDpi;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the reference Dpi.
        /// </summary>
        [DefaultValue(0)]
        [Description("The reference dpi value for 100% zoom")]
        [Category("PDF")]
        internal double Dpi
        {
            get
            {
                return this.activeDpi;
            }

            set
            {
                this.activeDpi = value;
            }
        }

        internal ThumbnailsSelectionManager SelectionManager
        {
            get
            {
                return selectionManager;
            }
        }

        internal Rect ContentBounds
        {
            get
            {
                return this.contentBounds;
            }
        }

        /// <summary>
        /// Gets the PDF document pages.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Pages
        {
            get { return pageAppearances; }
        }

        internal bool IsDocumentAvailable
        {
            get
            {
                // This is false between setting Document and LoadNewDocument, because no page
                // entries exist yet.
                return (null != document) && (document.Pages.Count > 0) && (pageAppearances.Count > 0);
            }
        }

        /// <summary>
        /// Gets the scaled zoom value for the displayed pages.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ScaledZoom
        {
            get
            {
                // Zoom is divided by ten and rounded half up, with a minimum of 1. Example: 100
                // gives 10, 15 gives 2, 14 gives 1 and 4 gives 1.
                int scaled = (int)(this.Zoom / 10.0 + 0.5);
                if (scaled < 1)
                {
                    scaled = 1;
                }
                return scaled;
            }
        }

        /// <summary>
        /// Gets a SynchronizationContext for the UI thread.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SynchronizationContext UISyncContext
        {
            get
            {
                return uiContext;
            }
        }

        /// <summary>
        /// Gets or sets the appearance of the selection rectangle.
        /// </summary>
        [Category("PDF")]
        [Description("The appearance of the selection rectangle")]
        [DefaultValue(null)]
        [Browsable(false)]
        public PathVisualAppearance SelectionRectangleAppearance
        {
            get
            {
                return selectionRectangleAppearance;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(DockingPaneScope.BatchBuildMethod(4812), DockingPaneScope.BatchBuildMethod(4869));
                }

                selectionRectangleAppearance = value;
            }
        }
        /// <summary>
        /// Gets or sets the page number of the current page.
        /// </summary>
        [DefaultValue(0)]
        [Category("PDF")]
        [Description("The current page number")]
        public int PageNumber
        {
            get
            {
                return currentPageNumber;
            }
            set
            {
                // The value is clamped only while a document is available; otherwise it is stored
                // as given. Example: with 5 pages, 9 becomes 4 and -2 becomes 0. ApplyPageNumber
                // runs only on an actual change.
                if (IsDocumentAvailable)
                {
                    if (value > pageAppearances.Count - 1)
                    {
                        value = pageAppearances.Count - 1;
                    }

                    if (value < 0)
                    {
                        value = 0;
                    }
                }

                if (currentPageNumber != value)
                {
                    currentPageNumber = value;
                    ApplyPageNumber();
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout used for displaying the document pages.
        /// </summary>
        [Category("PDF")]
        [Description("The layout of the displayed pages")]
        [TypeConverter(typeof(PageDisplayLayoutConverter))]
        [DefaultValue(typeof(PdfPageDisplayLayout), "Dynamic columns")]
        public PdfPageDisplayLayout PageDisplayLayout
        {
            get
            {
                return pageDisplayLayout;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(DockingPaneScope.BatchBuildMethod(4768));
                }

                if (!ReferenceEquals(pageDisplayLayout, value))
                {
                    pageDisplayLayout = value;
                    ApplyPageDisplayLayout();
                }
            }
        }

        /// <summary>
        /// Identifies the Zoom dependency property.
        /// </summary>
        public static DependencyProperty ZoomProperty = DependencyProperty.Register(
            DockingPaneScope.BatchBuildMethod(4803), typeof(int), typeof(PdfThumbnailsView),
            new FrameworkPropertyMetadata(100,
                    new PropertyChangedCallback(ZoomAfterChange)));

        private PdfPageDisplayLayout pageDisplayLayout = new PdfColumnBasedPageDisplayLayout(0);

        /// <summary>
        /// Changes made through SetZoomSilently skip both the range check and the rezoom. The
        /// exception comes from the change callback, after the property already holds the new
        /// value.
        /// </summary>
        private static void ZoomAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PdfThumbnailsView view = (PdfThumbnailsView)d;
            if (view.IsPropertySuppressed(PdfThumbnailsView.ZoomProperty))
            {
                return;
            }

            if (view.Zoom < 1)
            {
                throw new ArgumentOutOfRangeException(DockingPaneScope.BatchBuildMethod(4803));
            }

            view.ApplyZoom(false, new Point());
        }

        /// <summary>
        /// Gets or sets the zoom level for the displayed pages. Values 10 - 2000. Default is 100.
        /// </summary>
        [Category("PDF")]
        [Description("The zoom level for the pages displayed in the viewer")]
        [DefaultValue(100)]
        public int Zoom
        {
            get { return (int)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Gets or sets the PDF document.
        /// </summary>
        [Category("PDF")]
        [Description("The document displayed in the viewer")]
        [DefaultValue(null)]
        public PdfVisualDocument Document
        {
            get { return document; }
            set
            {
                // Null clears the display and resets the page number. Setting the same instance
                // again does nothing, and pages are built only by LoadNewDocument.
                if (null == value)
                {
                    ClearDocument(true);
                    document = null;
                    return;
                }

                if (!ReferenceEquals(document, value))
                {
                    document = value;
                    document.Views.Add(this);
                }
            }
        }

        /// <summary>
        /// Identifies the DocumentView dependency property.
        /// </summary>
        public static DependencyProperty DocumentViewProperty = DependencyProperty.Register(
            DockingPaneScope.BatchBuildMethod(756), typeof(PdfDocumentView), typeof(PdfThumbnailsView));

        /// <summary>
        /// Gets or sets a reference to the document view.
        /// </summary>
        [Category("PDF")]
        [DefaultValue(null)]
        [Description("The document view associated with the thumbnails")]
        public PdfDocumentView DocumentView
        {
            get { return (PdfDocumentView)GetValue(DocumentViewProperty); }
            set { SetValue(DocumentViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets the factory used for creating graphic renderers.
        /// </summary>
        [Browsable(false)]
        public IGraphicRendererFactory GraphicRendererFactory
        {
            get
            {
                return null == this.tileManager ? null : this.tileManager.GraphicRendererFactory;
            }
            set
            {
                if (null != this.tileManager)
                {
                    this.tileManager.GraphicRendererFactory = value;
                }
            }
        }

        /// <summary>
        /// Identifies the ShowPageNumbers dependency property.
        /// </summary>
        public static DependencyProperty ShowPageNumbersProperty = DependencyProperty.Register(
           DockingPaneScope.BatchBuildMethod(6050), typeof(bool), typeof(PdfThumbnailsView),
           new FrameworkPropertyMetadata(true,
                   new PropertyChangedCallback(ShowPageNumbersAfterChange)));

        private static void ShowPageNumbersAfterChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PdfThumbnailsView view = (PdfThumbnailsView)d;
            view.UpdatePageNumbers();
        }

        /// <summary>
        /// Gets or sets a value that determines whether page numbers are shown.
        /// </summary>
        [DefaultValue(true)]
        [Description("Shows the page numbers.")]
        [Category("PDF")]
        public bool ShowPageNumbers
        {
            get
            {
                return (bool)GetValue(ShowPageNumbersProperty);
            }
            set
            {
                SetValue(ShowPageNumbersProperty, value);
            }
        }

        /// <summary>
        /// Identifies the ShowDefaultPageContextMenu dependency property.
        /// </summary>
        public static DependencyProperty ShowDefaultPageContextMenuProperty = DependencyProperty.Register(
           DockingPaneScope.BatchBuildMethod(5741), typeof(bool), typeof(PdfThumbnailsView));

        /// <summary>
        /// Gets or sets a value that determines whether to show the default page context menu.
        /// </summary>
        [DefaultValue(true)]
        [Category("PDF")]
        [Description("Shows the default page context menu.")]
        public bool ShowDefaultPageContextMenu
        {
            get
            {
                return (bool)GetValue(ShowDefaultPageContextMenuProperty);
            }
            set
            {
                SetValue(ShowDefaultPageContextMenuProperty, value);
            }
        }

        /// <summary>
        /// Loads a new instance of a PDF document into the viewer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LoadNewDocument()
        {
            // only erase display area
            ClearDocument(false);

            // create logical page representations
            documentCounter = (documentCounter + 1) % 128;
            int pageCount = Document.Pages.Count;
            for (int i = 0; i < pageCount; ++i)
            {
                PageContainer pageAppearance = new PageContainer(Document.Pages[i], this);
                pageAppearances.Add(pageAppearance);
                pageAppearanceMap[pageAppearance.VisualPage] = pageAppearance;
            }

            RecomputeLayout();

            // The current page from the previous document is kept if it is still in range;
            // otherwise it is reset to the first page.
            if (currentPageNumber >= pageCount)
            {
                currentPageNumber = 0;
            }

            ScrollToPage(currentPageNumber);

            container.CreateInsertionMarker();
        }

        /// <summary>
        /// Clears the document display area.
        /// </summary>
        /// <param name="resetPageNumber">True to go to first page number after clear.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClearDocument(bool resetPageNumber)
        {
            interactionHandler.PageContainer = null;

            // free visuals for reuse
            container.Children.Clear();
            pageAppearanceMap.Clear();
            visiblePages.Clear();
            foreach (PageContainer subLine in pageAppearances)
            {
                if (null != subLine.View)
                {
                    subLine.View.Reset();
                    subLine.View = null;
                }
                subLine.Viewer = null;
            }
            pageAppearances.Clear();

            // free image manager
            tileManager.Reset();

            // This runs after the lists are empty. The setter therefore stores 0 without clamping
            // and, if the number changed, raises PageNumberChanged with a null page.
            if (resetPageNumber)
            {
                PageNumber = 0;
            }

            contentBounds.X = contentBounds.Y = contentBounds.Width = contentBounds.Height = 0;
            UpdateScrollBars();
        }

        internal bool IsPropertySuppressed(DependencyProperty value)
        {
            return this.suppressedProperties.Contains(value);
        }

        /// <summary>
        /// Disposes of the asynchronous rendering task.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // isDisposed makes this run once for both Dispose() and the finalizer.
            if (!isDisposed)
            {
                if (tileManager != null)
                {
                    tileManager.Dispose();
                    tileManager = null;
                }

                // cancel rendering tasks
                interactionHandler.Deactivate();

                isDisposed = true;
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~PdfThumbnailsView()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Dispose method.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        internal class ViewState
        {
            internal ViewState(int documentId, int zoom, double dpi, Size clientSize)
            {
                this.documentId = documentId;
                this.zoom = zoom;
                this.dpi = dpi;
                this.clientSize = clientSize;
            }

            internal int DocumentId
            {
                get
                {
                    return this.documentId;
                }
            }
            internal int Zoom
            {
                get
                {
                    return this.zoom;
                }
            }
            internal double Dpi
            {
                get
                {
                    return this.dpi;
                }
            }
            internal Size ClientSize
            {
                get
                {
                    return this.clientSize;
                }
            }

            private int documentId;
            private int zoom;
            private double dpi;
            private Size clientSize;
        }
    }
}
