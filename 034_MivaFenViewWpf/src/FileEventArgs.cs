/*
 * Manages a set of selected annotation containers on one page view. It moves, aligns, distributes
 * and resizes them, writes the changes back to the annotations and records undo entries. The
 * selection lives in enabled, with currentPropStore as the focused item, and NavigateNetwork and
 * DeployMethod keep each container's handle drawing and filterMap in step with it. Group
 * operations first build a cache of movable or resizable containers (ChangeMemory or
 * PublishDrive), storing each included container's allowed axes as a bool pair in its
 * QuoteContext; they then apply new bounds and drop the cache. A drag runs ChangeMemory, then
 * CloneConfig for each step, then SearchReference to commit. A handle resize of currentPropStore
 * runs ExitAspect, then an edge or corner handler, then an end handler that raises the resize-end
 * event and pushes an undo item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Relies on the base-class members filterMap, propStoreDisposed and currentPropStore as the
    /// event sink, the page item whose containers are selected, and the focused container; this
    /// class assigns the latter two.
    /// </summary>
    class FileEventArgs:DialogConverter
    {
        #region Private Fields

        /// <summary>
        /// Selected containers in the order they were selected. NavigateNetwork falls back to the
        /// last entry when the focused container is deselected, and RegisterMethod hands out this
        /// same list.
        /// </summary>
        List<ActionEventArgs> enabled = new List<ActionEventArgs>();
        /// <summary>
        /// Running total of requested horizontal drag deltas since the last commit; SearchReference
        /// compares it against 0.1 to tell a drag from a click.
        /// </summary>
        double horizontalOffset;
        /// <summary>
        /// Bounds of currentPropStore at the start of a handle resize. Null means no resize has
        /// started, which is how ExitAspect decides whether to query filterMap again.
        /// </summary>
        PdfVisualRectangle startBounds;
        /// <summary>
        /// Containers taking part in the current move or layout command, mapped to their annotation
        /// bounds at the moment the cache was built. Null until ChangeMemory builds it, and set
        /// back to null after each command or drag commit.
        /// </summary>
        Dictionary<ActionEventArgs, PdfVisualRectangle> sizedObjects;
        /// <summary>
        /// Same kind of cache as sizedObjects but for the width and height commands; PublishDrive
        /// builds it and the method that used it discards it.
        /// </summary>
        Dictionary<ActionEventArgs, PdfVisualRectangle> resizedObjects;
        /// <summary>
        /// Helper that draws and hit-tests the selection rectangle; the mouse overrides at the end
        /// forward to it.
        /// </summary>
        PageInvoker rectangleHandler;
        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// isAnnotation decides which annotations a rectangle selection takes: Square annotations
        /// when true, all other types when false.
        /// </summary>
        internal FileEventArgs(PdfDocumentView view, bool isAnnotation)
            : base(view)
        {
            // The helper draws with the view's selection-rectangle appearance.
            rectangleHandler = new PageInvoker(view, view.AnnotationSelectionRectangleAppearance, false);
            rectangleHandler.CloneStore = false;
            // Both drag totals start at zero; SearchReference resets them after every drag.
            horizontalOffset = 0;
            verticalOffset = 0;
            this.isAnnotation = isAnnotation;

        }

        #endregion Internal Constructors

        #region Internal Methods

        /// <summary>
        /// Centers each horizontally movable container on x = center, so center 300 with width 100
        /// gives Left 250. ChangeMemory gets a default Point because no pointer is involved; only
        /// the allowed-axis flags it stores are used here.
        /// </summary>
        internal void DisposeStub(double center)
        {
            if (ChangeMemory(new Point()))
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    // Flags stored by ChangeMemory: index 0 allows horizontal movement and index 1
                    // allows vertical movement.
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0])
                    {
                        // A new rectangle is built and assigned instead of editing the existing
                        // one, so the change goes through the VisualRectangle setter.
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Left = center - objectBounds.Width / 2;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                // Clearing and nulling the cache makes the next command or drag ask filterMap
                // again for allowed axes.
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Aligns right edges: right 500 with width 120 gives Left 380. Only containers allowed to
        /// move horizontally change.
        /// </summary>
        internal void HideMemory(double right)
        {
            if (ChangeMemory(new Point()))
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Left = right - objectBounds.Width;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Aligns left edges to the given x; widths are untouched.
        /// </summary>
        internal void FreeOutline(double left)
        {
            if (ChangeMemory(new Point()))
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Left = left;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }
        
        /// <summary>
        /// Vertical counterpart of DisposeStub using flag index 1: middle 400 with height 60 gives
        /// Top 370.
        /// </summary>
        internal void FreeTextFile(double middle)
        {
            if (ChangeMemory(new Point()))
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[1])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Top = middle - objectBounds.Height / 2;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Aligns bottom edges: bottom 700 with height 50 gives Top 650.
        /// </summary>
        internal void HideQueue(double bottom)
        {
            if (ChangeMemory(new Point()))
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[1])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Top = bottom - objectBounds.Height;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Aligns top edges to the given y for vertically movable containers.
        /// </summary>
        internal void DeleteToolbar(double top)
        {
            if (ChangeMemory(new Point()))
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[1])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Top = top;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Centers the group vertically on the page as one block, keeping the containers' positions
        /// relative to each other. horizontalCenter holds half the page height, which is the y of
        /// the page's middle line.
        /// </summary>
        internal void LoadDisk()
        {
            if (ChangeMemory(new Point()))
            {
                double horizontalCenter = propStoreDisposed.ReduceDevice.Page.Height / 2;
                PdfVisualRectangle selectionBounds = null;
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> sizedObject in sizedObjects)
                {
                    ActionEventArgs container = sizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[1])
                    {
                        // The first eligible rectangle is copied, so the Union calls accumulate
                        // the group's bounding box in a separate rectangle.
                        if (selectionBounds == null)
                        {
                            selectionBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        }
                        else
                        {
                            selectionBounds.Union(container.CloneConfig.VisualRectangle);
                        }
                    }
                }
                // Example: page height 800 with a group top of 100 and height of 200 gives newTop
                // 300; a container at top 150 then moves to 350.
                double newTop = selectionBounds != null ? horizontalCenter - selectionBounds.Height / 2 : 0;
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[1])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        // selectionBounds is non-null here because this loop uses the same index-1
                        // test as the loop that built it. If no container qualifies, neither loop
                        // body runs.
                        objectBounds.Top = newTop + (objectBounds.Top - selectionBounds.Top);
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of LoadDisk, centering the block of horizontally movable
        /// containers on half the page width. Example: page width 600 with group left 50 and width
        /// 200 gives newLeft 200; a container at 90 moves to 240.
        /// </summary>
        internal void CloseSolution()
        {
            if (ChangeMemory(new Point()))
            {
                double verticalCenter = propStoreDisposed.ReduceDevice.Page.Width / 2;
                PdfVisualRectangle selectionBounds = null;
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> sizedObject in sizedObjects)
                {
                    ActionEventArgs container = sizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0])
                    {
                        if (selectionBounds == null)
                        {
                            selectionBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        }
                        else
                        {
                            selectionBounds.Union(container.CloneConfig.VisualRectangle);
                        }
                    }
                }

                double newLeft = selectionBounds != null ? verticalCenter - selectionBounds.Width / 2 : 0;
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Left = newLeft + (objectBounds.Left - selectionBounds.Left);
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Centers the group on both axes, but only containers allowed to move both ways take part.
        /// A container allowed on a single axis stays where it is.
        /// </summary>
        internal void ReduceTemplate()
        {
            if (ChangeMemory(new Point()))
            {
                double verticalCenter = propStoreDisposed.ReduceDevice.Page.Width / 2;
                double horizontalCenter = propStoreDisposed.ReduceDevice.Page.Height / 2;
                PdfVisualRectangle selectionBounds = null;
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> sizedObject in sizedObjects)
                {
                    ActionEventArgs container = sizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0] && resizeAllowed[1])
                    {
                        if (selectionBounds == null)
                        {
                            selectionBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        }
                        else
                        {
                            selectionBounds.Union(container.CloneConfig.VisualRectangle);
                        }
                    }
                }

                // Example: a 600 by 800 page and a block at (50, 100) sized 200 by 200 give
                // newLeft 200 and newTop 300.
                double newLeft = selectionBounds != null ? verticalCenter - selectionBounds.Width / 2 : 0;
                double newTop = selectionBounds != null ? horizontalCenter - selectionBounds.Height / 2 : 0;
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in sizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0] && resizeAllowed[1])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Left = newLeft + (objectBounds.Left - selectionBounds.Left);
                        objectBounds.Top = newTop + (objectBounds.Top - selectionBounds.Top);
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Spaces vertically movable containers evenly between the topmost and bottommost ones,
        /// which keep their places. Fewer than three eligible containers leaves everything
        /// unchanged.
        /// </summary>
        internal void JoinToolbar()
        {
            // Like the other layout commands, this one drops the cached move state after it
            // runs.
            if (ChangeMemory(new Point()))
            {
                double sumHeight = 0;
                List<ActionEventArgs> containers = new List<ActionEventArgs>();
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> sizedObject in sizedObjects)
                {
                    ActionEventArgs container = sizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[1])
                    {
                        containers.Add(container);
                        // Heights come from the bounds cached when ChangeMemory built
                        // sizedObjects.
                        sumHeight += sizedObject.Value.Height;
                    }
                }
                if (containers.Count > 2)
                {
                    // List.Sort is not stable, so containers with equal tops may come out in
                    // either order.
                    containers.Sort(new FileEventArgs.MemoryLayout());

                    ActionEventArgs topContainer = containers[0];
                    ActionEventArgs bottomContainer = containers[containers.Count - 1];

                    // Free space between the first top and the last bottom, split into count minus
                    // one gaps. Example: tops 0, 50 and 200 with heights 20, 20 and 40 give (240 -
                    // 0 - 80) / 2 = 80.
                    double verticalSpace = (bottomContainer.CloneConfig.VisualRectangle.Top + bottomContainer.CloneConfig.VisualRectangle.Height - topContainer.CloneConfig.VisualRectangle.Top - sumHeight) / (containers.Count - 1);
                    double newTop = topContainer.CloneConfig.VisualRectangle.Top + topContainer.CloneConfig.VisualRectangle.Height + verticalSpace;

                    // Continuing the example, the middle container goes to 0 + 20 + 80 = 100 and
                    // the last to 100 + 20 + 80 = 200, its own top, so the arithmetic leaves both
                    // end containers fixed.
                    for (int i = 1; i < containers.Count; i++)
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(containers[i].CloneConfig.VisualRectangle);
                        objectBounds.Top = newTop;
                        containers[i].CloneConfig.VisualRectangle = objectBounds;
                        newTop += (objectBounds.Height + verticalSpace);
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of JoinToolbar. It spreads horizontally movable containers so the
        /// gaps between them are equal, keeps the leftmost and rightmost in place, and needs more
        /// than two.
        /// </summary>
        internal void AttachStore()
        {
            if (ChangeMemory(new Point()))
            {
                double sumWidth = 0;
                List<ActionEventArgs> containers = new List<ActionEventArgs>();
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> sizedObject in sizedObjects)
                {
                    ActionEventArgs container = sizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;
                    if (resizeAllowed[0])
                    {
                        containers.Add(container);
                        sumWidth += sizedObject.Value.Width;
                    }
                }
                if (containers.Count > 2)
                {
                    containers.Sort(new FileEventArgs.DeviceInvoker());

                    ActionEventArgs leftContainer = containers[0];
                    ActionEventArgs rightContainer = containers[containers.Count - 1];

                    // Example: lefts 0, 30 and 300 with widths 100, 50 and 100 give (400 - 0 -
                    // 250) / 2 = 75. The middle container moves to 175 and the last stays at 300.
                    double horizontalSpace = (rightContainer.CloneConfig.VisualRectangle.Left + rightContainer.CloneConfig.VisualRectangle.Width - leftContainer.CloneConfig.VisualRectangle.Left - sumWidth) / (containers.Count - 1);
                    double newLeft = leftContainer.CloneConfig.VisualRectangle.Left + leftContainer.CloneConfig.VisualRectangle.Width + horizontalSpace;

                    for (int i = 1; i < containers.Count; i++)
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(containers[i].CloneConfig.VisualRectangle);
                        objectBounds.Left = newLeft;
                        containers[i].CloneConfig.VisualRectangle = objectBounds;
                        newLeft += (objectBounds.Width + horizontalSpace);
                    }
                }
                sizedObjects.Clear();
                sizedObjects = null;
            }
        }

        /// <summary>
        /// Handles the Delete key by passing each selected annotation to filterMap.CloneConfig.
        /// </summary>
        private void RemoveProcess()
        {
            // Iterating a copy keeps the loop unaffected if those calls change enabled;
            // enumerating a List that is modified during the loop throws.
            ActionEventArgs[] containers = new ActionEventArgs[enabled.Count];
            enabled.CopyTo(containers, 0);

            foreach (ActionEventArgs container in containers)
            {
                filterMap.CloneConfig(container.CloneConfig);
            }
        }

        /// <summary>
        /// True when at least one container is selected.
        /// </summary>
        internal bool OrderImage
        {
            get
            {
                return enabled.Count > 0;
            }
        }

        /// <summary>
        /// Returns the live selection list rather than a copy. Callers that change it change the
        /// selection without the handle and filterMap updates that NavigateNetwork performs.
        /// </summary>
        internal List<ActionEventArgs> RegisterMethod
        {
            get
            {
                return enabled;
            }
        }

        /// <summary>
        /// Selection membership test.
        /// </summary>
        internal bool SaveFunction(ActionEventArgs container)
        {
            return enabled.Contains(container);
        }

        /// <summary>
        /// Adds a container to the selection or removes it, then redraws handles. A lone selection
        /// shows the container's own handle mode, while a multi-selection shows mode 0.
        /// </summary>
        internal void NavigateNetwork(ActionEventArgs container, bool isSelected)
        {
            // The selection is tied to one page item: picking a container from a different one
            // clears the current selection first.
            if (propStoreDisposed == null)
            {
                propStoreDisposed = container.ChangeMemory;
            }
            else if (propStoreDisposed != container.ChangeMemory)
            {
                DeployMethod();
                propStoreDisposed = container.ChangeMemory;
            }

            ContextFactory canvas = container.JoinToolbar as ContextFactory;
            if (isSelected)
            {
                // The first selected container gets its own ProcessPlugin mode; any container
                // added later is drawn with 0.
                int handleMode = enabled.Count > 0 ? 0 : container.ProcessPlugin();
                canvas.ExtractForm(handleMode, true);
                // When another container joins, the previous focus loses its full handles and is
                // redrawn with mode 0.
                if (currentPropStore != null)
                {
                    if (currentPropStore.ProcessPlugin() > 0)
                    {
                        (currentPropStore.JoinToolbar as ContextFactory).RemoveConfig();
                        (currentPropStore.JoinToolbar as ContextFactory).ExtractForm(0, false);
                    }
                }
                enabled.Add(container);
                currentPropStore = container;
                // filterMap is told about the new selection after the list and the focus are
                // updated.
                filterMap.ProcessTemplate(container.CloneConfig);
                return;
            }

            // Deselection path. filterMap hears of the removal only when the container was
            // actually in the list.
            canvas.RemoveConfig();
            if (enabled.Remove(container))
            {
                filterMap.ReducePath(container.CloneConfig);
            }
            if (enabled.Count == 0)
            {
                currentPropStore = null;
                return;
            }
            // If the focused container was removed, focus moves to the most recently selected
            // remaining one.
            if (currentPropStore == container)
            {
                currentPropStore = enabled[enabled.Count - 1];
            }
            // Back to a single selection, so the remaining container regains its full handle mode.
            if (enabled.Count == 1)
            {
                (currentPropStore.JoinToolbar as ContextFactory).RemoveConfig();
                (currentPropStore.JoinToolbar as ContextFactory).ExtractForm(currentPropStore.ProcessPlugin(), false);
            }
        }

        /// <summary>
        /// Clears the whole selection. Each container's handle drawing is reset and filterMap is
        /// notified per annotation before the list is emptied.
        /// </summary>
        internal void DeployMethod()
        {
            for (int i = 0; i < enabled.Count; i++)
            {
                (enabled[i].JoinToolbar as ContextFactory).RemoveConfig();
                filterMap.ReducePath(enabled[i].CloneConfig);
            }
            enabled.Clear();
            currentPropStore = null;
        }

        /// <summary>
        /// Builds the move cache on the first call and reports whether any selected container may
        /// move. filterMap.ConnectSymbol receives move-start arguments whose old and new bounds are
        /// both the current bounds, and its AllowHorizontalMove and AllowVerticalMove answers
        /// decide inclusion. Later calls reuse the cache, so startPoint matters only on the first
        /// call.
        /// </summary>
        internal bool ChangeMemory(Point startPoint)
        {
            if (sizedObjects == null)
            {
                sizedObjects = new Dictionary<ActionEventArgs, PdfVisualRectangle>();
                foreach (ActionEventArgs container in enabled)
                {
                    PdfPage page = propStoreDisposed.ReduceDevice.Page;
                    // The pointer is mapped from view coordinates to the page's visual coordinates
                    // and then to standard coordinates for the event arguments.
                    PdfPoint visualPoint = propStoreDisposed.AllocateWindow(startPoint.X, startPoint.Y);
                    PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
                    PdfVisualAnnotationMoveEventArgs moveArgs = new PdfVisualAnnotationMoveEventArgs(container.CloneConfig, startPoint, visualPoint, standardPoint, container.CloneConfig.Annotation.VisualRectangle, container.CloneConfig.Annotation.VisualRectangle);
                    filterMap.ConnectSymbol(moveArgs);
                    // Containers with neither axis allowed are left out of the cache, so drags and
                    // layout commands never move them.
                    if (moveArgs.AllowHorizontalMove || moveArgs.AllowVerticalMove)
                    {
                        container.QuoteContext = new bool[] { moveArgs.AllowHorizontalMove, moveArgs.AllowVerticalMove };
                        sizedObjects.Add(container, container.CloneConfig.Annotation.VisualRectangle);
                    }
                }
            }
            return sizedObjects.Count != 0;
        }

        /// <summary>
        /// Moves every cached container by one drag step on its allowed axes. ChangeMemory must
        /// have built sizedObjects first.
        /// </summary>
        internal void CloneConfig(double dx, double dy)
        {
            // The totals record the deltas as requested, before the clamping below.
            horizontalOffset += dx;
            verticalOffset += dy;

            // With page-area restriction on, dx and dy are clamped in turn against each
            // container's position on the page canvas, and the resulting values are then applied
            // to all containers. Example: a container at left 10 with dx of -15 gets dx of -10 and
            // lands at 0.
            if (filterMap.RestrictAnnotationsToVisiblePageArea)
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> movedObject in sizedObjects)
                {
                    ActionEventArgs container = movedObject.Key;
                    double left = Canvas.GetLeft(container.JoinToolbar);
                    if (left + dx < 0)
                    {
                        dx = -left;
                    }
                    else if (left + container.JoinToolbar.ActualWidth + dx > propStoreDisposed.JoinToolbar.ActualWidth)
                    {
                        dx = propStoreDisposed.JoinToolbar.ActualWidth - left - container.JoinToolbar.ActualWidth;
                    }

                    double top = Canvas.GetTop(container.JoinToolbar);
                    if (top + dy < 0)
                    {
                        dy = -top;
                    }
                    else if (top + container.JoinToolbar.ActualHeight + dy > propStoreDisposed.JoinToolbar.ActualHeight)
                    {
                        dy = propStoreDisposed.JoinToolbar.ActualHeight - top - container.JoinToolbar.ActualHeight;
                    }
                }
            }

            // Only the canvas positions change here; SearchReference writes the annotation bounds.
            foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> movedObject in sizedObjects)
            {
                ActionEventArgs container = movedObject.Key;
                bool[] moveAllowed = (bool[])container.QuoteContext;
                if (moveAllowed[0])
                {
                    Canvas.SetLeft(container.JoinToolbar, Canvas.GetLeft(container.JoinToolbar) + dx);
                }
                if (moveAllowed[1])
                {
                    Canvas.SetTop(container.JoinToolbar, Canvas.GetTop(container.JoinToolbar) + dy);
                }
            }
        }

        /// <summary>
        /// Finishes a drag. If the accumulated offsets exceed 0.1 on either axis, each moved
        /// container's canvas position becomes its annotation's new bounds, a move-end event is
        /// raised, and one undo item covers the whole group. The cache and offsets are reset in
        /// every case, including a click without a drag.
        /// </summary>
        internal void SearchReference(Point endPoint)
        {
            if (sizedObjects != null)
            {
                if (Math.Abs(horizontalOffset) > 0.1 || Math.Abs(verticalOffset) > 0.1)
                {
                    foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> movedObject in sizedObjects)
                    {
                        ActionEventArgs container = movedObject.Key;
                        PdfVisualRectangle oldBounds = container.CloneConfig.Annotation.VisualRectangle;
                        double left = Canvas.GetLeft(container.JoinToolbar);
                        double top = Canvas.GetTop(container.JoinToolbar);
                        // The canvas position is mapped through the page canvas's OpenCommand.
                        // Width and height are kept from the old bounds, so a move never resizes.
                        Point location = propStoreDisposed.JoinToolbar.OpenCommand(left, top);
                        PdfVisualRectangle newBounds = new PdfVisualRectangle(location.X, location.Y, oldBounds.Width, oldBounds.Height);
                        container.RebuildBuilder = filterMap.RebuildConfig(left);
                        container.ReduceNode = filterMap.RebuildConfig(top);
                        PdfStandardRectangle standardBounds = container.CloneConfig.Annotation.Page.ConvertVisualRectangleToStandardRectangle(newBounds);
                        // The PDF Rect entry is rewritten directly as [LLX LLY URX URY] from the
                        // converted standard rectangle.
                        container.CloneConfig.Annotation.CosDictionary[MivaFen.Core.PdfNames.Rect] = new MivaFen.Core.Cos.PdfCosArray(new double[] { standardBounds.LLX, standardBounds.LLY, standardBounds.URX, standardBounds.URY });
                        container.CloneConfig.AttachQueue(oldBounds, newBounds);

                        PdfPage page = propStoreDisposed.ReduceDevice.Page;
                        PdfPoint visualPoint = propStoreDisposed.AllocateWindow(endPoint.X, endPoint.Y);
                        PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
                        // The event receives the bounds cached when the drag began as its old
                        // bounds and the annotation's current bounds as its new bounds.
                        PdfVisualAnnotationMoveEventArgs moveArgs = new PdfVisualAnnotationMoveEventArgs(container.CloneConfig, endPoint, visualPoint, standardPoint, movedObject.Value, container.CloneConfig.Annotation.VisualRectangle);
                        filterMap.DisposePane(moveArgs);
                        // Clears the allowed-axis flags that ChangeMemory set.
                        container.QuoteContext = null;
                    }

                    // The undo record keeps each annotation's index in the page's
                    // VisualAnnotations list together with its bounds from before the move.
                    Dictionary<PdfVisualAnnotation, int> annotationIndexes = new Dictionary<PdfVisualAnnotation, int>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> annotationBounds = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                    foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> movedObject in sizedObjects)
                    {
                        int index = propStoreDisposed.ReduceDevice.VisualAnnotations.IndexOf(movedObject.Key.CloneConfig);
                        annotationIndexes.Add(movedObject.Key.CloneConfig, index);
                        annotationBounds.Add(movedObject.Key.CloneConfig, movedObject.Value);
                    }

                    // Tagged with ConnectionLayout.filterLength; a single-container handle resize
                    // uses ConnectionLayout.handlerMap instead.
                    DialogSettings undoItem = new DialogSettings(ConnectionLayout.filterLength, annotationIndexes, propStoreDisposed.ReduceDevice, propStoreDisposed.ReduceDevice.ListVector.Pages.IndexOf(propStoreDisposed.ReduceDevice));
                    undoItem.DetachTeltanex = annotationBounds;
                    filterMap.Document.RegisterPackage(undoItem, filterMap);
                }
            }
            if (sizedObjects != null)
            {
                sizedObjects.Clear();
            }
            sizedObjects = null;
            horizontalOffset = 0;
            verticalOffset = 0;
        }

        /// <summary>
        /// Builds the resize cache for the size commands. A container joins when
        /// filterMap.ToggleLine allows resizing along an axis the caller asked for. The arguments
        /// passed to ToggleLine carry currentPropStore's annotation with the iterated container's
        /// bounds.
        /// </summary>
        private bool PublishDrive(bool horizontalResize, bool verticalResize)
        {
            if (resizedObjects == null)
            {
                resizedObjects = new Dictionary<ActionEventArgs, PdfVisualRectangle>();
                foreach (ActionEventArgs container in enabled)
                {
                    // startBounds is borrowed while the cache is built and reset to null
                    // afterwards, so a later ExitAspect still starts a fresh handle resize.
                    startBounds = container.CloneConfig.VisualRectangle;
                    PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(currentPropStore.CloneConfig, startBounds, startBounds);
                    filterMap.ToggleLine(resizeArgs);
                    if ((horizontalResize && resizeArgs.AllowHorizontalResize) || (verticalResize && resizeArgs.AllowVerticalResize))
                    {
                        // Both flags are stored even when only one axis was requested, so
                        // PrintActivity can apply each axis separately.
                        container.QuoteContext = new bool[] { resizeArgs.AllowHorizontalResize, resizeArgs.AllowVerticalResize };
                        resizedObjects.Add(container, container.CloneConfig.Annotation.VisualRectangle);
                    }
                }
                startBounds = null;
            }
            return resizedObjects.Count != 0;
        }

        /// <summary>
        /// Sets the height of each container allowed to resize vertically; width and position are
        /// kept, and the cache is discarded afterwards.
        /// </summary>
        internal void ReduceNode(double newHeight)
        {
            if (PublishDrive(false, true))
            {
                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in resizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;

                    if (resizeAllowed[1])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Height = newHeight;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                resizedObjects.Clear();
                resizedObjects = null;
            }
        }

        /// <summary>
        /// Width counterpart of ReduceNode, for containers allowed to resize horizontally.
        /// </summary>
        internal void RebuildBuilder(double newWidth)
        {
            if (PublishDrive(true, false))
            {

                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in resizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;

                    if (resizeAllowed[0])
                    {
                        PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                        objectBounds.Width = newWidth;
                        container.CloneConfig.VisualRectangle = objectBounds;
                    }
                }
                resizedObjects.Clear();
                resizedObjects = null;
            }
        }

        /// <summary>
        /// Applies width and height in one pass. A container allowed on only one axis gets only
        /// that dimension.
        /// </summary>
        internal void PrintActivity(double newWidth, double newHeight)
        {
            if (PublishDrive(true, true))
            {

                foreach (KeyValuePair<ActionEventArgs, PdfVisualRectangle> resizedObject in resizedObjects)
                {
                    ActionEventArgs container = resizedObject.Key;
                    bool[] resizeAllowed = (bool[])container.QuoteContext;

                    PdfVisualRectangle objectBounds = new PdfVisualRectangle(container.CloneConfig.VisualRectangle);
                    if (resizeAllowed[0])
                    {
                        objectBounds.Width = newWidth;
                    }
                    if (resizeAllowed[1])
                    {
                        objectBounds.Height = newHeight;
                    }
                    container.CloneConfig.VisualRectangle = objectBounds;
                }
                resizedObjects.Clear();
                resizedObjects = null;
            }
        }

        /// <summary>
        /// Starts a handle resize of currentPropStore once. It records the container's bounds, asks
        /// filterMap.ToggleLine which axes may change, and stores the answer in its QuoteContext
        /// for the edge and corner handlers. Returns whether any axis is allowed; while a resize is
        /// already under way it returns true without asking again.
        /// </summary>
        private bool ExitAspect()
        {
            bool startResize = true;
            if (startBounds == null)
            {
                startBounds = currentPropStore.CloneConfig.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(currentPropStore.CloneConfig, startBounds, startBounds);
                filterMap.ToggleLine(resizeArgs);
                currentPropStore.QuoteContext = new bool[] { resizeArgs.AllowHorizontalResize, resizeArgs.AllowVerticalResize };
                startResize = resizeArgs.AllowHorizontalResize || resizeArgs.AllowVerticalResize;
            }

            return startResize;
        }

        #endregion Internal Methods

        #region Fields

        bool isAnnotation;
        /// <summary>
        /// Running total of requested vertical drag deltas, the partner of horizontalOffset.
        /// </summary>
        double verticalOffset;

        #endregion Fields

        #region Private Methods

        /// <summary>
        /// Ends a handle resize. It passes the canvas position to currentPropStore.ReplaceRegistry,
        /// calls currentPropStore.ExtractWindow for each index below NavigateFunction, and raises
        /// the resize-end event from startBounds to the annotation's current bounds before
        /// recording undo. ExitAspect must have set startBounds.
        /// </summary>
        private void QuoteContext(Point endPoint, TeltanexContext resizeRectangle)
        {
            double left = Canvas.GetLeft(currentPropStore.JoinToolbar);
            double top = Canvas.GetTop(currentPropStore.JoinToolbar);
            currentPropStore.ReplaceRegistry(left, top);
            currentPropStore.JoinToolbar.HideReference();
            for (int i = 0; i < currentPropStore.NavigateFunction; i++)
            {
                currentPropStore.ExtractWindow(i);
            }
            PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(currentPropStore.CloneConfig, startBounds, currentPropStore.CloneConfig.Annotation.VisualRectangle);
            filterMap.SearchLine(resizeArgs);
            // startBounds is cleared after the undo record is built, so the undo entry holds the
            // previous bounds.
            DetachSymbol();
            startBounds = null;
        }

        /// <summary>
        /// Builds a one-entry undo record for the focused container, holding its index in
        /// propStoreDisposed.IncreaseClient and its bounds from before the resize.
        /// </summary>
        private void DetachSymbol()
        {
            Dictionary<PdfVisualAnnotation, int> annotationIndexes = new Dictionary<PdfVisualAnnotation, int>()
            {
                { currentPropStore.CloneConfig, propStoreDisposed.IncreaseClient.IndexOf(currentPropStore) }
            };
            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> annotationBounds = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>()
            {
                { currentPropStore.CloneConfig, startBounds }
            };
            DialogSettings undoItem = new DialogSettings(ConnectionLayout.handlerMap, annotationIndexes, propStoreDisposed.ReduceDevice, propStoreDisposed.ReduceDevice.ListVector.Pages.IndexOf(propStoreDisposed.ReduceDevice));
            undoItem.DetachTeltanex = annotationBounds;
            filterMap.Document.RegisterPackage(undoItem, filterMap);
        }

        /// <summary>
        /// When the annotation's OpenDockingPane lock is on, a corner drag is forced to keep the
        /// ratio from SearchReference between the x and y changes: the larger delta drives and the
        /// other is derived. Example: ratio 2, dx 10 and dy 3 give dy 5. With the lock off, the
        /// deltas pass through unchanged.
        /// </summary>
        private void TestProject(ref double dx, ref double dy, bool sameDirection)
        {
            if (currentPropStore.CloneConfig.OpenDockingPane)
            {
                double aspectRatio = currentPropStore.SearchReference;
                int signX = Math.Sign(dx);
                int signY = Math.Sign(dy);
                double absX = Math.Abs(dx);
                double absY = Math.Abs(dy);
                // Both deltas start at zero, so a step with one zero component, or with signs that
                // don't fit the corner, is cancelled entirely.
                dx = dy = 0;
                // sameDirection is true for the handlers that move the left and top edges or the
                // right and bottom edges, and false for the two mixed corners.
                bool directionMatches = sameDirection ? signX == signY : signX != signY;
                if (absX != 0 && absY != 0 && directionMatches)
                {
                    if (absX > absY)
                    {
                        absY = absX / aspectRatio;
                    }
                    else
                    {
                        absX = absY * aspectRatio;
                    }
                    dx = signX * absX;
                    dy = signY * absY;
                }
            }
        }

        /// <summary>
        /// Moves the left edge by shifting the canvas by dx and shrinking its width by the same
        /// amount, so the right edge stays put. With restriction on, the left edge can't pass 0 and
        /// dx is capped at width minus 1, so a width of 50 keeps at least 1.
        /// </summary>
        private void ProcessTemplate(double dx)
        {
            double leftOffset = Canvas.GetLeft(currentPropStore.JoinToolbar);
            if (filterMap.RestrictAnnotationsToVisiblePageArea)
            {
                if ((leftOffset + dx) < 0)
                {
                    dx = -leftOffset;
                }
                else if ((dx) > (currentPropStore.JoinToolbar.ActualWidth - 1))
                {
                    dx = currentPropStore.JoinToolbar.ActualWidth - 1;
                }
            }

            Canvas.SetLeft(currentPropStore.JoinToolbar, leftOffset + dx);
            currentPropStore.JoinToolbar.Width -= dx;
        }
        /// <summary>
        /// Moves the right edge by changing only the width. With restriction on, the width stays at
        /// least 1 and the right edge stays within the page canvas; for example, width 20 with dx
        /// of -30 becomes dx of -19.
        /// </summary>
        private void ReducePath(double dx)
        {
            double leftOffset = Canvas.GetLeft(currentPropStore.JoinToolbar);

            if (filterMap.RestrictAnnotationsToVisiblePageArea)
            {
                if (currentPropStore.JoinToolbar.ActualWidth + dx < 1)
                {
                    dx = 1 - currentPropStore.JoinToolbar.ActualWidth;
                }
                else if ((leftOffset + currentPropStore.JoinToolbar.ActualWidth + dx) > propStoreDisposed.JoinToolbar.ActualWidth)
                {
                    dx = propStoreDisposed.JoinToolbar.ActualWidth - leftOffset - currentPropStore.JoinToolbar.ActualWidth;
                }
            }

            currentPropStore.JoinToolbar.Width += dx;
        }
        /// <summary>
        /// Top-edge counterpart of ProcessTemplate: it shifts Top by dy and shrinks Height by dy,
        /// keeping the bottom edge fixed.
        /// </summary>
        private void AttachMethod(double dy)
        {
            double topOffset = Canvas.GetTop(currentPropStore.JoinToolbar);

            if (filterMap.RestrictAnnotationsToVisiblePageArea)
            {
                if ((topOffset + dy) < 0)
                {
                    dy = -topOffset;
                }
                else if ((dy) > (currentPropStore.JoinToolbar.ActualHeight - 1))
                {
                    dy = currentPropStore.JoinToolbar.ActualHeight - 1;
                }
            }

            Canvas.SetTop(currentPropStore.JoinToolbar, topOffset + dy);
            currentPropStore.JoinToolbar.Height -= dy;
        }
        /// <summary>
        /// Bottom-edge counterpart of ReducePath, changing only Height, with a minimum of 1 and the
        /// page canvas bottom as the limit.
        /// </summary>
        private void ExtractWindow(double dy)
        {
            double topOffset = Canvas.GetTop(currentPropStore.JoinToolbar);

            if (filterMap.RestrictAnnotationsToVisiblePageArea)
            {
                if (currentPropStore.JoinToolbar.ActualHeight + dy < 1)
                {
                    dy = 1 - currentPropStore.JoinToolbar.ActualHeight;
                }
                else if ((topOffset + currentPropStore.JoinToolbar.ActualHeight + dy) > propStoreDisposed.JoinToolbar.ActualHeight)
                {
                    dy = propStoreDisposed.JoinToolbar.ActualHeight - topOffset - currentPropStore.JoinToolbar.ActualHeight;
                }
            }

            currentPropStore.JoinToolbar.Height += dy;
        }
        #endregion Private Methods

        #region Handle Methods

        /// <summary>
        /// Start of a handle resize. The start handlers here all go through ExitAspect, and the
        /// edge and corner handlers rely on the flags it stores in currentPropStore.QuoteContext.
        /// </summary>
        internal void UpdateAddin(Point endPoint)
        {
            bool startResize = ExitAspect();
        }
        /// <summary>
        /// Top-left corner: applies the aspect lock with same-sign deltas, then moves the left and
        /// top edges on the allowed axes.
        /// </summary>
        internal void ReduceControl(double dx, double dy)
        {
            TestProject(ref dx, ref dy, true);
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[0])
                {
                    ProcessTemplate(dx);
                }
                if (resizeAllowed[1])
                {
                    AttachMethod(dy);
                }
            }
        }
        /// <summary>
        /// Ends a handle resize via QuoteContext with TeltanexContext.managerEnabled.
        /// </summary>
        internal void ConnectSymbol(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.managerEnabled);
        }
        internal void DisposePane(Point endPoint)
        {
            bool startResize = ExitAspect();
        }

        /// <summary>
        /// Top edge only; dx is ignored and no aspect lock is applied.
        /// </summary>
        internal void ToggleLine(double dx, double dy)
        {
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[1])
                {
                    AttachMethod(dy);
                }
            }
        }

        internal void SearchLine(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.parentNames);
        }
        internal void ConnectStream(Point endPoint)
        {
            bool startResize = ExitAspect();
        }
        /// <summary>
        /// Top-right corner: applies the aspect lock with opposite-sign deltas, then moves the
        /// right and top edges.
        /// </summary>
        internal void RebuildOptions(double dx, double dy)
        {
            TestProject(ref dx, ref dy, false);
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[0])
                {
                    ReducePath(dx);
                }
                if (resizeAllowed[1])
                {
                    AttachMethod(dy);
                }
            }
        }
        internal void CheckClient(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.filterLength);
        }

        internal void RegisterMemory(Point endPoint)
        {
            bool startResize = ExitAspect();
        }

        /// <summary>
        /// Right edge only; dy is ignored and no aspect lock is applied.
        /// </summary>
        internal void ReduceProcess(double dx, double dy)
        {
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[0])
                {
                    ReducePath(dx);
                }
            }
        }
        internal void CloneLine(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.activeValues);
        }

        internal void RebuildVector(Point endPoint)
        {
            bool startResize = ExitAspect();
        }
        /// <summary>
        /// Bottom-right corner: applies the aspect lock with same-sign deltas, then moves the right
        /// and bottom edges.
        /// </summary>
        internal void HideNetwork(double dx, double dy)
        {
            TestProject(ref dx, ref dy, true);
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[0])
                {
                    ReducePath(dx);
                }
                if (resizeAllowed[1])
                {
                    ExtractWindow(dy);
                }
            }
        }
        internal void ShowPath(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.lastSession);
        }

        internal void EditDockingPane(Point endPoint)
        {
            ExitAspect();
        }

        /// <summary>
        /// Bottom edge only; dx is ignored.
        /// </summary>
        internal void RemoveAddin(double dx, double dy)
        {
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[1])
                {
                    ExtractWindow(dy);
                }
            }
        }
        internal void SplitRegistry(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.queryCount);
        }

        internal void BuildEditor(Point endPoint)
        {
            bool startResize = ExitAspect();
        }
        /// <summary>
        /// Bottom-left corner: applies the aspect lock with opposite-sign deltas, then moves the
        /// left and bottom edges.
        /// </summary>
        internal void CopyPage(double dx, double dy)
        {
            TestProject(ref dx, ref dy, false);
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[0])
                {
                    ProcessTemplate(dx);
                }
                if (resizeAllowed[1])
                {
                    ExtractWindow(dy);
                }
            }
        }
        internal void AddAssembly(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.handlerMap);
        }

        internal void ReplaceQueue(Point endPoint)
        {
            bool startResize = ExitAspect();
        }
        /// <summary>
        /// Left edge only; dy is ignored.
        /// </summary>
        internal void GenerateFunction(double dx, double dy)
        {
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (resizeAllowed[0])
                {
                    ProcessTemplate(dx);
                }
            }
        }
        internal void FormatPath(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.nextTimer);
        }
        /// <summary>
        /// Starts a resize and, if any axis may change, hides every child of the focused
        /// container's canvas.
        /// </summary>
        internal void UncheckAssembly(Point endPoint)
        {
            if (ExitAspect())
            {
                ContextFactory canvas = currentPropStore.JoinToolbar as ContextFactory;
                for (int i = 0; i < canvas.Children.Count; i++)
                {
                    canvas.Children[i].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Resizes nothing itself. It zeroes the delta components for axes the focused container
        /// may not change and returns them to the caller through the ref parameters.
        /// </summary>
        internal void ChangeDisk(ref double dx, ref double dy)
        {
            {
                bool[] resizeAllowed = (bool[])currentPropStore.QuoteContext;
                if (!resizeAllowed[0])
                {
                    dx = 0;
                }
                if (!resizeAllowed[1])
                {
                    dy = 0;
                }
            }
        }
        internal void FormatMethod(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.currentNames);
        }

        /// <summary>
        /// Same as UncheckAssembly: starts a resize and hides the canvas children when any axis may
        /// change.
        /// </summary>
        internal void EnableWindow(Point endPoint)
        {
            if (ExitAspect())
            {
                ContextFactory canvas = currentPropStore.JoinToolbar as ContextFactory;
                for (int i = 0; i < canvas.Children.Count; i++)
                {
                    canvas.Children[i].Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Ends via QuoteContext with the same TeltanexContext.currentNames value as FormatMethod.
        /// </summary>
        internal void ProcessContext(Point endPoint)
        {
            QuoteContext(endPoint, TeltanexContext.currentNames);
        }

        /// <summary>
        /// Page Up, Page Down, End and Home are reported as processed without any other action.
        /// Delete runs RemoveProcess but still returns false.
        /// </summary>
        internal override bool SplitLine(System.Windows.Input.KeyEventArgs e)
        {
            bool isProcessed = false;

            switch (e.Key)
            {
                case System.Windows.Input.Key.Prior:
                case System.Windows.Input.Key.Next:
                case System.Windows.Input.Key.End:
                case System.Windows.Input.Key.Home:
                    isProcessed = true;
                    break;

                case System.Windows.Input.Key.Delete:
                    RemoveProcess();
                    break;
            }
            return isProcessed;
        }


        /// <summary>
        /// Hit testing is left entirely to the selection-rectangle helper.
        /// </summary>
        internal override bool IncreaseClient(Point point, System.Windows.Input.MouseButton button)
        {
            return rectangleHandler.IncreaseClient(point, button);
        }

        internal override void ReduceDevice(XmlFileQueue container, Point startPoint, Point endPoint, System.Windows.Input.MouseButton button)
        {
            // Base behaviour runs first, then the helper receives the same arguments.
            base.ReduceDevice(container, startPoint, endPoint, button);
            rectangleHandler.ReduceDevice(container, startPoint, endPoint, button);
        }
        internal override void RebuildClient(XmlFileQueue container, Point startPoint, Point endPoint, System.Windows.Input.MouseButton button)
        {
            base.RebuildClient(container, startPoint, endPoint, button);
            rectangleHandler.RebuildClient(container, startPoint, endPoint, button);
        }

        /// <summary>
        /// Ends a rectangle gesture. The current selection is cleared, and the helper's previous
        /// item is read before the helper is updated. Then every container of that item for which
        /// RemoveTemplate(rectangle) holds is selected, provided its annotation type fits
        /// isAnnotation.
        /// </summary>
        internal override void RebuildBitmap(XmlFileQueue newItem, Point startPoint, Point endPoint, System.Windows.Input.MouseButton button)
        {
            base.RebuildBitmap(newItem, startPoint, endPoint, button);
            DeployMethod();
            // Read before the helper call so the value from before that call is the one used.
            XmlFileQueue oldItem = rectangleHandler.DisableDialog;
            rectangleHandler.RebuildBitmap(newItem, startPoint, endPoint, button);
            if (oldItem != null)
            {
                System.Windows.Rect rectangle = rectangleHandler.DisableBookmark;
                
                for (int i = 0; i < oldItem.IncreaseClient.Count; i++)
                {
                    if (oldItem.IncreaseClient[i].RemoveTemplate(rectangle))
                    {
                        if ((oldItem.IncreaseClient[i].CloneConfig.Annotation.Type == MivaFen.Annotations.PdfAnnotationType.Square && this.isAnnotation) ||
                            (oldItem.IncreaseClient[i].CloneConfig.Annotation.Type != MivaFen.Annotations.PdfAnnotationType.Square && !this.isAnnotation))
                        {
                            // Selecting through NavigateNetwork applies its page and handle-mode
                            // rules to each hit.
                            this.NavigateNetwork(oldItem.IncreaseClient[i], true);
                        }
                    }
                }
            }
        }
        internal override void DeleteForm()
        {
            base.DeleteForm();
            // Clearing the selection after the base cleanup leaves no handles drawn.
            DeployMethod();
        }
        /// <summary>
        /// Orders containers by the top of their visual rectangle, smallest first, for JoinToolbar;
        /// equal tops compare as 0.
        /// </summary>
        class MemoryLayout : IComparer<ActionEventArgs>
        {
            #region Public Methods

            public int Compare(ActionEventArgs x, ActionEventArgs y)
            {
                if (x.CloneConfig.VisualRectangle.Top < y.CloneConfig.VisualRectangle.Top)
                {
                    return -1;
                }
                else if (x.CloneConfig.VisualRectangle.Top > y.CloneConfig.VisualRectangle.Top)
                {
                    return 1;
                }
                return 0;
            }

            #endregion Public Methods
        }

        /// <summary>
        /// Orders containers by left edge, smallest first, for AttachStore; equal lefts compare as
        /// 0.
        /// </summary>
        class DeviceInvoker : IComparer<ActionEventArgs>
        {

            #region Public Methods

            public int Compare(ActionEventArgs x, ActionEventArgs y)
            {
                if (x.CloneConfig.VisualRectangle.Left < y.CloneConfig.VisualRectangle.Left)
                {
                    return -1;
                }
                else if (x.CloneConfig.VisualRectangle.Left > y.CloneConfig.VisualRectangle.Left)
                {
                    return 1;
                }
                return 0;
            }

            #endregion Public Methods
        }
        #endregion Handle Methods
    }
}
