using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using MivaFen.Graphics;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    #region AnnotationAdorner

    /// <summary>
    /// Class that represents adorners for PdfVisualAnnotation controls.
    /// </summary>
    internal class IconInfo : Adorner
    {

        /// <summary>
        /// Side length in pixels of every resize handle.
        /// </summary>
        internal const int ThumbExtent = 12; 

        /// <summary>
        /// One bit per handle, clockwise from top left; combine with | to choose handles. For
        /// example, 128 | 8 gives only the two corners on the diagonal.
        /// </summary>
        internal const int TopLeftThumbFlag = 128; 

        internal const int TopThumbFlag = 64; 

        internal const int TopRightThumbFlag = 32; 

        internal const int RightThumbFlag = 16; 

        internal const int BottomRightThumbFlag = 8; 

        internal const int BottomThumbFlag = 4; 

        internal const int BottomLeftThumbFlag = 2; 

        internal const int LeftThumbFlag = 1; 

        /// <summary>
        /// All eight bits set: every handle is created.
        /// </summary>
        internal const int AllThumbFlags = 255; 
        #region Fields

        /// <summary>
        /// Container for hold visual children.
        /// </summary>
        protected VisualCollection _container;

        /// <summary>
        /// Top left thumb control of the adorner.
        /// </summary>
        protected Thumb _topLeftThumb;

        /// <summary>
        /// Top thumb control of the adorner.
        /// </summary>
        protected Thumb _topThumb;

        /// <summary>
        /// Top right thumb control of the adorner.
        /// </summary>
        protected Thumb _topRightThumb;

        /// <summary>
        /// Right thumb control of the adorner.
        /// </summary>
        protected Thumb _rightThumb;

        /// <summary>
        /// Bottom right thumb control of the adorner.
        /// </summary>
        protected Thumb _bottomRightThumb;

        /// <summary>
        /// Bottom thumb control of the adorner.
        /// </summary>
        protected Thumb _bottomThumb;

        /// <summary>
        /// Bottom left thumb control of the adorner.
        /// </summary>
        protected Thumb _bottomLeftThumb;

        /// <summary>
        /// Left thumb control of the adorner.
        /// </summary>
        protected Thumb _leftThumb;

        /// <summary>
        /// Move thumb control of the adorner.
        /// </summary>
        protected Thumb _moveThumb;

        /// <summary>
        /// Determines whether to use the adorner to draw.
        /// </summary>
        protected bool _useDrawingAdorner;

        /// <summary>
        /// Determines what thumbs are created.
        /// </summary>
        protected int _whatThumbsToCreate;

        /// <summary>
        /// Determines thumb size.
        /// </summary>
        protected int _thumbSise;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes new instance of the AnnotationAdorner class.
        /// </summary>
        /// <param name="adornedElement">The UI element to be adorned.</param>
        /// <param name="whatThumbsToCreate">Determines what thumbs are created.</param>
        /// <param name="isLogAdorner">Determines whether adorner is log adorner.</param>
        internal IconInfo(OutlineType adornedElement, int whatThumbsToCreate, bool isLogAdorner) : base(adornedElement)
        {
            // Layout of the thumbs happens only while this is true; the constructor always sets
            // it.
            _useDrawingAdorner = true;

            _whatThumbsToCreate = whatThumbsToCreate;
            // Half of ThumbExtent: used as the frame margin and to centre edge handles. Example:
            // width 100 puts the top handle at x 44, spanning 44 to 56.
            _thumbSise = 6;

            _container = new VisualCollection(this);

            // The thumbs are built in the constructor, so the adorned element's action and its
            // selection settings must already be set.
            CloneStore(adornedElement.RemoveAction.ReplaceSelection.AnnotationSelectionRectangleAppearance, isLogAdorner);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Determines what thumbs are created.
        /// </summary>
        internal int WhatThumbsToCreate
        {
            get
            {
                return _whatThumbsToCreate;
            }
            set
            {
                // Changing the mask does not rebuild thumbs; the Is...Thumb checks in
                // ArrangeOverride then read the new bits. A bit set here without a matching thumb
                // built in CloneStore would leave that thumb field null.
                _whatThumbsToCreate = value;
            }
        }

        /// <summary>
        /// Returns "true" if top left thumb is used; otherwise "false".
        /// </summary>
        internal bool IsUpperLeftThumb
        {
            get
            {
                const int topLeftMask = TopLeftThumbFlag;
                // True only when the bit is set, regardless of the other bits.
                return (_whatThumbsToCreate & topLeftMask) == topLeftMask;
            }
        }

        /// <summary>
        /// Returns "true" if upper thumb is used; otherwise "false".
        /// </summary>
        internal bool IsUpperThumb
        {
            get
            {
                const int topMask = TopThumbFlag;
                return (_whatThumbsToCreate & topMask) == topMask;
            }
        }

        /// <summary>
        /// Returns "true" if top right thumb is used; otherwise "false".
        /// </summary>
        internal bool IsUpperRightThumb
        {
            get
            {
                const int topRightMask = TopRightThumbFlag;
                return (_whatThumbsToCreate & topRightMask) == topRightMask;
            }
        }

        /// <summary>
        /// Returns "true" if right thumb is used; otherwise "false".
        /// </summary>
        internal bool IsRightThumb
        {
            get
            {
                const int rightMask = RightThumbFlag;
                return (_whatThumbsToCreate & rightMask) == rightMask;
            }
        }

        /// <summary>
        /// Returns "true" if bottom right thumb is used; otherwise "false".
        /// </summary>
        internal bool IsBottomRightThumb
        {
            get
            {
                const int bottomRightMask = BottomRightThumbFlag;
                return (_whatThumbsToCreate & bottomRightMask) == bottomRightMask;
            }
        }

        /// <summary>
        /// Returns "true" if bottom thumb is used; otherwise "false".
        /// </summary>
        internal bool IsBottomThumb
        {
            get
            {
                const int bottomMask = BottomThumbFlag;
                return (_whatThumbsToCreate & bottomMask) == bottomMask;
            }
        }

        /// <summary>
        /// Returns "true" if bottom left thumb is used; otherwise "false".
        /// </summary>
        internal bool IsBottomLeftThumb
        {
            get
            {
                const int bottomLeftMask = BottomLeftThumbFlag;
                return (_whatThumbsToCreate & bottomLeftMask) == bottomLeftMask;
            }
        }

        /// <summary>
        /// Returns "true" if left thumb is used; otherwise "false".
        /// </summary>
        internal bool IsLeftThumb
        {
            get
            {
                const int leftMask = LeftThumbFlag;
                return (_whatThumbsToCreate & leftMask) == leftMask;
            }
        }

        /// <summary>
        /// Determines thumb size.
        /// </summary>
        internal int ThumbSise
        {
            get
            {
                return _thumbSise;
            }
        }

        /// <summary>
        /// Returns a number that represents count of the visual elements in a collection.
        /// </summary>
        protected override int VisualChildrenCount { get { return _container.Count; } }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a resize thumb basing on the specified thumb settings.
        /// </summary>
        /// <param name="moveThumbSettings">Thumb settings.</param>
        /// <returns>New resize thumb.</returns>
        internal virtual Thumb EditStore(PathVisualAppearance moveThumbSettings)
        {
            return new Thumb();
        }

        /// <summary>
        /// Initializes resize and move thumbs.
        /// </summary>
        /// <param name="moveThumbSettings">Move thumb settings.</param>
        /// <param name="isLogAdorner">Determines whether adorner is log adorner.</param>
        protected virtual void CloneStore(PathVisualAppearance moveThumbSettings, bool isLogAdorner)
        {
            _container.Clear();

            OutlineType adornedOutlineInfo = this.AdornedElement as OutlineType;

            _moveThumb = new VectorHelper(adornedOutlineInfo, moveThumbSettings, isLogAdorner);
            _moveThumb.Cursor = Cursors.SizeAll;
            _moveThumb.DragStarted += new DragStartedEventHandler(MoveThumb_DragStarted);
            _moveThumb.DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
            _moveThumb.DragCompleted += new DragCompletedEventHandler(MoveThumb_DragCompleted);
            int index = _container.Add(_moveThumb);

            if (IsUpperLeftThumb)
            {
                _topLeftThumb = EditStore(moveThumbSettings);
                _topLeftThumb.Cursor = Cursors.SizeNWSE;
                // The Tag tells the shared resize handlers which edge or corner is being dragged;
                // each handle's tag must stay distinct.
                _topLeftThumb.Tag = NodeScope.wrapperMap;
                _topLeftThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _topLeftThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _topLeftThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                int index1 = _container.Add(_topLeftThumb);
            }

            if (IsUpperThumb)
            {
                _topThumb = EditStore(moveThumbSettings);
                _topThumb.Cursor = Cursors.SizeNS;
                _topThumb.Tag = NodeScope.rootValues;
                _topThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _topThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _topThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                _container.Add(_topThumb);
            }

            if (IsUpperRightThumb)
            {
                _topRightThumb = EditStore(moveThumbSettings);
                _topRightThumb.Cursor = Cursors.SizeNESW;
                _topRightThumb.Tag = NodeScope.outputDisposed;
                _topRightThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _topRightThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _topRightThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                int index1 = _container.Add(_topRightThumb);
            }

            if (IsRightThumb)
            {
                _rightThumb = EditStore(moveThumbSettings);
                _rightThumb.Cursor = Cursors.SizeWE;
                _rightThumb.Tag = NodeScope.lockInstance;
                _rightThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _rightThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _rightThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                _container.Add(_rightThumb);
            }

            if (IsBottomRightThumb)
            {
                _bottomRightThumb = EditStore(moveThumbSettings);
                _bottomRightThumb.Cursor = Cursors.SizeNWSE;
                _bottomRightThumb.Tag = NodeScope.queryInitialized;
                _bottomRightThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _bottomRightThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _bottomRightThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                int index1 = _container.Add(_bottomRightThumb);
            }

            if (IsBottomThumb)
            {
                _bottomThumb = EditStore(moveThumbSettings);
                _bottomThumb.Cursor = Cursors.SizeNS;
                _bottomThumb.Tag = NodeScope.outputLength;
                _bottomThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _bottomThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _bottomThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                _container.Add(_bottomThumb);
            }

            if (IsBottomLeftThumb)
            {
                _bottomLeftThumb = EditStore(moveThumbSettings);
                _bottomLeftThumb.Cursor = Cursors.SizeNESW;
                _bottomLeftThumb.Tag = NodeScope.fontCollection;
                _bottomLeftThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _bottomLeftThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _bottomLeftThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                int index1 = _container.Add(_bottomLeftThumb);
            }

            if (IsLeftThumb)
            {
                _leftThumb = EditStore(moveThumbSettings);
                _leftThumb.Cursor = Cursors.SizeWE;
                _leftThumb.Tag = NodeScope.lockAvailable;
                _leftThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
                _leftThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _leftThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);
                int index1 = _container.Add(_leftThumb);
            }

        }

        /// <summary>
        /// When implemented in a derived class, returns the element located at the specified index if elements have been explicitly added to the adorner layer.
        /// </summary>
        /// <param name="index">The index position of the visual object.</param>
        /// <returns>The element located at the specified index.</returns>
        protected override Visual GetVisualChild(int index)
        {
            return _container[index];
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a System.Windows.FrameworkElement derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Thumbs are placed in the adorned element's coordinates. Corner and edge handles sit
            // just outside the element's bounds, and the move frame extends _thumbSise beyond
            // every side.
            if (_useDrawingAdorner)
            {
                // Uses DesiredSize, so the frame follows the element's measured size rather than
                // its arranged size.
                Rect rect = new Rect(this.AdornedElement.DesiredSize);

                _moveThumb.Arrange(new Rect(-_thumbSise, -_thumbSise, rect.Width + 2 * _thumbSise, rect.Height + 2 * _thumbSise));

                if (IsUpperLeftThumb)
                    _topLeftThumb.Arrange(new Rect(-ThumbExtent, -ThumbExtent, ThumbExtent, ThumbExtent));

                if (IsUpperThumb)
                    _topThumb.Arrange(new Rect(rect.Width / 2 - _thumbSise, -ThumbExtent, ThumbExtent, ThumbExtent));

                if (IsUpperRightThumb)
                    _topRightThumb.Arrange(new Rect(rect.Width, -ThumbExtent, ThumbExtent, ThumbExtent));

                if (IsRightThumb)
                    _rightThumb.Arrange(new Rect(rect.Width, rect.Height / 2 - _thumbSise, ThumbExtent, ThumbExtent));

                if (IsBottomRightThumb)
                    _bottomRightThumb.Arrange(new Rect(rect.Width, rect.Height, ThumbExtent, ThumbExtent));

                if (IsBottomThumb)
                    _bottomThumb.Arrange(new Rect(rect.Width / 2 - _thumbSise, rect.Height, ThumbExtent, ThumbExtent));

                if (IsBottomLeftThumb)
                    _bottomLeftThumb.Arrange(new Rect(-ThumbExtent, rect.Height, ThumbExtent, ThumbExtent));

                if (IsLeftThumb)
                    _leftThumb.Arrange(new Rect(-ThumbExtent, rect.Height / 2 - _thumbSise, ThumbExtent, ThumbExtent));
            }

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Move thumb drag started event handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data.</param>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Converts the move thumb's origin to viewer coordinates and adds the press offset,
            // giving the press point in viewer space.
            OutlineType adornedOutlineInfo = (this.AdornedElement as OutlineType);
            Point p = _moveThumb.PointToScreen(new Point(0, 0));
            p = adornedOutlineInfo.RemoveAction.ReplaceSelection.PointFromScreen(p);
            p.X = p.X + e.HorizontalOffset;
            p.Y = p.Y + e.VerticalOffset;

            (adornedOutlineInfo.RemoveAction.ReplaceSelection.InteractionHandler as OptionsHelper).ProcessResource(p);
        }

        /// <summary>
        /// Move thumb drag delta event handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data.</param>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            (((this.AdornedElement as OutlineType).RemoveAction.ReplaceSelection.InteractionHandler) as OptionsHelper).TestOutline(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Move thumb drag completed event handler. 
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data.</param>
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // No press offset is added here: the end position is reported as the thumb's origin in
            // viewer coordinates.
            OutlineType adornedOutlineInfo = (this.AdornedElement as OutlineType);
            Point p = _moveThumb.PointToScreen(new Point(0, 0));
            p = adornedOutlineInfo.RemoveAction.ReplaceSelection.PointFromScreen(p);
            (adornedOutlineInfo.RemoveAction.ReplaceSelection.InteractionHandler as OptionsHelper).DeleteIcon(p);
        }

        /// <summary>
        /// Resize thumb drag started event handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data.</param>
        private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            OutlineType adornedOutlineInfo = (this.AdornedElement as OutlineType);
            OptionsHelper interactionHandler = adornedOutlineInfo.RemoveAction.ReplaceSelection.InteractionHandler as OptionsHelper;

            Point p = _moveThumb.PointToScreen(new Point(0, 0));
            p = adornedOutlineInfo.RemoveAction.ReplaceSelection.PointFromScreen(p);
            p.X = p.X + e.HorizontalOffset;
            p.Y = p.Y + e.VerticalOffset;

            // Each tag starts the matching edge or corner operation. A tag outside the eight cases
            // does nothing.
            switch ((NodeScope)(sender as Thumb).Tag)
            {
                case NodeScope.wrapperMap:
                    interactionHandler.ViewDeployment(p);
                    break;
                case NodeScope.rootValues:
                    interactionHandler.ProcessPath(p);
                    break;
                case NodeScope.outputDisposed:
                    interactionHandler.CloseDisk(p);
                    break;
                case NodeScope.lockInstance:
                    interactionHandler.ToggleQueue(p);
                    break;
                case NodeScope.queryInitialized:
                    interactionHandler.ViewTemplate(p);
                    break;
                case NodeScope.outputLength:
                    interactionHandler.SearchNetwork(p);
                    break;
                case NodeScope.fontCollection:
                    interactionHandler.OrderAction(p);
                    break;
                case NodeScope.lockAvailable:
                    interactionHandler.UnregisterDockingPane(p);
                    break;
            }
        }

        /// <summary>
        /// Resize thumb drag delta event handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data.</param>
        private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            OutlineType adornedOutlineInfo = (this.AdornedElement as OutlineType);
            OptionsHelper interactionHandler = adornedOutlineInfo.RemoveAction.ReplaceSelection.InteractionHandler as OptionsHelper;

            // Routes the deltas by the same tags as DragStarted, so a tag must map to the same
            // handle in all three handlers.
            switch ((NodeScope)(sender as Thumb).Tag)
            {
                case NodeScope.wrapperMap:
                    interactionHandler.UnregisterGroup(e.HorizontalChange, e.VerticalChange);
                    break;
                case NodeScope.rootValues:
                    interactionHandler.UncheckGroup(e.HorizontalChange, e.VerticalChange);
                    break;
                case NodeScope.outputDisposed:
                    interactionHandler.SearchWindow(e.HorizontalChange, e.VerticalChange);
                    break;
                case NodeScope.lockInstance:
                    interactionHandler.ClearRegistry(e.HorizontalChange, e.VerticalChange);
                    break;
                case NodeScope.queryInitialized:
                    interactionHandler.ProcessRegistry(e.HorizontalChange, e.VerticalChange);
                    break;
                case NodeScope.outputLength:
                    interactionHandler.RebuildDevice(e.HorizontalChange, e.VerticalChange);
                    break;
                case NodeScope.fontCollection:
                    interactionHandler.SplitAspect(e.HorizontalChange, e.VerticalChange);
                    break;
                case NodeScope.lockAvailable:
                    interactionHandler.ReplaceSolution(e.HorizontalChange, e.VerticalChange);
                    break;
            }
        }


        /// <summary>
        /// Resize thumb drag completed event handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data.</param>
        private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            OutlineType adornedOutlineInfo = (this.AdornedElement as OutlineType);
            OptionsHelper interactionHandler = adornedOutlineInfo.RemoveAction.ReplaceSelection.InteractionHandler as OptionsHelper;
            Point p = _moveThumb.PointToScreen(new Point(0, 0));
            p = adornedOutlineInfo.RemoveAction.ReplaceSelection.PointFromScreen(p);

            switch ((NodeScope)(sender as Thumb).Tag)
            {
                case NodeScope.wrapperMap:
                    interactionHandler.JoinGroup(p);
                    break;
                case NodeScope.rootValues:
                    interactionHandler.ReplaceAddin(p);
                    break;
                case NodeScope.outputDisposed:
                    interactionHandler.InsertSymbol(p);
                    break;
                case NodeScope.lockInstance:
                    interactionHandler.CopyProject(p);
                    break;
                case NodeScope.queryInitialized:
                    interactionHandler.OrderStream(p);
                    break;
                case NodeScope.outputLength:
                    interactionHandler.SaveTemplate(p);
                    break;
                case NodeScope.fontCollection:
                    interactionHandler.ResolveTeltanex(p);
                    break;
                case NodeScope.lockAvailable:
                    interactionHandler.ResolvePath(p);
                    break;
            }
        }

        /// <summary>
        /// Deinitializes resize and move thumbs.
        /// </summary>
        internal virtual void ChangeActivity()
        {
            // Removing a new delegate works because delegate equality compares target and method.
            _moveThumb.DragStarted -= new DragStartedEventHandler(MoveThumb_DragStarted);
            _moveThumb.DragDelta -= new DragDeltaEventHandler(MoveThumb_DragDelta);
            _moveThumb.DragCompleted -= new DragCompletedEventHandler(MoveThumb_DragCompleted);

            if (_topLeftThumb != null)
            {
                _topLeftThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _topLeftThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _topLeftThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
            if (_topThumb != null)
            {
                _topThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _topThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _topThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
            if (_topRightThumb != null)
            {
                _topRightThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _topRightThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _topRightThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
            if (_rightThumb != null)
            {
                _rightThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _rightThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _rightThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
            if (_bottomRightThumb != null)
            {
                _bottomRightThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _bottomRightThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _bottomRightThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
            if (_bottomThumb != null)
            {
                _bottomThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _bottomThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _bottomThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
            if (_bottomLeftThumb != null)
            {
                _bottomLeftThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _bottomLeftThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _bottomLeftThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
            if (_leftThumb != null)
            {
                _leftThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
                _leftThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
                _leftThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
            }
        }

        /// <summary>
        /// Raises the thumb's RightMouseButtonUp routed event.
        /// </summary>
        /// <param name="e">Argument that represents information about user gestures and input device status changes.</param>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            SymbolHelper selectedAnnotationAdorner = (this.AdornedElement as OutlineType).RemoveAction as SymbolHelper;
            // Showing the default menu is optional; the click event below is raised either way.
            if (selectedAnnotationAdorner.ReplaceSelection.ShowDefaultAnnotationContextMenu)
            {
                selectedAnnotationAdorner.ReplaceSelection.DeleteIcon(selectedAnnotationAdorner.DeleteIcon);
            }

            // The click point is taken relative to the pages view and converted to page visual and
            // then standard PDF coordinates for the event args.
            Point relative = e.GetPosition(selectedAnnotationAdorner.ReplaceSelection.PagesView);

            PdfPage page = selectedAnnotationAdorner.TestOutline.DisconnectProject.Page;
            PdfPoint visualPoint = selectedAnnotationAdorner.TestOutline.ExtractDevice(selectedAnnotationAdorner.ReplaceSelection.HideMenu(relative.X), selectedAnnotationAdorner.ReplaceSelection.HideMenu(relative.Y));
            PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
            PdfVisualAnnotationClickEventArgs ea = new PdfVisualAnnotationClickEventArgs(selectedAnnotationAdorner.DeleteIcon, relative, visualPoint, standardPoint, e.ChangedButton);

            // Raised on every right-button release over the adorner, not only when the menu is
            // shown.
            selectedAnnotationAdorner.ReplaceSelection.BatchBuildActivator(ea);
        }

        #endregion Methods
    }

    #endregion AnnotationAdorner
}
