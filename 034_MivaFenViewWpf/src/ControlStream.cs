/*
 * Draws selection thumbs over a WindowEditor and turns drags on them into calls on the
 * TreeNodeOptions interaction handler of the editor's DisconnectStream. The constructor stores a
 * bit mask, and EditRegistry builds a move thumb covering the element plus one resize thumb per
 * set bit, each tagged with a DirectorySettings value. ArrangeOverride places them around the
 * element's DesiredSize. Drag handlers map thumb positions through screen coordinates into
 * DisconnectStream coordinates, and resize handlers switch on the tag to pick start, delta or
 * completion methods. TestReference detaches the handlers; hover and right-click go through the
 * editor's AspectLoader.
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
    internal class ControlStream : System.Windows.Documents.Adorner
    {
        /// <summary>
        /// Side length in pixels of every resize handle; ArrangeOverride also uses it as the offset
        /// that puts corner and edge handles just outside the adorned element.
        /// </summary>
        internal const int uriInitialized = 12;
        /// <summary>
        /// One bit per resize handle, tested against generator by the flag properties below; the
        /// bits run clockwise from the top-left handle (128) through top, top-right, right,
        /// bottom-right, bottom and bottom-left to the left-edge handle (1).
        /// </summary>
        internal const int generatorDisposed = 128;
        internal const int childVersion = 64;
        internal const int previousCaption = 32;
        internal const int activeSession = 16;
        internal const int variableID = 8;
        internal const int addressToken = 4;
        internal const int fontPosition = 2;
        internal const int categoryHandle = 1;
        /// <summary>
        /// All eight handle bits together: 128+64+32+16+8+4+2+1 = 255, so passing it as the mask
        /// builds every resize handle.
        /// </summary>
        internal const int sessionInitialized = 255;
        /// <summary>
        /// Visual children of the adorner in insertion order, the move thumb first and then each
        /// created resize handle; WPF draws later children on top, so the handles stay above the
        /// move thumb.
        /// </summary>
        protected VisualCollection currentNames;
        /// <summary>
        /// Resize thumbs, left null when their bit is clear; these eight fields hold the top-left,
        /// top, top-right, right, bottom-right, bottom, bottom-left and left handles in that order.
        /// </summary>
        protected Thumb lastColor;
        protected Thumb idCollection;
        protected Thumb userDataID;
        protected Thumb wrapperCollection;
        protected Thumb log;
        protected Thumb nodeCount;
        protected Thumb reasonCount;
        protected Thumb nameAvailable;
        /// <summary>
        /// Move thumb created by EditRegistry during construction; its top-left corner is also the
        /// reference point for resize drags.
        /// </summary>
        protected Thumb sessionEnabled;
        /// <summary>
        /// Set to true by the constructor; ArrangeOverride positions thumbs only while it is true.
        /// </summary>
        protected bool lineToken;
        protected int generator;
        /// <summary>
        /// Half the handle size (6 of 12): the move thumb extends this far past each side, and
        /// edge-midpoint handles are shifted back by it so they are centred.
        /// </summary>
        protected int nodeHandle;

        internal ControlStream(WindowEditor editor, int handles, bool option)
            : base(editor)
        {
            lineToken = true;
            // The mask must be stored before EditRegistry runs, because the flag properties it
            // tests read generator.
            generator = handles;
            nodeHandle = 6;
            currentNames = new VisualCollection(this);
            // The move thumb and every resize thumb are built from the stream's
            // selection-rectangle appearance; option is passed only to the move thumb's
            // DeploymentLoader.
            EditRegistry(editor.DisconnectView.DisconnectStream.AnnotationSelectionRectangleAppearance, option);
            // A zero delay makes the tooltip set in OnMouseEnter appear at once.
            System.Windows.Controls.ToolTipService.SetInitialShowDelay(this, 0);
        }

        /// <summary>
        /// Raw handle mask; setting it adds or removes no thumbs, since only EditRegistry creates
        /// them, while ArrangeOverride re-reads the flags on every pass.
        /// </summary>
        internal int IncreaseCommand
        {
            get { return generator; }
            set { generator = value; }
        }

        /// <summary>
        /// True when the top-left bit (128) is set; for example a mask of 136 (128 + 8) makes this
        /// and DetachPlugin true and every other flag false.
        /// </summary>
        internal bool OpenEditor
        {
            get { return (generator & generatorDisposed) == generatorDisposed; }
        }

        internal bool AllocateStream
        {
            get { return (generator & childVersion) == childVersion; }
        }

        internal bool UncheckClient
        {
            get { return (generator & previousCaption) == previousCaption; }
        }

        internal bool NavigateReference
        {
            get { return (generator & activeSession) == activeSession; }
        }

        internal bool DetachPlugin
        {
            get { return (generator & variableID) == variableID; }
        }

        internal bool SearchCondition
        {
            get { return (generator & addressToken) == addressToken; }
        }

        internal bool UncheckGroup
        {
            get { return (generator & fontPosition) == fontPosition; }
        }

        internal bool ClearProject
        {
            get { return (generator & categoryHandle) == categoryHandle; }
        }

        /// <summary>
        /// Exposes the half-handle margin of 6 pixels.
        /// </summary>
        internal int DisconnectStub
        {
            get { return nodeHandle; }
        }

        /// <summary>
        /// WPF queries this count and GetVisualChild for the adorner's children, which is how the
        /// thumbs in currentNames get rendered and hit-tested.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return currentNames.Count; }
        }

        /// <summary>
        /// The tooltip is fetched from the editor's DisposeProject for its AspectLoader view each
        /// time the pointer enters, and is cleared in OnMouseLeave.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            var wrapper = AdornedElement as WindowEditor;
            ToolTip = wrapper.DisposeProject(wrapper.DisconnectView as AspectLoader);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            ToolTip = null;
        }

        /// <summary>
        /// Factory for resize handles: the base returns a plain Thumb, and derived classes override
        /// it to supply their own handle type.
        /// </summary>
        internal virtual System.Windows.Controls.Primitives.Thumb ShowGroup(PathVisualAppearance appearance)
        {
            return new System.Windows.Controls.Primitives.Thumb();
        }

        /// <summary>
        /// Rebuilds the children from scratch: clears the collection, adds the move thumb, then
        /// adds a resize thumb for each set bit, clockwise from top-left.
        /// </summary>
        protected virtual void EditRegistry(PathVisualAppearance appearance, bool option)
        {
            currentNames.Clear();
            var wrapper = AdornedElement as WindowEditor;
            sessionEnabled = new DeploymentLoader(wrapper, appearance, option);
            // The move thumb gets its own three handlers; all resize thumbs share the ResizeHandle
            // handlers, which tell the handles apart only by Tag.
            sessionEnabled.Cursor = System.Windows.Input.Cursors.SizeAll;
            sessionEnabled.DragStarted += MoveThumb_DragStarted;
            sessionEnabled.DragDelta += MoveThumb_DragDelta;
            sessionEnabled.DragCompleted += MoveThumb_DragCompleted;
            int moveIndex = currentNames.Add(sessionEnabled);
            if (OpenEditor)
            {
                lastColor = ShowGroup(appearance);
                lastColor.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                // Tag values come from DirectorySettings and do not follow the bit constant names:
                // top-left (bit 128) carries fontPosition, top variableID, top-right
                // categoryHandle, right activeSession, bottom-right currentNames, bottom
                // addressToken, bottom-left sessionInitialized and left previousCaption.
                lastColor.Tag = DirectorySettings.fontPosition;
                lastColor.DragStarted += ResizeHandle_DragStarted;
                lastColor.DragDelta += ResizeHandle_DragDelta;
                lastColor.DragCompleted += ResizeHandle_DragCompleted;
                int topLeftIndex = currentNames.Add(lastColor);
            }
            if (AllocateStream)
            {
                idCollection = ShowGroup(appearance);
                idCollection.Cursor = System.Windows.Input.Cursors.SizeNS;
                idCollection.Tag = DirectorySettings.variableID;
                idCollection.DragStarted += ResizeHandle_DragStarted;
                idCollection.DragDelta += ResizeHandle_DragDelta;
                idCollection.DragCompleted += ResizeHandle_DragCompleted;
                int topIndex = currentNames.Add(idCollection);
            }
            if (UncheckClient)
            {
                userDataID = ShowGroup(appearance);
                userDataID.Cursor = System.Windows.Input.Cursors.SizeNESW;
                userDataID.Tag = DirectorySettings.categoryHandle;
                userDataID.DragStarted += ResizeHandle_DragStarted;
                userDataID.DragDelta += ResizeHandle_DragDelta;
                userDataID.DragCompleted += ResizeHandle_DragCompleted;
                int topRightIndex = currentNames.Add(userDataID);
            }
            if (NavigateReference)
            {
                wrapperCollection = ShowGroup(appearance);
                wrapperCollection.Cursor = System.Windows.Input.Cursors.SizeWE;
                wrapperCollection.Tag = DirectorySettings.activeSession;
                wrapperCollection.DragStarted += ResizeHandle_DragStarted;
                wrapperCollection.DragDelta += ResizeHandle_DragDelta;
                wrapperCollection.DragCompleted += ResizeHandle_DragCompleted;
                int rightIndex = currentNames.Add(wrapperCollection);
            }
            if (DetachPlugin)
            {
                log = ShowGroup(appearance);
                log.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                log.Tag = DirectorySettings.currentNames;
                log.DragStarted += ResizeHandle_DragStarted;
                log.DragDelta += ResizeHandle_DragDelta;
                log.DragCompleted += ResizeHandle_DragCompleted;
                currentNames.Add(log);
            }
            if (SearchCondition)
            {
                nodeCount = ShowGroup(appearance);
                nodeCount.Cursor = System.Windows.Input.Cursors.SizeNS;
                nodeCount.Tag = DirectorySettings.addressToken;
                nodeCount.DragStarted += ResizeHandle_DragStarted;
                nodeCount.DragDelta += ResizeHandle_DragDelta;
                nodeCount.DragCompleted += ResizeHandle_DragCompleted;
                currentNames.Add(nodeCount);
            }
            if (UncheckGroup)
            {
                reasonCount = ShowGroup(appearance);
                reasonCount.Cursor = System.Windows.Input.Cursors.SizeNESW;
                reasonCount.Tag = DirectorySettings.sessionInitialized;
                reasonCount.DragStarted += ResizeHandle_DragStarted;
                reasonCount.DragDelta += ResizeHandle_DragDelta;
                reasonCount.DragCompleted += ResizeHandle_DragCompleted;
                currentNames.Add(reasonCount);
            }
            if (ClearProject)
            {
                nameAvailable = ShowGroup(appearance);
                nameAvailable.Cursor = System.Windows.Input.Cursors.SizeWE;
                nameAvailable.Tag = DirectorySettings.previousCaption;
                nameAvailable.DragStarted += ResizeHandle_DragStarted;
                nameAvailable.DragDelta += ResizeHandle_DragDelta;
                nameAvailable.DragCompleted += ResizeHandle_DragCompleted;
                currentNames.Add(nameAvailable);
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            return currentNames[index];
        }

        /// <summary>
        /// Positions thumbs from the adorned element's DesiredSize rather than finalSize. For a 100
        /// x 50 element the move thumb gets (-6, -6, 112, 62), the top handle (44, -12, 12, 12)
        /// centred on x = 50, and the right handle (100, 19, 12, 12) centred on y = 25.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (lineToken)
            {
                var size = new Rect(AdornedElement.DesiredSize);
                sessionEnabled.Arrange(new Rect(-nodeHandle, -nodeHandle, size.Width + 2 * nodeHandle, size.Height + 2 * nodeHandle));
                if (OpenEditor)
                {
                    // Corner handles sit entirely outside the element, touching its corner
                    // diagonally; here the handle's bottom-right meets the element's top-left at
                    // (0, 0).
                    lastColor.Arrange(new Rect(-uriInitialized, - uriInitialized, uriInitialized, uriInitialized));
                }
                if (AllocateStream)
                {
                    idCollection.Arrange(new Rect(size.Width / 2 - nodeHandle, - uriInitialized, uriInitialized, uriInitialized));
                }
                if (UncheckClient)
                {
                    userDataID.Arrange(new Rect(size.Width, - uriInitialized, uriInitialized, uriInitialized));
                }
                if (NavigateReference)
                {
                    wrapperCollection.Arrange(new Rect(size.Width, size.Height / 2 - nodeHandle, uriInitialized, uriInitialized));
                }
                if (DetachPlugin)
                {
                    log.Arrange(new Rect(size.Width, size.Height, uriInitialized, uriInitialized));
                }
                if (SearchCondition)
                {
                    nodeCount.Arrange(new Rect(size.Width / 2 - nodeHandle, size.Height, uriInitialized, uriInitialized));
                }
                if (UncheckGroup)
                {
                    reasonCount.Arrange(new Rect(- uriInitialized, size.Height, uriInitialized, uriInitialized));
                }
                if (ClearProject)
                {
                    nameAvailable.Arrange(new Rect(- uriInitialized, size.Height / 2 - nodeHandle, uriInitialized, uriInitialized));
                }
            }
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Starts a move. The thumb's origin goes to screen coordinates and back into
        /// DisconnectStream coordinates, because the adorner and the stream are different visuals.
        /// The press offset inside the thumb is then added, so DisableGroup receives the pressed
        /// point.
        /// </summary>
        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            var wrapper = AdornedElement as WindowEditor;
            Point thumb_ScreenPosition;
            thumb_ScreenPosition = ((System.Windows.Controls.Primitives.Thumb)sender).PointToScreen(new Point(0, 0));
            thumb_ScreenPosition = wrapper.DisconnectView.DisconnectStream.PointFromScreen(thumb_ScreenPosition);
            thumb_ScreenPosition.X = thumb_ScreenPosition.X + e.HorizontalOffset;
            thumb_ScreenPosition.Y = thumb_ScreenPosition.Y + e.VerticalOffset;
            bool result = ((wrapper.DisconnectView.DisconnectStream.InteractionHandler as TreeNodeOptions)).DisableGroup(thumb_ScreenPosition);
        }

        /// <summary>
        /// Forwards the horizontal and vertical change reported by the thumb, unchanged, to
        /// PrintBitmap.
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            ((AdornedElement as WindowEditor).DisconnectView.DisconnectStream.InteractionHandler as TreeNodeOptions).PrintBitmap(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Ends a move by passing the thumb's origin in DisconnectStream coordinates to JoinWindow;
        /// unlike the start, no press offset is added.
        /// </summary>
        private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var wrapper = AdornedElement as WindowEditor;
            Point thumb_ScreenPosition;
            thumb_ScreenPosition = ((Thumb)sender).PointToScreen(new Point(0, 0));
            thumb_ScreenPosition = wrapper.DisconnectView.DisconnectStream.PointFromScreen(thumb_ScreenPosition);
            (wrapper.DisconnectView.DisconnectStream.InteractionHandler as TreeNodeOptions).JoinWindow(thumb_ScreenPosition);
        }

        /// <summary>
        /// The resize start point is the move thumb's origin in DisconnectStream coordinates plus
        /// the press offset, which Thumb reports relative to the dragged handle; the handle's tag
        /// then picks one of eight start methods.
        /// </summary>
        private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            var wrapper = AdornedElement as WindowEditor;
            var commands = wrapper.DisconnectView.DisconnectStream.InteractionHandler as TreeNodeOptions;
            Point thumb_ScreenPosition;
            thumb_ScreenPosition = sessionEnabled.PointToScreen(new Point(0, 0));
            thumb_ScreenPosition = wrapper.DisconnectView.DisconnectStream.PointFromScreen(thumb_ScreenPosition);
            thumb_ScreenPosition.X = thumb_ScreenPosition.X + e.HorizontalOffset;
            thumb_ScreenPosition.Y = thumb_ScreenPosition.Y + e.VerticalOffset;
            // A tag outside the eight cases falls through the switch, and nothing is called.
            switch ((DirectorySettings)((System.Windows.Controls.Primitives.Thumb)sender).Tag)
            {
                case DirectorySettings.fontPosition:
                    commands.RegisterStream(thumb_ScreenPosition);
                    break;
                case DirectorySettings.variableID:
                    commands.GenerateReference(thumb_ScreenPosition);
                    break;
                case DirectorySettings.categoryHandle:
                    commands.ToggleSolution(thumb_ScreenPosition);
                    break;
                case DirectorySettings.activeSession:
                    commands.ListTeltanex(thumb_ScreenPosition);
                    break;
                case DirectorySettings.currentNames:
                    commands.EnableTreeNode(thumb_ScreenPosition);
                    break;
                case DirectorySettings.addressToken:
                    commands.AllocateDirectory(thumb_ScreenPosition);
                    break;
                case DirectorySettings.sessionInitialized:
                    commands.DetachBookmark(thumb_ScreenPosition);
                    break;
                case DirectorySettings.previousCaption:
                    commands.ViewActivator(thumb_ScreenPosition);
                    break;
            }
        }

        /// <summary>
        /// Routes each delta to the method paired with the handle's tag; that same tag chose the
        /// start and completion methods, so each handle runs a fixed start, delta and completion
        /// trio.
        /// </summary>
        private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var commands = (AdornedElement as WindowEditor).DisconnectView.DisconnectStream.InteractionHandler as TreeNodeOptions;
            switch ((DirectorySettings)((System.Windows.Controls.Primitives.Thumb)sender).Tag)
            {
                case DirectorySettings.fontPosition:
                    commands.ExitAction(e.HorizontalChange, e.VerticalChange);
                    break;
                case DirectorySettings.variableID:
                    commands.UncheckTreeNode(e.HorizontalChange, e.VerticalChange);
                    break;
                case DirectorySettings.categoryHandle:
                    commands.ResolveXmlFile(e.HorizontalChange, e.VerticalChange);
                    break;
                case DirectorySettings.activeSession:
                    commands.JoinOptions(e.HorizontalChange, e.VerticalChange);
                    break;
                case DirectorySettings.currentNames:
                    commands.FreeNetwork(e.HorizontalChange, e.VerticalChange);
                    break;
                case DirectorySettings.addressToken:
                    commands.ProcessDisk(e.HorizontalChange, e.VerticalChange);
                    break;
                case DirectorySettings.sessionInitialized:
                    commands.ConnectClient(e.HorizontalChange, e.VerticalChange);
                    break;
                case DirectorySettings.previousCaption:
                    commands.DisconnectTreeNode(e.HorizontalChange, e.VerticalChange);
                    break;
            }
        }

        /// <summary>
        /// Completion passes the move thumb's origin, without any press offset, to the completion
        /// method for the handle's tag.
        /// </summary>
        private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var wrapper = AdornedElement as WindowEditor;
            var commands = wrapper.DisconnectView.DisconnectStream.InteractionHandler as TreeNodeOptions;
            Point thumb_ScreenPosition;
            thumb_ScreenPosition = sessionEnabled.PointToScreen(new Point(0, 0));
            thumb_ScreenPosition = wrapper.DisconnectView.DisconnectStream.PointFromScreen(thumb_ScreenPosition);
            switch ((DirectorySettings)((System.Windows.Controls.Primitives.Thumb)sender).Tag)
            {
                case DirectorySettings.fontPosition:
                    commands.RegisterMethod(thumb_ScreenPosition);
                    break;
                case DirectorySettings.variableID:
                    commands.PrintPane(thumb_ScreenPosition);
                    break;
                case DirectorySettings.categoryHandle:
                    commands.DeleteDrive(thumb_ScreenPosition);
                    break;
                case DirectorySettings.activeSession:
                    commands.RegisterProcess(thumb_ScreenPosition);
                    break;
                case DirectorySettings.currentNames:
                    commands.BuildSolution(thumb_ScreenPosition);
                    break;
                case DirectorySettings.addressToken:
                    commands.FormatTeltanex(thumb_ScreenPosition);
                    break;
                case DirectorySettings.sessionInitialized:
                    commands.ChangeResource(thumb_ScreenPosition);
                    break;
                case DirectorySettings.previousCaption:
                    commands.AttachPartition(thumb_ScreenPosition);
                    break;
            }
        }

        /// <summary>
        /// Unhooks every handler that EditRegistry attached; the null checks skip handles whose bit
        /// was clear. Afterwards drags on the thumbs no longer reach the interaction handler,
        /// though the thumbs stay in currentNames.
        /// </summary>
        internal virtual void TestReference()
        {
            sessionEnabled.DragStarted -= MoveThumb_DragStarted;
            sessionEnabled.DragDelta -= MoveThumb_DragDelta;
            sessionEnabled.DragCompleted -= MoveThumb_DragCompleted;
            if (lastColor != null)
            {
                lastColor.DragStarted -= ResizeHandle_DragStarted;
                lastColor.DragDelta -= ResizeHandle_DragDelta;
                lastColor.DragCompleted -= ResizeHandle_DragCompleted;
            }
            if (idCollection != null)
            {
                idCollection.DragStarted -= ResizeHandle_DragStarted;
                idCollection.DragDelta -= ResizeHandle_DragDelta;
                idCollection.DragCompleted -= ResizeHandle_DragCompleted;
            }
            if (userDataID != null)
            {
                userDataID.DragStarted -= ResizeHandle_DragStarted;
                userDataID.DragDelta -= ResizeHandle_DragDelta;
                userDataID.DragCompleted -= ResizeHandle_DragCompleted;
            }
            if (wrapperCollection != null)
            {
                wrapperCollection.DragStarted -= ResizeHandle_DragStarted;
                wrapperCollection.DragDelta -= ResizeHandle_DragDelta;
                wrapperCollection.DragCompleted -= ResizeHandle_DragCompleted;
            }
            if (log != null)
            {
                log.DragStarted -= ResizeHandle_DragStarted;
                log.DragDelta -= ResizeHandle_DragDelta;
                log.DragCompleted -= ResizeHandle_DragCompleted;
            }
            if (nodeCount != null)
            {
                nodeCount.DragStarted -= ResizeHandle_DragStarted;
                nodeCount.DragDelta -= ResizeHandle_DragDelta;
                nodeCount.DragCompleted -= ResizeHandle_DragCompleted;
            }
            if (reasonCount != null)
            {
                reasonCount.DragStarted -= ResizeHandle_DragStarted;
                reasonCount.DragDelta -= ResizeHandle_DragDelta;
                reasonCount.DragCompleted -= ResizeHandle_DragCompleted;
            }
            if (nameAvailable != null)
            {
                nameAvailable.DragStarted -= ResizeHandle_DragStarted;
                nameAvailable.DragDelta -= ResizeHandle_DragDelta;
                nameAvailable.DragCompleted -= ResizeHandle_DragCompleted;
            }
        }

        /// <summary>
        /// On a right-click it opens the default annotation context menu if the stream allows one,
        /// then maps the click into page space and raises it through RegisterStream.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            var wrapper = (AdornedElement as WindowEditor);
            var control = wrapper.DisconnectView as AspectLoader;
            if (control.DisconnectStream.ShowDefaultAnnotationContextMenu)
            {
                control.DisconnectStream.LoadAssistant(control.PrintBitmap);
            }
            // The click position is taken relative to PagesView and each axis is passed through
            // ExtractEmulator. DisableGroup.SearchNode turns the result into a device point, which
            // the current page converts to a standard page point.
            Point position = e.GetPosition(control.DisconnectStream.PagesView as IInputElement);
            var page = control.DisableGroup.DisposeOptions.Page;
            PdfPoint devicePoint = control.DisableGroup.SearchNode((control.DisconnectStream.ExtractEmulator(position.X)), (control.DisconnectStream.ExtractEmulator(position.Y)));
            PdfPoint pagePoint = page.ConvertVisualPointToStandardPoint(devicePoint);
            // The event carries the annotation, the raw PagesView position, both converted points
            // and the button that was released.
            PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(control.PrintBitmap, position, devicePoint, pagePoint, e.ChangedButton);
            control.DisconnectStream.RegisterStream(eventArgs);
        }
    }
}
