/*
 * Draws a selection frame over a ComponentDesigner. The frame has one move thumb that covers the
 * element plus a margin, and up to eight resize handles chosen by a bit mask. The constructor
 * reads the mask, builds the thumbs into a VisualCollection and hooks their drag events;
 * ArrangeOverride then lays them out around the adorned element's desired size. Each drag event
 * becomes a point or a pair of deltas and is forwarded to the SymbolProvider reached through the
 * designer's DisconnectSelection.ChangeToolbar.InteractionHandler, with the handle identified by
 * its FileSite tag. Hovering shows a freshly generated tooltip, releasing the right button builds
 * a click event in page coordinates, and BuildBuilder detaches the drag handlers again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    // ReSharper disable once InconsistentNaming
    internal class IconFactory : Adorner
    {
        #region Constructors

        /// <summary>
        /// The order of assignments matters. _actionsType must be set before BuildAdornerCorners
        /// because the AllowResize properties read it to decide which handles to create, and
        /// _visualChildren must exist because BuildAdornerCorners clears and fills it. The thumb
        /// appearance comes from the annotation selection rectangle settings of the designer's
        /// toolbar.
        /// </summary>
        internal IconFactory(ComponentDesigner component, int actionsType, bool canDelete)
            : base(component)
        {
            // Without this flag ArrangeOverride skips placing the thumbs entirely; nothing in this
            // class clears it.
            _extendVisualFlags = true;
            _actionsType = actionsType;
            _resizeThumbSize = 6;

            _visualChildren = new VisualCollection(this);
            BuildAdornerCorners(component.DisconnectSelection.ChangeToolbar.AnnotationSelectionRectangleAppearance, canDelete);
            // A zero delay makes the tooltip built in OnMouseEnter appear as soon as the pointer
            // enters the frame.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        #endregion

        #region Consts

        /// <summary>
        /// Combined mask 8 | 4, enabling only the bottom-right and bottom handles.
        /// </summary>
        internal const int resizeSouthAndSouthEast = 12;
        /// <summary>
        /// Each handle owns one bit, so a mask is any OR of these values. BuildAdornerCorners
        /// creates, and ArrangeOverride places, only the handles whose bit is set.
        /// </summary>
        internal const int resizeNorthWest = 128; // top left handle
        internal const int resizeNorth = 64; // top handle
        internal const int resizeNorthEast = 32; // top right handle
        internal const int resizeEast = 16; // right handle
        internal const int resizeSouthEast = 8; // bottom right handle
        internal const int resizeSouth = 4; // bottom handle
        internal const int resizeSouthWest = 2; // bottom left handle
        internal const int resizeWest = 1; // left handle
        /// <summary>
        /// 255 is the OR of all eight bits, 1 through 128.
        /// </summary>
        internal const int resizeAll = 255; // all handles

        #endregion

        #region Fields

        /// <summary>
        /// Holds the move thumb at index 0, followed by the created handles in NW, N, NE, E, SE, S,
        /// SW, W order. Because WPF draws later children above earlier ones, the handles render
        /// over the move thumb.
        /// </summary>
        protected VisualCollection _visualChildren;
        /// <summary>
        /// Spans the adorned element plus a margin, so dragging anywhere on the frame moves the
        /// selection.
        /// </summary>
        protected Thumb _moveThumb;

        /// <summary>
        /// Each handle field stays null when its bit is absent from the mask at construction time,
        /// which is why BuildBuilder tests them for null.
        /// </summary>
        protected Thumb _resizeThumbNW;
        protected Thumb _resizeThumbN;
        protected Thumb _resizeThumbNE;
        protected Thumb _resizeThumbE;
        protected Thumb _resizeThumbSE;
        protected Thumb _resizeThumbS;
        protected Thumb _resizeThumbSW;
        protected Thumb _resizeThumbW;

        protected bool _extendVisualFlags;
        /// <summary>
        /// Bit mask built from the resize constants above.
        /// </summary>
        protected int _actionsType;
        /// <summary>
        /// Margin in pixels by which the move thumb extends past the element on every side. It is
        /// also subtracted when centring the edge handles, being half of their fixed 12-pixel size.
        /// </summary>
        protected int _resizeThumbSize;

        #endregion

        #region Public properties

        /// <summary>
        /// The setter only stores the new mask; thumbs are created from the mask once, in the
        /// constructor.
        /// </summary>
        internal int ActionsType
        {
            get { return _actionsType; }
            set { _actionsType = value; }
        }

        /// <summary>
        /// A handle is allowed when its whole bit is present. For example, a mask of 255 gives 255
        /// &amp; 128 = 128, so true, while a mask of 12 gives 12 &amp; 128 = 0, so false.
        /// </summary>
        internal bool AllowResizeNW
        {
            get { return (_actionsType & resizeNorthWest) == resizeNorthWest; }
        }

        internal bool AllowResizeN
        {
            get { return (_actionsType & resizeNorth) == resizeNorth; }
        }

        internal bool AllowResizeNE
        {
            get { return (_actionsType & resizeNorthEast) == resizeNorthEast; }
        }

        internal bool AllowResizeE
        {
            get { return (_actionsType & resizeEast) == resizeEast; }
        }

        internal bool AllowResizeSE
        {
            get { return (_actionsType & resizeSouthEast) == resizeSouthEast; }
        }

        internal bool AllowResizeS
        {
            get { return (_actionsType & resizeSouth) == resizeSouth; }
        }

        internal bool AllowResizeSW
        {
            get { return (_actionsType & resizeSouthWest) == resizeSouthWest; }
        }

        internal bool AllowResizeW
        {
            get { return (_actionsType & resizeWest) == resizeWest; }
        }

        internal int ResizeThumbSize
        {
            get { return _resizeThumbSize; }
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Together with GetVisualChild this exposes the thumbs as the adorner's only visual
        /// children.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        /// <summary>
        /// The tooltip is regenerated on every enter from the designer's current selection set
        /// rather than kept between hovers.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            var adorner = AdornedElement as ComponentDesigner;

            ToolTip = adorner.GenerateRegistry(adorner.DisconnectSelection as EditorSet);
        }

        /// <summary>
        /// Clearing it here pairs with OnMouseEnter so each hover starts from a fresh tooltip.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            ToolTip = null;
        }

        #endregion

        #region Virtual methods

        /// <summary>
        /// The base version returns a plain Thumb and ignores the appearance; NodeList overrides
        /// it. Because it runs from the base constructor through BuildAdornerCorners, an override
        /// runs before any derived constructor body and must not rely on fields that body would
        /// set.
        /// </summary>
        internal virtual Thumb GenerateThumb(PathVisualAppearance resizeThumb)
        {
            return new Thumb();
        }

        /// <summary>
        /// Clearing first means a repeated call replaces the thumbs instead of adding a second set.
        /// </summary>
        protected virtual void BuildAdornerCorners(PathVisualAppearance resizeThumb, bool canDelete)
        {
            _visualChildren.Clear();

            var adorner = AdornedElement as ComponentDesigner;

            // The move thumb is a BookmarkTable built from the designer, the appearance and
            // canDelete. It is created whatever the mask holds.
            _moveThumb = new BookmarkTable(adorner, resizeThumb, canDelete);
            _moveThumb.Cursor = Cursors.SizeAll;

            _moveThumb.DragStarted += MoveThumb_DragStarted;
            _moveThumb.DragDelta += MoveThumb_DragDelta;
            _moveThumb.DragCompleted += MoveThumb_DragCompleted;

            // ReSharper disable once UnusedVariable
            int i = _visualChildren.Add(_moveThumb);

            // Each handle block follows the same pattern: create it through GenerateThumb, give it
            // a cursor matching its direction, tag it with a FileSite value, and hook the shared
            // resize handlers. The tag is the only thing those handlers use to tell handles apart,
            // so every handle needs a distinct tag.
            if (AllowResizeNW)
            {
                _resizeThumbNW = GenerateThumb(resizeThumb);
                // Opposite corners NW and SE share the diagonal SizeNWSE cursor, just as NE and SW
                // share SizeNESW.
                _resizeThumbNW.Cursor = Cursors.SizeNWSE;
                _resizeThumbNW.Tag = FileSite.urlMap;

                _resizeThumbNW.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbNW.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbNW.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbNW);
            }


            if (AllowResizeN)
            {
                _resizeThumbN = GenerateThumb(resizeThumb);
                _resizeThumbN.Cursor = Cursors.SizeNS;
                _resizeThumbN.Tag = FileSite.activePath;

                _resizeThumbN.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbN.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbN.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbN);
            }

            if (AllowResizeNE)
            {
                _resizeThumbNE = GenerateThumb(resizeThumb);
                _resizeThumbNE.Cursor = Cursors.SizeNESW;
                _resizeThumbNE.Tag = FileSite.firstVersion;

                _resizeThumbNE.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbNE.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbNE.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbNE);
            }

            if (AllowResizeE)
            {
                _resizeThumbE = GenerateThumb(resizeThumb);
                _resizeThumbE.Cursor = Cursors.SizeWE;
                _resizeThumbE.Tag = FileSite.timerDisposed;

                _resizeThumbE.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbE.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbE.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbE);
            }

            if (AllowResizeSE)
            {
                _resizeThumbSE = GenerateThumb(resizeThumb);
                _resizeThumbSE.Cursor = Cursors.SizeNWSE;
                _resizeThumbSE.Tag = FileSite.wrapperSet;

                _resizeThumbSE.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbSE.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbSE.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbSE);
            }

            if (AllowResizeS)
            {
                _resizeThumbS = GenerateThumb(resizeThumb);
                _resizeThumbS.Cursor = Cursors.SizeNS;
                _resizeThumbS.Tag = FileSite.rootHandler;

                _resizeThumbS.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbS.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbS.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbS);
            }

            if (AllowResizeSW)
            {
                _resizeThumbSW = GenerateThumb(resizeThumb);
                _resizeThumbSW.Cursor = Cursors.SizeNESW;
                _resizeThumbSW.Tag = FileSite.syncObjectID;

                _resizeThumbSW.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbSW.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbSW.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbSW);
            }

            if (AllowResizeW)
            {
                _resizeThumbW = GenerateThumb(resizeThumb);
                _resizeThumbW.Cursor = Cursors.SizeWE;
                _resizeThumbW.Tag = FileSite.colorHandle;

                _resizeThumbW.DragStarted += ResizeHandle_DragStarted;
                _resizeThumbW.DragDelta += ResizeHandle_DragDelta;
                _resizeThumbW.DragCompleted += ResizeHandle_DragCompleted;

                // ReSharper disable once UnusedVariable
                i = _visualChildren.Add(_resizeThumbW);
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Index order follows _visualChildren, with the move thumb first.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }

        /// <summary>
        /// Positions are in the adorned element's coordinate space, where (0,0) is its top-left
        /// corner, so negative offsets land outside the element.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (_extendVisualFlags)
            {
                // Uses the element's DesiredSize, so the frame follows the size from the last
                // measure pass.
                var new_size = new Rect(AdornedElement.DesiredSize);

                // With the margin of 6 and an element of 100 by 40, the move thumb is arranged at
                // (-6,-6) with a size of 112 by 52.
                _moveThumb.Arrange(new Rect(-_resizeThumbSize, -_resizeThumbSize,
                    new_size.Width + 2 * _resizeThumbSize, new_size.Height + 2 * _resizeThumbSize));

                if (AllowResizeNW)
                {
                    // Handles are a fixed 12 by 12. The corner ones sit just outside the element;
                    // this one ends exactly at its top-left corner.
                    _resizeThumbNW.Arrange(new Rect(-12, -12, 12, 12));
                }

                if (AllowResizeN)
                {
                    // Edge handles are centred on their side. For a width of 100, the top handle
                    // starts at 100/2 - 6 = 44 and spans to 56, since 6 is half the 12-pixel
                    // handle width.
                    _resizeThumbN.Arrange(new Rect(
                        new_size.Width / 2 - _resizeThumbSize,
                        -12, 12, 12));
                }

                if (AllowResizeNE)
                {
                    // Starts at the right edge, so it lies just beyond the top-right corner.
                    _resizeThumbNE.Arrange(new Rect(new_size.Width, -12, 12, 12));
                }

                if (AllowResizeE)
                {
                    _resizeThumbE.Arrange(new Rect(new_size.Width, new_size.Height / 2 - _resizeThumbSize,
                        12, 12));
                }

                if (AllowResizeSE)
                {
                    _resizeThumbSE.Arrange(new Rect(new_size.Width, new_size.Height, 12, 12));
                }

                if (AllowResizeS)
                {
                    _resizeThumbS.Arrange(new Rect(new_size.Width / 2 - _resizeThumbSize,
                        new_size.Height, 12, 12));
                }

                if (AllowResizeSW)
                {
                    _resizeThumbSW.Arrange(new Rect(-12, new_size.Height, 12, 12));
                }

                if (AllowResizeW)
                {
                    _resizeThumbW.Arrange(new Rect(-12, new_size.Height / 2 - _resizeThumbSize,
                        12, 12));
                }
            }

            // The returned size comes from the base implementation; the thumb positions set above
            // do not change it.
            return base.ArrangeOverride(finalSize);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Converts the move thumb's top-left corner to the toolbar's coordinates through screen
        /// space, then adds the offset of the press inside the thumb. For a thumb corner at (50,30)
        /// and a press offset of (4,7), QuoteContext receives (54,37). Its boolean result is not
        /// used.
        /// </summary>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            var component_designer = AdornedElement as ComponentDesigner;

            var point = _moveThumb.PointToScreen(new Point(0, 0));
            point = component_designer.DisconnectSelection.ChangeToolbar.PointFromScreen(point);

            point.X += e.HorizontalOffset;
            point.Y += e.VerticalOffset;

            // ReSharper disable once UnusedVariable
            bool b = (component_designer.DisconnectSelection.ChangeToolbar.InteractionHandler
                as SymbolProvider).QuoteContext(point);
        }

        /// <summary>
        /// Forwards the raw horizontal and vertical change of each drag step without converting
        /// coordinates.
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ((AdornedElement as ComponentDesigner).
                DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider).
                AllocateTemplate(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Unlike the start handler, no press offset is added: the point passed on is the move
        /// thumb's own top-left corner in toolbar coordinates.
        /// </summary>
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var component_designer = AdornedElement as ComponentDesigner;

            var point = _moveThumb.PointToScreen(new Point(0, 0));
            point = component_designer.DisconnectSelection.ChangeToolbar.PointFromScreen(point);

            (component_designer.DisconnectSelection.ChangeToolbar.InteractionHandler
                as SymbolProvider).ClearTextFile(point);
        }

        /// <summary>
        /// The reference point is computed from the move thumb, not the dragged handle. Every
        /// handle therefore reports the frame's top-left corner plus the press offset, and the
        /// handle's FileSite tag then picks which provider method receives it.
        /// </summary>
        private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            var component_designer = AdornedElement as ComponentDesigner;
            var handler = component_designer.DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider;
            var point = _moveThumb.PointToScreen(new Point(0, 0));
            point = component_designer.DisconnectSelection.ChangeToolbar.PointFromScreen(point);

            point.X += e.HorizontalOffset;
            point.Y += e.VerticalOffset;

            // The switch unboxes Tag as the FileSite value each handle received in
            // BuildAdornerCorners.
            var resize_thumb = sender as Thumb;

            switch ((FileSite)resize_thumb.Tag)
            {
                case FileSite.urlMap:
                    handler.AddDomain(point);
                    break;

                case FileSite.activePath:
                    handler.CheckConnection(point);
                    break;

                case FileSite.firstVersion:
                    handler.ExtractMenu(point);
                    break;

                case FileSite.timerDisposed:
                    handler.EnableDirectory(point);
                    break;

                case FileSite.wrapperSet:
                    handler.DeleteAddin(point);
                    break;

                case FileSite.rootHandler:
                    handler.ReplaceBookmark(point);
                    break;

                case FileSite.syncObjectID:
                    handler.DisconnectMethod(point);
                    break;

                case FileSite.colorHandle:
                    handler.ShowClient(point);
                    break;
            }
        }

        /// <summary>
        /// Dispatches by tag in the same way as the start handler, but each step passes the drag
        /// change in both axes rather than a point.
        /// </summary>
        private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // ReSharper disable once PossibleNullReferenceException
            var handler = ((AdornedElement as ComponentDesigner).
                DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider);

            var resize_thumb = sender as Thumb;

            switch ((FileSite)resize_thumb.Tag)
            {
                case FileSite.urlMap:
                    handler.ClearCommand(e.HorizontalChange, e.VerticalChange);
                    break;

                case FileSite.activePath:
                    handler.PublishQueue(e.HorizontalChange, e.VerticalChange);
                    break;

                case FileSite.firstVersion:
                    handler.ReduceStub(e.HorizontalChange, e.VerticalChange);
                    break;

                case FileSite.timerDisposed:
                    handler.DisposePackage(e.HorizontalChange, e.VerticalChange);
                    break;

                case FileSite.wrapperSet:
                    handler.UnregisterToolbar(e.HorizontalChange, e.VerticalChange);
                    break;

                case FileSite.rootHandler:
                    handler.UncheckConfig(e.HorizontalChange, e.VerticalChange);
                    break;

                case FileSite.syncObjectID:
                    handler.FormatStream(e.HorizontalChange, e.VerticalChange);
                    break;

                case FileSite.colorHandle:
                    handler.PublishIcon(e.HorizontalChange, e.VerticalChange);
                    break;
            }
        }

        /// <summary>
        /// Reports the frame's top-left corner in toolbar coordinates, without a press offset, to
        /// the completion method chosen by the handle's tag.
        /// </summary>
        private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var component_designer = AdornedElement as ComponentDesigner;
            var handler = component_designer.DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider;

            var point = _moveThumb.PointToScreen(new Point(0, 0));
            point = component_designer.DisconnectSelection.ChangeToolbar.PointFromScreen(point);

            var resize_thumb = sender as Thumb;

            switch ((FileSite)resize_thumb.Tag)
            {
                case FileSite.urlMap:
                    handler.ListView(point);
                    break;

                case FileSite.activePath:
                    handler.EnableDatabase(point);
                    break;

                case FileSite.firstVersion:
                    handler.ConnectGroup(point);
                    break;

                case FileSite.timerDisposed:
                    handler.FreeActivator(point);
                    break;

                case FileSite.wrapperSet:
                    handler.UpdateSymbol(point);
                    break;

                case FileSite.rootHandler:
                    handler.UncheckNetwork(point);
                    break;

                case FileSite.syncObjectID:
                    handler.GeneratePane(point);
                    break;

                case FileSite.colorHandle:
                    handler.ClearIcon(point);
                    break;
            }
        }

        #endregion

        #region Virtual private methods

        /// <summary>
        /// Detaches every drag handler attached in BuildAdornerCorners. The move thumb is not
        /// null-checked because it is always created; the handles are, since only those allowed by
        /// the mask exist.
        /// </summary>
        internal virtual void BuildBuilder()
        {
            _moveThumb.DragStarted -= MoveThumb_DragStarted;
            _moveThumb.DragDelta -= MoveThumb_DragDelta;
            _moveThumb.DragCompleted -= MoveThumb_DragCompleted;

            if (_resizeThumbNW != null)
            {
                _resizeThumbNW.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbNW.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbNW.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if (_resizeThumbN != null)
            {
                _resizeThumbN.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbN.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbN.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if (_resizeThumbNE != null)
            {
                _resizeThumbNE.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbNE.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbNE.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if (_resizeThumbE != null)
            {
                _resizeThumbE.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbE.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbE.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if (_resizeThumbSE != null)
            {
                _resizeThumbSE.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbSE.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbSE.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if (_resizeThumbS != null)
            {
                _resizeThumbS.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbS.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbS.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if (_resizeThumbSW != null)
            {
                _resizeThumbSW.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbSW.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbSW.DragCompleted -= ResizeHandle_DragCompleted;
            }

            if (_resizeThumbW != null)
            {
                _resizeThumbW.DragStarted -= ResizeHandle_DragStarted;
                _resizeThumbW.DragDelta -= ResizeHandle_DragDelta;
                _resizeThumbW.DragCompleted -= ResizeHandle_DragCompleted;
            }
        }

        /// <summary>
        /// After the base handling, this may pass the selection's QuoteContext to RegisterStream.
        /// It then maps the release position into page terms and hands the result to HideDevice.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            var editor_set = (AdornedElement as ComponentDesigner).DisconnectSelection as EditorSet;

            if (editor_set.ChangeToolbar.ShowDefaultAnnotationContextMenu)
            {
                editor_set.ChangeToolbar.RegisterStream(editor_set.QuoteContext);
            }

            // The position is taken relative to PagesView. Each coordinate then goes through
            // CheckSolution, and the pair goes through FreeCondition, before the page converts it
            // to a standard point.
            var point = e.GetPosition(editor_set.ChangeToolbar.PagesView);
            var page = editor_set.ToggleConnection.SelectToolbox.Page;

            var p = editor_set.ToggleConnection.FreeCondition(editor_set.ChangeToolbar.CheckSolution(point.X),
                editor_set.ChangeToolbar.CheckSolution(point.Y));
            var uip = page.ConvertVisualPointToStandardPoint(p);

            // The event carries the context, the raw PagesView point, the converted point, the
            // page's standard point and the button that changed.
            var e1 = new PdfVisualAnnotationClickEventArgs(editor_set.QuoteContext, point, p, uip, e.ChangedButton);

            editor_set.ChangeToolbar.HideDevice(e1);
        }

        #endregion
    }

    /// <summary>
    /// Identical to IconFactory except for the thumb type created for each resize handle.
    /// </summary>
    internal class NodeList : IconFactory
    {
        internal NodeList(ComponentDesigner component, int actionsType, bool canDelete)
            : base(component, actionsType, canDelete)
        {
        }

        /// <summary>
        /// Returns a ClientOptions built with the appearance, which the base version discards.
        /// </summary>
        internal override Thumb GenerateThumb(PathVisualAppearance resizeThumb)
        {
            return new ClientOptions(resizeThumb);
        }
    }
}
