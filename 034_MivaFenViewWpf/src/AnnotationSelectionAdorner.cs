/*
 * Shows a selection frame around an annotation element. The frame has one move thumb, plus a
 * resize thumb for each handle flag set in the handles bitmask. The constructor builds the thumbs
 * from the flags, and ArrangeOverride places them around the adorned element's desired size. Each
 * thumb's drag start, delta and completion is turned into a point or a pair of offsets and passed
 * to the page view's active interaction handler. Every resize thumb shares the same three
 * handlers, and its Tag decides which handler method runs. Mouse enter and leave set and clear the
 * tooltip, and a right click builds click arguments in view, visual and standard page coordinates.
 */
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Thumbs live in visualChildren, which takes the adorner's place in WPF's visual tree, so they
    /// are rendered and hit-tested as children of the adorner.
    /// </summary>
    class AnnotationSelectionAdorner : Adorner
    {
        // thumb size
        internal const int ThumbSize = 12;

        // handle flags
        internal const int TopLeftHandle = 128;
        internal const int TopHandle = 64;
        internal const int TopRightHandle = 32;
        internal const int RightHandle = 16;
        internal const int BottomRightHandle = 8;
        internal const int BottomHandle = 4;
        internal const int BottomLeftHandle = 2;
        internal const int LeftHandle = 1;
        /// <summary>
        /// The eight flags are separate bits, and 255 is all of them together. For example, handles
        /// = 128 | 8 = 136 gives only the top-left and bottom-right resize thumbs.
        /// </summary>
        internal const int AllHandles = 255;

        // Child control elements
        #region // child layers

        protected VisualCollection visualChildren;

        /// <summary>
        /// Resize thumb for top left corner.
        /// </summary>
        protected Thumb topLeftThumb;

        /// <summary>
        /// Resize thumb for top center.
        /// </summary>
        protected Thumb topThumb;

        /// <summary>
        /// Resize thumb for top right corner.
        /// </summary>
        protected Thumb topRightThumb;

        /// <summary>
        /// Resize thumb for middle right.
        /// </summary>
        protected Thumb rightThumb;

        /// <summary>
        /// Resize thumb for bottom right corner.
        /// </summary>
        protected Thumb bottomRightThumb;

        /// <summary>
        /// Resize thumb for bottom center.
        /// </summary>
        protected Thumb bottomThumb;

        /// <summary>
        /// Resize thumb for bottom left corner.
        /// </summary>
        protected Thumb bottomLeftThumb;

        /// <summary>
        /// Resize thumb for middle left.
        /// </summary>
        protected Thumb leftThumb;

        /// <summary>
        /// Move thumb.
        /// </summary>
        protected Thumb moveThumb;

        #endregion

        // flag working
        protected bool isWorking; 

        // selection configuration
        protected int handles;

       // selection corner thickness
        protected int selectionThickness;

        // Constructor
        internal AnnotationSelectionAdorner(ServerInfo adornedElement, int handles, bool moveThumbFlag)
            : base(adornedElement)
        {
            // ArrangeOverride places thumbs only while this is set, and the constructor sets it
            // before any layout pass.
            isWorking = true;

            // This must be set before CreateThumbs, because the HasXxxHandle checks it makes read
            // this field.
            this.handles = handles;

            // The frame extends this many units past each side of the adorned element, and it also
            // centres the edge thumbs: 6 is half of the 12-unit thumb.
            selectionThickness = 6;

            // The collection must exist before CreateThumbs, which clears it and adds to it.
            visualChildren = new VisualCollection(this);

            // The appearance comes from the element's registry cast to PdfDocumentView, and it
            // styles every resize thumb built by CreateResizeThumb.
            CreateThumbs((adornedElement.OrderPartition.GenerateRegistry as PdfDocumentView).AnnotationSelectionRectangleAppearance, moveThumbFlag);

            // A zero delay makes the tooltip set in OnMouseEnter appear as soon as the pointer
            // enters.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        // config and flag
        internal int Handles
        {
            get
            {
                return handles;
            }
            // Thumbs are built from the flags only in the constructor, but ArrangeOverride
            // arranges a thumb for each flag set now, so the flags are expected to match the
            // thumbs that exist.
            set
            {
                handles = value;
            }
        }

        /// <summary>
        /// Each HasXxxHandle property masks one bit. With handles = 136, this test gives 136 &amp;
        /// 128 = 128, which is true.
        /// </summary>
        internal bool HasTopLeftHandle
        {
            get
            {
                return ((handles & TopLeftHandle) == TopLeftHandle);
            }
        }

        internal bool HasTopHandle
        {
            get
            {
                return ((handles & TopHandle) == TopHandle);
            }
        }

        internal bool HasTopRightHandle
        {
            get
            {
                return ((handles & TopRightHandle) == TopRightHandle);
            }
        }

        internal bool HasRightHandle
        {
            get
            {
                return ((handles & RightHandle) == RightHandle);
            }
        }

        internal bool HasBottomRightHandle
        {
            get
            {
                return ((handles & BottomRightHandle) == BottomRightHandle);
            }
        }

        internal bool HasBottomHandle
        {
            get
            {
                return ((handles & BottomHandle) == BottomHandle);
            }
        }

        internal bool HasBottomLeftHandle
        {
            get
            {
                return ((handles & BottomLeftHandle) == BottomLeftHandle);
            }
        }

        internal bool HasLeftHandle
        {
            get
            {
                return ((handles & LeftHandle) == LeftHandle);
            }
        }

        /// <summary>
        /// This is read-only and fixed at 6 by the constructor.
        /// </summary>
        internal int SelectionThickness 
        {
            get 
            { 
                return selectionThickness; 
            }
        }

        // Overriding
        protected override int VisualChildrenCount
        {
            // WPF enumerates children through this count and GetVisualChild, so a thumb outside
            // visualChildren would be neither drawn nor clickable.
            get
            {
                return visualChildren.Count;
            }
        }

        /// <summary>
        /// The tooltip text is rebuilt on each entry, so it reflects the annotation's current
        /// state.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // This assumes the adorned element is a ServerInfo, the type every constructor
            // receives.
            ServerInfo adornedElement = AdornedElement as ServerInfo;

            this.ToolTip = adornedElement.ShowTextFile(adornedElement.OrderPartition as ConditionStream);
        }

        /// <summary>
        /// Clearing the tooltip here pairs with OnMouseEnter, so no stale text stays attached to
        /// the adorner.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            this.ToolTip = null;
        }

        // Methods
        internal virtual Thumb CreateResizeThumb(PathVisualAppearance appearance)
        {
            // The base version returns an unstyled Thumb and ignores the appearance. The circle
            // and square subclasses override it to return shaped thumbs.
            return new Thumb();
        }

        /// <summary>
        /// Create the elements involved in Resize and move
        /// </summary>
        protected virtual void CreateThumbs(PathVisualAppearance appearance, bool moveThumbFlag)
        {
            // clear collection
            visualChildren.Clear();

            //create move control
            ServerInfo adornedElement = AdornedElement as ServerInfo;

            // The move thumb is always created and added first. Later children render on top, so
            // the resize thumbs sit above the move area they overlap.
            moveThumb = new StubConverter(adornedElement, appearance, moveThumbFlag);

            // The move thumb raises DragStarted, DragDelta and DragCompleted, which go to the
            // three MoveThumb_ handlers.
            moveThumb.Cursor = Cursors.SizeAll;

            moveThumb.DragStarted += MoveThumb_DragStarted;

            moveThumb.DragDelta += MoveThumb_DragDelta;

            moveThumb.DragCompleted += MoveThumb_DragCompleted;

            // The move thumb is index 0 in visualChildren, and resize thumbs follow in flag order
            // from top-left round to left.
            visualChildren.Add(moveThumb);

            // Each block below builds its thumb only if its flag is set; otherwise the field stays
            // null, which ReleaseThumbs checks for.
            if (HasTopLeftHandle)
            {
                //Create the top left resize control and add it to visual collection

                topLeftThumb = CreateResizeThumb(appearance);

                // The cursor shows the resize direction: a diagonal arrow for corners, vertical
                // for top and bottom, horizontal for left and right.
                topLeftThumb.Cursor = Cursors.SizeNWSE;

                // The Tag is the StreamCollection value that the three ResizeHandle_ handlers
                // switch on to pick the edge-specific interaction method.
                topLeftThumb.Tag = StreamCollection.uriInstance;

                topLeftThumb.DragStarted += ResizeHandle_DragStarted;

                topLeftThumb.DragDelta += ResizeHandle_DragDelta;

                topLeftThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(topLeftThumb);
            }

            if (HasTopHandle)
            {
                //Create the Top resize control and add it to visual collection

                topThumb = CreateResizeThumb(appearance);

                topThumb.Cursor = Cursors.SizeNS;

                topThumb.Tag = StreamCollection.currentGenerator;

                topThumb.DragStarted += ResizeHandle_DragStarted;

                topThumb.DragDelta += ResizeHandle_DragDelta;

                topThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(topThumb);
            }

            if (HasTopRightHandle)
            {
                //Create the Top Right resize control and add it to visual collection
                topRightThumb = CreateResizeThumb(appearance);

                topRightThumb.Cursor = Cursors.SizeNESW;

                topRightThumb.Tag = StreamCollection.lineLength;

                topRightThumb.DragStarted += ResizeHandle_DragStarted;

                topRightThumb.DragDelta += ResizeHandle_DragDelta;

                topRightThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(topRightThumb);
            }

            if (HasRightHandle)
            {
                //Create the Right resize control and add it to visual collection
                rightThumb = CreateResizeThumb(appearance);

                rightThumb.Cursor = Cursors.SizeWE;

                rightThumb.Tag = StreamCollection.managerDisposed;

                rightThumb.DragStarted += ResizeHandle_DragStarted;

                rightThumb.DragDelta += ResizeHandle_DragDelta;

                rightThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(rightThumb);
            }

            if (HasBottomRightHandle)
            {
                //Create the bottom right resize control and add it to visual collection
                bottomRightThumb = CreateResizeThumb(appearance);

                bottomRightThumb.Cursor = Cursors.SizeNWSE;

                bottomRightThumb.Tag = StreamCollection.propStoreHandle;

                bottomRightThumb.DragStarted += ResizeHandle_DragStarted;

                bottomRightThumb.DragDelta += ResizeHandle_DragDelta;

                bottomRightThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(bottomRightThumb);
            }

            if (HasBottomHandle)
            {
                //Create the bottom resize control and add it to visual collection
                bottomThumb = CreateResizeThumb(appearance);

                bottomThumb.Cursor = Cursors.SizeNS;

                bottomThumb.Tag = StreamCollection.rootKeywords;

                bottomThumb.DragStarted += ResizeHandle_DragStarted;

                bottomThumb.DragDelta += ResizeHandle_DragDelta;

                bottomThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(bottomThumb);
            }

            if (HasBottomLeftHandle)
            {
                //Create the bottom left resize control and add it to visual collection
                bottomLeftThumb = CreateResizeThumb(appearance);

                bottomLeftThumb.Cursor = Cursors.SizeNESW;

                bottomLeftThumb.Tag = StreamCollection.parentFilter;

                bottomLeftThumb.DragStarted += ResizeHandle_DragStarted;

                bottomLeftThumb.DragDelta += ResizeHandle_DragDelta;

                bottomLeftThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(bottomLeftThumb);
            }

            if (HasLeftHandle)
            {
                //Create the Left resize control and add it to visual collection
                leftThumb = CreateResizeThumb(appearance);

                leftThumb.Cursor = Cursors.SizeWE;

                leftThumb.Tag = StreamCollection.dataCount;

                leftThumb.DragStarted += ResizeHandle_DragStarted;

                leftThumb.DragDelta += ResizeHandle_DragDelta;

                leftThumb.DragCompleted += ResizeHandle_DragCompleted;

                visualChildren.Add(leftThumb);
            }
        }

        /// <summary>
        /// The index runs from 0 to VisualChildrenCount - 1, and index 0 is always the move thumb.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

        // Arrange the Adorners
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Layout uses AdornedElement.DesiredSize instead of finalSize, so the frame follows
            // the element's measured size.
            if (isWorking)
            {
                Rect adornedElementRect = new Rect(AdornedElement.DesiredSize);

                // With a 100×50 element, the move thumb covers (-6,-6) to (106,56): the whole
                // element plus a 6-unit border for grabbing.
                moveThumb.Arrange(new Rect(-selectionThickness, -selectionThickness, adornedElementRect.Width + 2 * selectionThickness, adornedElementRect.Height + 2 * selectionThickness));

                if (HasTopLeftHandle)
                {
                    // The literal 12 matches ThumbSize, and -12 puts the thumb fully outside the
                    // element's top-left corner.
                    topLeftThumb.Arrange(new Rect(-12, -12, 12, 12));
                }

                if (HasTopHandle)
                {
                    // Width / 2 - 6 centres the 12-wide thumb horizontally. For Width 100, it
                    // spans x from 44 to 56, above the top edge.
                    topThumb.Arrange(new Rect(adornedElementRect.Width / 2 - selectionThickness, -12, 12, 12));
                }

                if (HasTopRightHandle)
                {
                    // The corner and side thumbs at x = Width, or y = Height, start exactly at the
                    // far edge, so they sit outside the element.
                    topRightThumb.Arrange(new Rect(adornedElementRect.Width, -12, 12, 12));
                }

                if (HasRightHandle)
                {
                    // Height / 2 - 6 centres the thumb vertically. For Height 50, it spans y from
                    // 19 to 31.
                    rightThumb.Arrange(new Rect(adornedElementRect.Width, adornedElementRect.Height / 2 - selectionThickness, 12, 12));
                }

                if (HasBottomRightHandle)
                {
                    bottomRightThumb.Arrange(new Rect(adornedElementRect.Width, adornedElementRect.Height, 12, 12));
                }

                if (HasBottomHandle)
                {
                    bottomThumb.Arrange(new Rect(adornedElementRect.Width / 2 - selectionThickness, adornedElementRect.Height, 12, 12));
                }

                if (HasBottomLeftHandle)
                {
                    bottomLeftThumb.Arrange(new Rect(-12, adornedElementRect.Height, 12, 12));
                }

                if (HasLeftHandle)
                {
                    leftThumb.Arrange(new Rect(-12, adornedElementRect.Height / 2 - selectionThickness, 12, 12));
                }
            }

            // Thumbs are positioned in the adorner's coordinate space, which matches the adorned
            // element's, so negative offsets fall outside it.
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Handles the MoveThumb DragStarted event, does the hit testing
        /// </summary>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // The three move handlers cast the registry's active interaction handler to
            // ImageEventArgs, which assumes that handler is active while dragging.
            ServerInfo adornedElement = AdornedElement as ServerInfo;

            // The move thumb's origin is taken to screen coordinates and converted back through
            // the registry, which gives it in the page view's coordinates.
            Point p = moveThumb.PointToScreen(new Point(0, 0));

            p = adornedElement.OrderPartition.GenerateRegistry.PointFromScreenEx(p);

            // Adding the drag start offsets turns the thumb origin into the pressed point. For an
            // origin at (200,100) and a press at offset (10,5), the result is (210,105).
            p.X += e.HorizontalOffset;

            p.Y += e.VerticalOffset;

            (adornedElement.OrderPartition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs).SearchServer(p);
        }

        /// <summary>
        /// WPF sends only the change since the drag started, and it is passed on unchanged; the
        /// interaction handler applies the move.
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // get adorned element

            ServerInfo adornedElement = AdornedElement as ServerInfo;

            // The handler is looked up again on every delta, so a change of active handler during
            // the drag is picked up.
            ImageEventArgs pdfPageViewInteractionHandler = adornedElement.OrderPartition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs;

            // move

            pdfPageViewInteractionHandler.TestFile(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// The completion point is the move thumb's origin after conversion, without the drag
        /// offsets the start handler adds.
        /// </summary>
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // get adorned element

            ServerInfo adornedElement = AdornedElement as ServerInfo;

            // end move

            Point p = moveThumb.PointToScreen(new Point(0, 0));

            // This matches the conversion used in MoveThumb_DragStarted, so both ends of the move
            // are in the same view coordinates.
            p = adornedElement.OrderPartition.GenerateRegistry.PointFromScreenEx(p);

            (adornedElement.OrderPartition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs).ViewOptions(p);
        }

        /// <summary>
        /// Handles the ResizeHandle DragStarted event, does the hit testing
        /// </summary>
        private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            // get adorned element

            ServerInfo adornedElement = AdornedElement as ServerInfo;

            // The resize handlers use the same interaction handler as the move handlers, and each
            // handler method has a counterpart per edge or corner.
            ImageEventArgs pdfPageViewInteractionHandler = adornedElement.OrderPartition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs;

            // The point starts from the move thumb's origin, not the dragged resize thumb's, and
            // then gets the drag offsets.
            Point p = moveThumb.PointToScreen(new Point(0, 0));

            p = adornedElement.OrderPartition.GenerateRegistry.PointFromScreenEx(p);

            p.X += e.HorizontalOffset;

            p.Y += e.VerticalOffset;

            // The sender is the resize thumb whose Tag was set in CreateThumbs. A Tag value with
            // no case leaves the drag start unhandled.
            switch ((StreamCollection)(sender as Thumb).Tag)
            {
                // top left

                case StreamCollection.uriInstance:
                    pdfPageViewInteractionHandler.TestSymbol(p);
                    break;

                // top

                case StreamCollection.currentGenerator:
                    pdfPageViewInteractionHandler.DisposeDockingPane(p);
                    break;

                // top right

                case StreamCollection.lineLength:
                    pdfPageViewInteractionHandler.ConnectRegistry(p);
                    break;

                // right

                case StreamCollection.managerDisposed:
                    pdfPageViewInteractionHandler.CopyLine(p);
                    break;

                // bottom right

                case StreamCollection.propStoreHandle:
                    pdfPageViewInteractionHandler.FormatStore(p);
                    break;

                // bottom

                case StreamCollection.rootKeywords:
                    pdfPageViewInteractionHandler.FormatOptions(p);
                    break;

                // bottom left

                case StreamCollection.parentFilter:
                    pdfPageViewInteractionHandler.DisconnectComponent(p);
                    break;

                case StreamCollection.dataCount:
                    pdfPageViewInteractionHandler.JoinAction(p);
                    break;
            }
        }

        /// <summary>
        /// Handles the ResizeHandle DragDelta event, does the resizing
        /// </summary>
        private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // get adorned element

            ServerInfo adornedElement = AdornedElement as ServerInfo;

            // Every delta forwards the horizontal and vertical change. The chosen method decides
            // which of the two values it uses for its edge.
            ImageEventArgs pdfPageViewInteractionHandler = adornedElement.OrderPartition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs;

            // resize

            switch ((StreamCollection)(sender as Thumb).Tag)
            {
                // top left

                case StreamCollection.uriInstance:
                    pdfPageViewInteractionHandler.ResolveRegistry(e.HorizontalChange, e.VerticalChange);
                    break;

                // top

                case StreamCollection.currentGenerator:
                    pdfPageViewInteractionHandler.DisposeSelection(e.HorizontalChange, e.VerticalChange);
                    break;

                // top right

                case StreamCollection.lineLength:
                    pdfPageViewInteractionHandler.ListNode(e.HorizontalChange, e.VerticalChange);
                    break;

                // right

                case StreamCollection.managerDisposed:
                    pdfPageViewInteractionHandler.FindDomain(e.HorizontalChange, e.VerticalChange);
                    break;

                // bottom right

                case StreamCollection.propStoreHandle:
                    pdfPageViewInteractionHandler.ViewAddin(e.HorizontalChange, e.VerticalChange);
                    break;

                // bottom

                case StreamCollection.rootKeywords:
                    pdfPageViewInteractionHandler.ToggleStream(e.HorizontalChange, e.VerticalChange);
                    break;

                // bottom left

                case StreamCollection.parentFilter:
                    pdfPageViewInteractionHandler.FindAssistant(e.HorizontalChange, e.VerticalChange);
                    break;

                case StreamCollection.dataCount:
                    pdfPageViewInteractionHandler.PrintGroup(e.HorizontalChange, e.VerticalChange);
                    break;
            }
        }

        /// <summary>
        /// The point is the converted move thumb origin, with no drag offsets, as in
        /// MoveThumb_DragCompleted.
        /// </summary>
        private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // get adorned element

            ServerInfo adornedElement = AdornedElement as ServerInfo;

            ImageEventArgs pdfPageViewInteractionHandler = adornedElement.OrderPartition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs;

            Point p = moveThumb.PointToScreen(new Point(0, 0));

            // Like the start and move handlers, this converts with PointFromScreenEx.
            p = adornedElement.OrderPartition.GenerateRegistry.PointFromScreenEx(p);

            // end resize

            switch ((StreamCollection)(sender as Thumb).Tag)
            {
                // top left

                case StreamCollection.uriInstance:
                    pdfPageViewInteractionHandler.UpdateOptions(p);
                    break;

                // top

                case StreamCollection.currentGenerator:
                    pdfPageViewInteractionHandler.SortComponent(p);
                    break;

                // top right

                case StreamCollection.lineLength:
                    pdfPageViewInteractionHandler.InsertBitmap(p);
                    break;

                // right

                case StreamCollection.managerDisposed:
                    pdfPageViewInteractionHandler.ClearControl(p);
                    break;

                // bottom right

                case StreamCollection.propStoreHandle:
                    pdfPageViewInteractionHandler.CopyDirectory(p);
                    break;

                // bottom

                case StreamCollection.rootKeywords:
                    pdfPageViewInteractionHandler.ShowMenuItem(p);
                    break;

                // bottom left

                case StreamCollection.parentFilter:
                    pdfPageViewInteractionHandler.DetachNetwork(p);
                    break;

                // left

                case StreamCollection.dataCount:
                    pdfPageViewInteractionHandler.PublishAddin(p);
                    break;
            }
        }

        // Detach the thumb event handlers
        internal virtual void ReleaseThumbs()
        {
            // This unhooks the handlers wired in CreateThumbs. The move thumb is not null-checked
            // because CreateThumbs always creates it.
            moveThumb.DragStarted -= MoveThumb_DragStarted;

            moveThumb.DragDelta -= MoveThumb_DragDelta;

            moveThumb.DragCompleted -= MoveThumb_DragCompleted;



            // The object cast makes this a plain reference comparison. A null field means that
            // handle's flag was not set when the thumbs were built.
            if ((object)topLeftThumb != null)
            {
                topLeftThumb.DragStarted -= ResizeHandle_DragStarted;

                topLeftThumb.DragDelta -= ResizeHandle_DragDelta;

                topLeftThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if ((object)topThumb != null)
            {
                topThumb.DragStarted -= ResizeHandle_DragStarted;

                topThumb.DragDelta -= ResizeHandle_DragDelta;

                topThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if ((object)topRightThumb != null)
            {
                topRightThumb.DragStarted -= ResizeHandle_DragStarted;

                topRightThumb.DragDelta -= ResizeHandle_DragDelta;

                topRightThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if ((object)rightThumb != null)
            {
                rightThumb.DragStarted -= ResizeHandle_DragStarted;

                rightThumb.DragDelta -= ResizeHandle_DragDelta;

                rightThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if ((object)bottomRightThumb != null)
            {
                bottomRightThumb.DragStarted -= ResizeHandle_DragStarted;

                bottomRightThumb.DragDelta -= ResizeHandle_DragDelta;

                bottomRightThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if ((object)bottomThumb != null)
            {
                bottomThumb.DragStarted -= ResizeHandle_DragStarted;

                bottomThumb.DragDelta -= ResizeHandle_DragDelta;

                bottomThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if ((object)bottomLeftThumb != null)
            {
                bottomLeftThumb.DragStarted -= ResizeHandle_DragStarted;

                bottomLeftThumb.DragDelta -= ResizeHandle_DragDelta;

                bottomLeftThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if ((object)leftThumb != null)
            {
                leftThumb.DragStarted -= ResizeHandle_DragStarted;

                leftThumb.DragDelta -= ResizeHandle_DragDelta;

                leftThumb.DragCompleted -= ResizeHandle_DragCompleted;
            }
        }

        /// <summary>
        /// A right click on the frame reports a click on the annotation to the page view, with its
        /// position in three coordinate systems.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            // The cast chain assumes OrderPartition is a ConditionStream. Only the page view cast
            // is null-checked.
            ServerInfo adornedElement = AdornedElement as ServerInfo;

            // get annotation visual

            ConditionStream measurementFieldAdorner = adornedElement.OrderPartition as ConditionStream;

            // get page view

            PdfDocumentView pdfPageView = measurementFieldAdorner.GenerateRegistry as PdfDocumentView;

            // With no page view, nothing happens beyond the base handling.
            if (pdfPageView != null)
            {
                // The annotation is loaded into the page view's context menu only when the default
                // annotation context menu is enabled.
                if (pdfPageView.ShowDefaultAnnotationContextMenu)
                {
                    // load annotation in context menu of page view

                    pdfPageView.RegisterForm(measurementFieldAdorner.SearchServer);
                }

                // get position

                Point position = e.GetPosition(pdfPageView.PagesView);

                // get page
                PdfPage page = measurementFieldAdorner.ConnectStub.RegisterTreeNode.Page;

                // get visual pdf point that matches the point on the pdf view

                Graphics.PdfPoint visualPoint = measurementFieldAdorner.ConnectStub.OrderResource(pdfPageView.AdjustSizeWithScreenDpi(position.X),
                    pdfPageView.AdjustSizeWithScreenDpi(position.Y));

                // convert visual point to standard point coordinate system

                Graphics.PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);

                // create visual annotation click args

                PdfVisualAnnotationClickEventArgs visualAnnotationClickEventArgs = new PdfVisualAnnotationClickEventArgs(measurementFieldAdorner.SearchServer,
                    position, visualPoint, standardPoint, e.ChangedButton);

                // The position relative to PagesView goes through screen DPI adjustment, then
                // becomes a visual PDF point, then a standard page point, and all three travel in
                // the arguments with the button.
                pdfPageView.DisposeSelection(visualAnnotationClickEventArgs);
            }
        }
    }
}
