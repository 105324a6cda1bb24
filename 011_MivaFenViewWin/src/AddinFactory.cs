/*
 * Implements an interactive tool for selecting, moving, resizing, aligning and sizing annotations
 * on one page of the document view, limited by linksOnly to either link annotations or all other
 * kinds. ListPartition handles mouse-down: it hit-tests nodes and updates selectedNodes and the
 * active node. AddAction handles mouse-move: it either sets the hover cursor and the pending
 * operation, or applies incremental drag deltas through PerformOperation. HideCommand handles
 * mouse-up: it finishes the drag, raises the completion events and records undo entries. Each drag
 * raises a start event once, through PrepareMove or PrepareResize, and caches each node's allowed
 * axes in EnableDialog. Repaints cover only the affected window region, drawn through an
 * off-screen bitmap.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.View.Annotations;
namespace MivaFen.View.Win
{
    using Graphics = System.Drawing.Graphics;

    /// <summary>
    /// Tracks one drag at a time: the operation picked while hovering, the last mouse point that
    /// deltas are measured from, and the start bounds used for events and undo. userDataCache holds
    /// the page the interaction is on and activeVersion holds the active node; both are inherited
    /// and reassigned here.
    /// </summary>
    internal class AddinFactory : MenuToken
    {
        #region Private Nested Classes

        /// <summary>
        /// Orders nodes by the top edge of their visual rectangle, smallest first, so SearchXmlFile
        /// can treat the first and last entries as the ends of the vertical span. Equal tops
        /// compare as 0, and List.Sort does not keep their input order.
        /// </summary>
        private class TopComparer : IComparer<ToolboxTree>
        {
            #region IComparer<ToolboxTree> Members

            public int Compare(ToolboxTree x, ToolboxTree y)
            {
                if (x.JoinImage.VisualRectangle.Top < y.JoinImage.VisualRectangle.Top)
                    return -1;
                else if (x.JoinImage.VisualRectangle.Top > y.JoinImage.VisualRectangle.Top)
                    return 1;
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Orders nodes by the left edge of their visual rectangle, smallest first, for the
        /// horizontal spacing in DisposeDrive.
        /// </summary>
        private class LeftComparer : IComparer<ToolboxTree>
        {
            #region IComparer<ToolboxTree> Members

            public int Compare(ToolboxTree x, ToolboxTree y)
            {
                if (x.JoinImage.VisualRectangle.Left < y.JoinImage.VisualRectangle.Left)
                    return -1;
                else if (x.JoinImage.VisualRectangle.Left > y.JoinImage.VisualRectangle.Left)
                    return 1;
                return 0;
            }

            #endregion
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Per-drag helper created from the active node's EditBitmap on mouse-down of a queryID
        /// operation. It is reset to null on mouse-up, so the next such drag creates a fresh one.
        /// </summary>
        private ComponentType editTool;
        /// <summary>
        /// The current selection; members have DeleteEmulator set, and the active node normally is
        /// one of them.
        /// </summary>
        private HashSet<ToolboxTree> selectedNodes;
        /// <summary>
        /// Rubber-band tool used when a drag starts on empty page area; its final rectangle picks
        /// nodes on mouse-up.
        /// </summary>
        private IconProvider selectionTool;
        /// <summary>
        /// When true only link annotations can be picked, otherwise only annotations that are not
        /// links; this applies to clicks and to rubber-band selection alike.
        /// </summary>
        private bool linksOnly;
        /// <summary>
        /// Bounds captured at the start of a move for each node that may move, keyed by node; null
        /// means no move has been prepared. PrepareMove fills it once, and mouse-up or each align
        /// command clears it.
        /// </summary>
        private Dictionary<ToolboxTree, PdfVisualRectangle> moveBounds;
        /// <summary>
        /// Same role as moveBounds for the size commands; PrepareSizeChange fills it and each
        /// command clears it.
        /// </summary>
        private Dictionary<ToolboxTree, PdfVisualRectangle> resizeBounds;
        /// <summary>
        /// Active node's visual rectangle when a resize started. Non-null marks a resize in
        /// progress; it is the old value for the undo entry and for the finished-resize event.
        /// </summary>
        private PdfVisualRectangle resizeStartBounds;
        /// <summary>
        /// Window point of the previous mouse event. PerformOperation measures deltas from it, so
        /// each move applies only the increment since the last event.
        /// </summary>
        private Point lastPoint;
        private bool isMouseDown;
        /// <summary>
        /// Operation the next drag performs, chosen from where the pointer is on the active node;
        /// reasonSet is the idle value.
        /// </summary>
        private TeltanexInfo operation;
        private int activeNodeWidth;
        private int activeNodeHeight;

        #endregion

        #region Internal Constructors

        internal AddinFactory(PdfDocumentView view, bool editLinks)
            : base(view)
        {
            selectedNodes = new HashSet<ToolboxTree>();

            moveBounds = null;
            resizeBounds = null;
            resizeStartBounds = null;

            linksOnly = editLinks;

            // The rubber band draws with the view's selection-rectangle appearance.
            selectionTool = new IconProvider(view, view.AnnotationSelectionRectangleAppearance, false);
            // Starts idle, so the first click on another page clears the selection.
            operation = TeltanexInfo.reasonSet;

            editTool = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the live set, not a copy. Changes made through it bypass the DeleteEmulator and
        /// QuoteProject flags and the repainting that the tool performs itself.
        /// </summary>
        internal HashSet<ToolboxTree> ReplaceResource
        {
            get { return selectedNodes; }
        }

        #endregion

        #region Internal Methods

        #region PdfViewSelectionActiveToll overrides

        /// <summary>
        /// True for every button other than left, which is the only button the mouse handlers act
        /// on.
        /// </summary>
        internal override bool TestNetwork(Point location, MouseButtons button)
        {
            return button != MouseButtons.Left;
        }

        /// <summary>
        /// Returns true only for the four navigation keys, so the parent does not handle them.
        /// Delete removes the selection and returns false.
        /// </summary>
        internal override bool DeletePane(KeyEventArgs e)
        {
            bool v = false;

            switch (e.KeyCode)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                    v = true; //Do not let parent control to handle this keys.
                    break;
                case Keys.Delete:
                    DeleteSelection();
                    break;

            }

            return v;
        }

        /// <summary>
        /// Mouse-down handler. It picks the node under the pointer, settles the page, updates the
        /// selection, and starts either an annotation operation or a rubber-band selection. It then
        /// stores lastPoint for the following moves.
        /// </summary>
        internal override void ListPartition(ActivatorStream page, Point location, MouseButtons button)
        {
            //Ignore other buttons.
            if (button != MouseButtons.Left)
                return;

            // The hit is discarded when its link status does not match linksOnly. For example, in
            // link mode a click on a text annotation acts like a click on empty space.
            ToolboxTree currentNode = handlerHeader.CloseClient(location.X, location.Y);

            if (currentNode != null)
            {
                if (linksOnly)
                {
                    if (currentNode.JoinImage.Annotation.Type != PdfAnnotationType.Link)
                        currentNode = null;
                }

                if (!linksOnly)
                {
                    if (currentNode.JoinImage.Annotation.Type == PdfAnnotationType.Link)
                        currentNode = null;
                }
            }

            // A hit node's own page wins over the page passed in.
            if (currentNode != null)
                page = currentNode.AllocateFile;

            // Changing pages while idle drops the old page's selection, because selection, drawing
            // and coordinates all go through userDataCache.
            if ((!object.ReferenceEquals(userDataCache, page)) && (operation == TeltanexInfo.reasonSet))
                CleanSelection();

            //If there is no annotation's page but there is operation in progress then use previous page. If current point is outside of document page area.
            if ((page == null) && (operation != TeltanexInfo.reasonSet))
                page = activeVersion.AllocateFile;

            // From here on, every conversion and repaint in the drag uses this page.
            userDataCache = page;

            if (page != null)
            {
                //If there is no operation over the annotation. Try to select new.
                if ((operation == TeltanexInfo.reasonSet) || (operation == TeltanexInfo.wrapperSet))
                {
                    if (currentNode != null)
                    {
                        //if multiselect key is pressed
                        if (Control.ModifierKeys.HasFlag(Keys.Control))
                        {
                            // Ctrl-click toggles membership. Removing a node makes the first
                            // remaining node, in set order, the active one, or leaves none when
                            // the set becomes empty.
                            if (selectedNodes.Contains(currentNode))
                            {
                                bool isRemoved = selectedNodes.Remove(currentNode);
                                SetNodeSelection(currentNode, false, false);

                                activeVersion = null;

                                foreach (ToolboxTree selectedNode in selectedNodes)
                                {
                                    activeVersion = selectedNode;
                                    // The new active node gets both flags set, but its area is not
                                    // repainted here.
                                    activeVersion.DeleteEmulator = true;
                                    activeVersion.QuoteProject = true;
                                    break;
                                }
                            }
                            else
                            {
                                // Ctrl-adding demotes the previous active node to plain selected;
                                // it is already in the set, so SetNodeSelection raises no select
                                // notification for it. SetNodeSelection runs before Add, so its
                                // Contains check sees the clicked node as new and notifies.
                                if (activeVersion != null)
                                    SetNodeSelection(activeVersion, true, false);
                                SetNodeSelection(currentNode, true, true);

                                bool isAdded = selectedNodes.Add(currentNode);
                                activeVersion = currentNode;
                            }
                        }
                        else if (!selectedNodes.Contains(currentNode))
                        {
                            // A plain click on an unselected node replaces the selection. A plain
                            // click on a node already selected keeps the whole group, so the group
                            // can be dragged together.
                            CleanSelection();
                            SetNodeSelection(currentNode, true, true);

                            bool isAdded = selectedNodes.Add(currentNode);
                            activeVersion = currentNode;
                        }

                        // Clicking the active node sets operation from where the click landed on
                        // it, so the drag starts at once as a move or a handle resize.
                        if (object.ReferenceEquals(activeVersion, currentNode))
                            UpdateCursor(location.X, location.Y);
                    }
                    else
                    {
                        // A click on empty area drops the selection and starts the rubber band on
                        // this page.
                        CleanSelection();
                        selectionTool.ListPartition(userDataCache, location, button);
                    }
                }

                // queryID hands the drag to a node-specific editor, created once per drag. It
                // receives the mouse-down here, the moves from EditActiveNode, and the mouse-up
                // when the drag finishes.
                if (operation == TeltanexInfo.queryID)
                {
                    if (editTool == null)
                        editTool = activeVersion.EditBitmap(location);

                    editTool.ListPartition(userDataCache, location, button);
                }

                // Set only when a page is known, so moves and mouse-up ignore clicks outside any
                // page.
                isMouseDown = true;
            }

            if (activeVersion != null)
            {
                activeNodeWidth = activeVersion.UncheckSolution;
                activeNodeHeight = activeVersion.OpenTextFile;
            }

            lastPoint = location;
        }

        /// <summary>
        /// Mouse-move handler. With the button down it forwards the step to the current operation
        /// or to the rubber band. Otherwise it only updates the cursor and the pending operation
        /// from what is under the pointer.
        /// </summary>
        internal override void AddAction(ActivatorStream page, Point location, MouseButtons button)
        {
            //Is in progress.
            if ((isMouseDown) && (userDataCache != null))
            {
                // Repeated events at the same point would give zero deltas, so they are dropped
                // before lastPoint changes.
                if (lastPoint.Equals(location))
                    return;

                if (selectedNodes.Count > 0)
                {
                    //Is creation.
                    PerformOperation(location, false);
                }
                else
                    selectionTool.AddAction(userDataCache, location, button);

                // Updated after the step, so the next step receives only the new increment. For
                // example, moving from (100,50) to (104,47) and then to (106,47) gives deltas
                // (4,-3) and then (2,0).
                lastPoint = location;
            }
            else
            {
                // While hovering, only selected nodes are hit-tested here.
                ToolboxTree selectedNode = FindSelectedNode(location.X, location.Y);

                if (selectedNode != null)
                {
                    // Over a selected node that is not active, only moving is offered, so the
                    // whole selection will move.
                    if (!object.ReferenceEquals(selectedNode, activeVersion))
                    {
                        handlerHeader.Cursor = Cursors.SizeAll;
                        operation = TeltanexInfo.wrapperSet;
                    }
                    else
                        //If it is the active node find its locations.
                        UpdateCursor(location.X, location.Y);

                    return;
                }

                // Not over a selected node: UpdateCursor may still find a handle of the active
                // node outside its body; otherwise the cursor is reset.
                if (!UpdateCursor(location.X, location.Y))
                    handlerHeader.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Mouse-up handler. It applies the final step with finished true, which also records the
        /// undo entry, then raises the completion events and clears the per-drag state. Without a
        /// selection it ends the rubber band and selects what it enclosed.
        /// </summary>
        internal override void HideCommand(ActivatorStream page, Point location, MouseButtons button)
        {
            if (isMouseDown)
            {
                if (userDataCache != null)
                {
                    if (selectedNodes.Count > 0)
                    {
                        // Runs even with a zero delta, because PerformOperation never skips a
                        // finishing step.
                        PerformOperation(location, true);

                        // After the final step of any resize or queryID edit, ReplaceWindow is
                        // called on the active node for each index below its DisposeFile count,
                        // before the resize event fires.
                        if ((operation != TeltanexInfo.wrapperSet) && (operation != TeltanexInfo.reasonSet))
                        {
                            for (int i = 0; i < activeVersion.DisposeFile; i++)
                                activeVersion.ReplaceWindow(i);
                        }

                        //Remove move edit data.
                        if (moveBounds != null)
                        {
                            // One finished-move event is raised per moved node, carrying its start
                            // bounds from moveBounds and its current bounds. The point is the last
                            // mouse point in visual and standard page coordinates. Clearing
                            // EnableDialog afterwards drops the cached permission flags.
                            foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                            {
                                //fire move event for each
                                //Convert new visual bounds to regular bounds.

                                PdfPage pdfPage = userDataCache.CloseDatabase.Page;

                                PdfPoint visual = userDataCache.ResolveSelection(lastPoint.X, lastPoint.Y);
                                PdfPoint standard = pdfPage.ConvertVisualPointToStandardPoint(visual);

                                //Create arguments
                                PdfVisualAnnotationMoveEventArgs arg = new PdfVisualAnnotationMoveEventArgs(pair.Key.JoinImage, lastPoint, visual, standard, pair.Value, pair.Key.JoinImage.Annotation.VisualRectangle);

                                //Fire event.
                                handlerHeader.EditMenuItem(arg);

                                //remove data

                                pair.Key.EnableDialog = null;
                            }

                            // Nulling moveBounds makes the next drag ask for move permission
                            // again.
                            moveBounds.Clear();
                            moveBounds = null;
                        }

                        // resizeStartBounds is still set here because AddResizeUndoAction, called
                        // inside PerformOperation, must read it first; it is cleared only after
                        // the event.
                        if (resizeStartBounds != null)
                        {
                            //fire event.
                            PdfVisualAnnotationResizeEventArgs arg = new PdfVisualAnnotationResizeEventArgs(activeVersion.JoinImage, resizeStartBounds, activeVersion.JoinImage.Annotation.VisualRectangle);
                            handlerHeader.DeployToolbar(arg);

                            //Remove resize data.
                            resizeStartBounds = null;
                        }
                    }
                    else
                    {
                        // Without a selection the drag was a rubber band; its rectangle is read
                        // only after the tool has seen mouse-up.
                        selectionTool.HideCommand(userDataCache, location, button);

                        //Ignore when in add phase.
                        //Handle when create phase.
                        Rectangle selection = selectionTool.DisconnectFile();

                        //If there is selection.
                        SelectNodesInRectangle(selection);
                    }

                    // The editor lives for one drag only.
                    editTool = null;
                }
            }

            // Reset even when no page was set, so a stray mouse-up leaves the tool idle for later
            // moves.
            isMouseDown = false;
        }

        /// <summary>
        /// Paints nothing; the handlers draw their updates straight onto the control.
        /// </summary>
        internal override void RebuildImage(Graphics graphics)
        {

        }

        #endregion

        #region Image overrides

        /// <summary>
        /// Turns the pointer movement since lastPoint into one step of the current operation. Edge
        /// handles pass 0 for the fixed axis; for example, containerHeader uses ResizeTopLeft(x,
        /// 0), so only the left side moves. Idle and unlisted values do nothing.
        /// </summary>
        private void PerformOperation(Point location, bool finished)
        {
            int x = location.X - lastPoint.X;
            int y = location.Y - lastPoint.Y;

            // A zero step is skipped during the drag but not when finished, since the finishing
            // call must still record undo and end the editor.
            if ((x == 0) && (y == 0) && (!finished))
                return;

            switch (operation)
            {
                case TeltanexInfo.wrapperSet:                   // -> +
                    MoveNodes(x, y, finished);
                    break;
                case TeltanexInfo.queryID:                     // -> cross
                    EditActiveNode(location.X, location.Y, finished);
                    break;
                case TeltanexInfo.containerHeader:                   // -> | <-
                    ResizeTopLeft(x, 0, finished);
                    break;
                case TeltanexInfo.colorToken:                   // -> \ (Top)
                    ResizeTopLeft(x, y, finished);
                    break;
                case TeltanexInfo.dataPosition:                   // -> ^
                    ResizeTopLeft(0, y, finished);
                    break;
                case TeltanexInfo.nodeSet:                   // -> /
                    ResizeTopRight(x, y, finished);
                    break;
                case TeltanexInfo.valuesSet:                   // -> <-> (Right)
                    ResizeBottomRight(x, 0, finished);
                    break;
                case TeltanexInfo.keywordsSet:                   // -> \ (bottom)
                    ResizeBottomRight(x, y, finished);
                    break;
                case TeltanexInfo.messageMap:                   // -> v
                    ResizeBottomRight(0, y, finished);
                    break;
                case TeltanexInfo.variableLength:                   // -> /
                    ResizeBottomLeft(x, y, finished);
                    break;
            }
        }

        /// <summary>
        /// Deselects every node, notifies the view for each through UncheckFile, and repaints their
        /// union so the selection marks disappear. It does nothing on an empty set, so
        /// activeVersion is only dereferenced when something was selected.
        /// </summary>
        private void CleanSelection()
        {
            if (selectedNodes.Count > 0)
            {
                foreach (ToolboxTree node in selectedNodes)
                {
                    node.DeleteEmulator = false;
                    node.QuoteProject = false;

                    handlerHeader.UncheckFile(node.JoinImage);
                }

                // DeployVector returns a page-relative rectangle; adding the page offsets
                // HideStore and DeletePane gives window coordinates.
                Rectangle rect = userDataCache.DeployVector(selectedNodes);

                //Window screen bounds
                int border = 12;
                // The repaint margin is 12 pixels plus the selection outline width, so marks drawn
                // outside the node bounds are covered. For example, an outline of width 2 gives
                // 14, and a 100 by 40 union then needs a 128 by 68 bitmap.
                if (handlerHeader.AnnotationSelectionRectangleAppearance.Outline != null)
                    border = (int)(handlerHeader.AnnotationSelectionRectangleAppearance.Outline.Width + border);

                using (Bitmap bitmap = new Bitmap(rect.Width + (2 * border), rect.Height + (2 * border), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    int left = userDataCache.HideStore + rect.Left;
                    int top = userDataCache.DeletePane + rect.Top;

                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        // Shifts drawing so that window point (left - border, top - border) lands
                        // on the bitmap origin. The view renders that rectangle into the bitmap,
                        // which is then copied to the control in one call.
                        graphics.TranslateTransform(-left + border, -top + border);

                        handlerHeader.CloseDialog(graphics, new Rectangle(left - border, top - border, rect.Width + (2 * border), rect.Height + (2 * border)), false, null);
                    }

                    using (Graphics graphics = handlerHeader.CreateGraphics())
                    {
                        graphics.DrawImageUnscaled(bitmap, left - border, top - border);
                    }
                }

                // Flags and repaint come first, so the repaint sees the nodes unmarked;
                // activeVersion is cleared last.
                selectedNodes.Clear();
                activeVersion.QuoteProject = false;
                activeVersion = null;
            }
        }

        /// <summary>
        /// Marks one node as selected or not and active or not, then repaints its area. The select
        /// notification fires only for nodes not yet in selectedNodes, so callers add the node to
        /// the set after this call.
        /// </summary>
        private void SetNodeSelection(ToolboxTree node, bool selected, bool active)
        {
            if (selected)
            {
                if (!selectedNodes.Contains(node))
                    handlerHeader.EditPlugin(node.JoinImage);
            }
            else
                handlerHeader.UncheckFile(node.JoinImage);

            node.DeleteEmulator = selected;
            node.QuoteProject = active;

            int border = 12;
            if (handlerHeader.AnnotationSelectionRectangleAppearance.Outline != null)
                border = (int)(handlerHeader.AnnotationSelectionRectangleAppearance.Outline.Width + border);

            //Window point.
            using (Bitmap bitmap = new Bitmap(node.UncheckSolution + (2 * border), node.OpenTextFile + (2 * border), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // Node positions are page-relative; adding the offset of the node's page gives
                // window coordinates.
                int left = node.AllocateFile.HideStore + node.HideStore;
                int top = node.AllocateFile.DeletePane + node.DeletePane;

                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.TranslateTransform(-left + border, -top + border);

                    handlerHeader.CloseDialog(graphics, new Rectangle(left - border, top - border, node.UncheckSolution + (2 * border), node.OpenTextFile + (2 * border)), false, null);
                }

                //Draws final version on output graphics
                using (Graphics graphics = handlerHeader.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(bitmap, left - border, top - border);
                }
            }
        }

        /// <summary>
        /// Adds every node in the rubber-band rectangle that matches the linksOnly filter and makes
        /// the first remaining one active. It adds to the set rather than replacing it, but
        /// mouse-down on empty area has already cleared the set.
        /// </summary>
        private void SelectNodesInRectangle(System.Drawing.Rectangle selection)
        {
            List<ToolboxTree> foundNodes = userDataCache.ReduceDevice(selection);

            //Check nodes.
            for (int i = foundNodes.Count - 1; i >= 0; i--)
            {
                // Walking backwards keeps the indices of unvisited entries valid after RemoveAt.
                if (linksOnly)
                {
                    if (foundNodes[i].JoinImage.Annotation.Type != PdfAnnotationType.Link)
                        foundNodes.RemoveAt(i);
                }

                else
                {
                    if (foundNodes[i].JoinImage.Annotation.Type == PdfAnnotationType.Link)
                        foundNodes.RemoveAt(i);
                }
            }

            //If there is selected nodes.
            if (foundNodes.Count > 0)
            {
                // Only the first found node gets QuoteProject. An empty result leaves the
                // selection and the active node untouched.
                activeVersion = foundNodes[0];
                foundNodes[0].QuoteProject = true;

                for (int i = 0; i < foundNodes.Count; i++)
                {
                    foundNodes[i].DeleteEmulator = true;

                    bool isAdded = selectedNodes.Add(foundNodes[i]);

                    handlerHeader.EditPlugin(foundNodes[i].JoinImage);
                }

                //Window screen bounds
                Rectangle rect = userDataCache.DeployVector(foundNodes);

                int border = 12;
                if (handlerHeader.AnnotationSelectionRectangleAppearance.Outline != null)
                    border = (int)(handlerHeader.AnnotationSelectionRectangleAppearance.Outline.Width + border);

                using (Bitmap bitmap = new Bitmap(rect.Width + (2 * border), rect.Height + (2 * border), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    int left = userDataCache.HideStore + rect.Left;
                    int top = userDataCache.DeletePane + rect.Top;

                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.TranslateTransform(-left + border, -top + border);

                        handlerHeader.CloseDialog(graphics, new Rectangle(left - border, top - border, rect.Width + (2 * border), rect.Height + (2 * border)), false, null);
                    }

                    using (Graphics graphics = handlerHeader.CreateGraphics())
                    {
                        graphics.DrawImageUnscaled(bitmap, left - border, top - border);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first selected node that contains the point, in set enumeration order, or
        /// null. A HashSet defines no order, so overlapping nodes give no fixed winner.
        /// </summary>
        private ToolboxTree FindSelectedNode(int x, int y)
        {
            //Find selected node first.
            foreach (ToolboxTree selectedNode in selectedNodes)
            {
                if (selectedNode.CleanTreeNode(x, y))
                    return selectedNode;
            }

            return null;
        }

        /// <summary>
        /// Chooses the operation for the point from the active node. Inside the node means move; a
        /// handle found by InsertBuilder overrides that when the node is marked active. The result
        /// is stored in operation, so hovering decides what the next drag does. Returns false when
        /// nothing applies and leaves the cursor to the caller.
        /// </summary>
        private bool UpdateCursor(int x, int y)
        {
            // With no active node, operation is left unchanged.
            if (activeVersion == null)
                return false;


            //Find there is handle
            TeltanexInfo cursor = TeltanexInfo.reasonSet;

            //If it is inside of active node for move.
            if (activeVersion.CleanTreeNode(x, y))
                cursor = TeltanexInfo.wrapperSet;


            //if active node is selected
            if (activeVersion.QuoteProject)
            {
                //find resize handle.
                TeltanexInfo op = activeVersion.InsertBuilder(x, y, new Rectangle(activeVersion.CopyBuilder, activeVersion.GeneratePage, activeVersion.UncheckSolution, activeVersion.OpenTextFile));

                if (op != TeltanexInfo.reasonSet)
                    cursor = op;
            }

            // Written even when idle, so leaving the node resets the pending operation.
            operation = cursor;

            switch (cursor)
            {
                case TeltanexInfo.wrapperSet:
                    handlerHeader.Cursor = Cursors.SizeAll;
                    break;
                case TeltanexInfo.queryID:
                    handlerHeader.Cursor = Cursors.Arrow;
                    break;
                case TeltanexInfo.dataPosition:
                case TeltanexInfo.messageMap:
                    handlerHeader.Cursor = Cursors.SizeNS;
                    break;
                case TeltanexInfo.containerHeader:
                case TeltanexInfo.valuesSet:
                    handlerHeader.Cursor = Cursors.SizeWE;
                    break;
                case TeltanexInfo.colorToken:
                case TeltanexInfo.keywordsSet:
                    handlerHeader.Cursor = Cursors.SizeNWSE;
                    break;
                case TeltanexInfo.nodeSet:
                case TeltanexInfo.variableLength:
                    handlerHeader.Cursor = Cursors.SizeNESW;
                    break;
            }

            return cursor != TeltanexInfo.reasonSet;
        }

        #endregion

        #region Model

        /// <summary>
        /// On the first call of a move, raises the move-start event via RemoveProcess for each
        /// selected node, with start and current bounds equal. It keeps only nodes whose handler
        /// allows some axis. Later calls reuse moveBounds and raise nothing. Returns false when no
        /// node may move.
        /// </summary>
        private bool PrepareMove()
        {
            //Already in progress.
            if (moveBounds == null)
            {
                moveBounds = new Dictionary<ToolboxTree, PdfVisualRectangle>();

                //Get allowed nodes for move and put their bounds to the collection.
                foreach (ToolboxTree node in selectedNodes)
                {
                    PdfPage page = userDataCache.CloseDatabase.Page;

                    // The event point is the last mouse point; for the align commands, that is
                    // wherever the pointer was last seen.
                    PdfPoint visual = userDataCache.ResolveSelection(lastPoint.X, lastPoint.Y);
                    PdfPoint standard = page.ConvertVisualPointToStandardPoint(visual);

                    //Create arguments
                    PdfVisualAnnotationMoveEventArgs arg = new PdfVisualAnnotationMoveEventArgs(node.JoinImage, lastPoint, visual, standard, node.JoinImage.Annotation.VisualRectangle, node.JoinImage.Annotation.VisualRectangle);

                    //Fire event.
                    handlerHeader.RemoveProcess(arg);

                    //Add to collection if it is allowed.
                    if (arg.AllowHorizontalMove || arg.AllowVerticalMove)
                    {
                        // A plain bool[2] stored in EnableDialog; every later reader casts it back
                        // and reads index 0 for horizontal and index 1 for vertical.
                        node.EnableDialog = new bool[] { arg.AllowHorizontalMove, arg.AllowVerticalMove };
                        moveBounds.Add(node, node.JoinImage.Annotation.VisualRectangle);
                    }
                }
            }

            return moveBounds.Count != 0;
        }

        /// <summary>
        /// Raises the resize-start event via ResolveQueue for the active node once per resize and
        /// stores its allowed axes in EnableDialog. Only that first call can return false; later
        /// calls find resizeStartBounds set and return true.
        /// </summary>
        private bool PrepareResize()
        {
            bool allowResize = true;

            //If resize is not in progress.
            if (resizeStartBounds == null)
            {
                resizeStartBounds = activeVersion.JoinImage.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs arg = new PdfVisualAnnotationResizeEventArgs(activeVersion.JoinImage, resizeStartBounds, resizeStartBounds);

                //Fire event.
                handlerHeader.ResolveQueue(arg);
                // The flags are stored even when both are false.
                activeVersion.EnableDialog = new bool[] { arg.AllowHorizontalResize, arg.AllowVerticalResize };
                allowResize = arg.AllowHorizontalResize || arg.AllowVerticalResize;
            }

            return allowResize;
        }

        /// <summary>
        /// Works like PrepareMove for the size commands: each selected node gets a resize-start
        /// event. A node is kept only when an axis the caller asked for is allowed, so a width
        /// change leaves out a node that allows only vertical resizing.
        /// </summary>
        private bool PrepareSizeChange(bool horizontal, bool vertical)
        {
            if (resizeBounds == null)
            {
                resizeBounds = new Dictionary<ToolboxTree, PdfVisualRectangle>();

                foreach (ToolboxTree node in selectedNodes)
                {
                    // These are the node's bounds before the size change.
                    PdfVisualRectangle startBounds = node.JoinImage.VisualRectangle;
                    // The event is raised with each node's own annotation and bounds.
                    PdfVisualAnnotationResizeEventArgs arg = new PdfVisualAnnotationResizeEventArgs(node.JoinImage, startBounds, startBounds);

                    handlerHeader.ResolveQueue(arg);

                    if ((horizontal && arg.AllowHorizontalResize) || (vertical && arg.AllowVerticalResize))
                    {
                        node.EnableDialog = new bool[] { arg.AllowHorizontalResize, arg.AllowVerticalResize };
                        resizeBounds.Add(node, node.JoinImage.Annotation.VisualRectangle);
                    }
                }
            }

            return resizeBounds.Count != 0;
        }

        /// <summary>
        /// Adds delta to a window x. When the view restricts annotations to the visible page area,
        /// the result stops at the page's left edge: with the page at x 20, value 25 and delta -10
        /// give 20 instead of 15. Without the restriction the plain sum is returned.
        /// </summary>
        private int ClampLeft(int value, int delta)
        {
            value += delta;

            //If outside margin then adjust current position
            if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
            {
                if (value < userDataCache.HideStore)
                    value = userDataCache.HideStore;
            }

            return value;
        }

        /// <summary>
        /// Right-edge counterpart of ClampLeft; the limit is the page's left plus its width.
        /// </summary>
        private int ClampRight(int value, int delta)
        {
            value += delta;

            //If outside margin then adjust current position
            if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
            {
                if (value > userDataCache.HideStore + userDataCache.UncheckSolution)
                    value = userDataCache.HideStore + userDataCache.UncheckSolution;
            }

            return value;
        }

        /// <summary>
        /// Top-edge counterpart of ClampLeft; the limit is the page's top.
        /// </summary>
        private int ClampTop(int value, int delta)
        {
            value += delta;

            //If outside margin then adjust current position
            if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
            {
                if (value < userDataCache.DeletePane)
                    value = userDataCache.DeletePane;
            }

            return value;
        }

        /// <summary>
        /// Bottom-edge counterpart; the limit is the page's top plus its height.
        /// </summary>
        private int ClampBottom(int value, int delta)
        {
            value += delta;

            //If outside margin then adjust current position
            if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
            {
                if (value > userDataCache.DeletePane + userDataCache.OpenTextFile)
                    value = userDataCache.DeletePane + userDataCache.OpenTextFile;
            }

            return value;
        }

        #endregion

        #region Tool

        /// <summary>
        /// Moves all movable selected nodes by one step as a group. The union of their bounds is
        /// shifted with only its leading edge clamped, so the group stops as a whole at the page
        /// edge and keeps its layout. Each node gets the actual shift on its allowed axes and a new
        /// Rect entry. The repaint spans old and new positions, since only the leading side's
        /// coordinate is updated. The finishing call also records undo.
        /// </summary>
        private void MoveNodes(int dx, int dy, bool finished)
        {
            if (!finished)
            {
                // Only non-final steps prepare, so a finishing call with no prepared move does
                // nothing.
                if (!PrepareMove())
                    return;
            }

            //Latest move point.
            if (moveBounds != null)
            {
                Rectangle bounds = userDataCache.DeployVector(moveBounds.Keys);

                //Cache bounds.
                int prevLeft = bounds.Left;
                int prevTop = bounds.Top;

                //Convert bounds to window bounds
                int left = userDataCache.HideStore + bounds.Left;
                int top = userDataCache.DeletePane + bounds.Top;
                int right = left + bounds.Width;
                int bottom = top + bounds.Height;

                //Calculate the move left distance.
                if (dx < 0)
                {
                    // Example: a group with left 10 on a page at window x 30 has window left 40. A
                    // dx of -15 is clamped to 30, so bounds.X becomes 0 and every node moves by
                    // -10, not -15.
                    left = ClampLeft(left, dx);
                    bounds.X = left - userDataCache.HideStore;
                }
                else if (dx > 0)
                {
                    right = ClampRight(right, dx);
                    bounds.X = right - bounds.Width - userDataCache.HideStore;
                }

                //Calculate the move top distance.
                if (dy < 0)
                {
                    top = ClampTop(top, dy);
                    bounds.Y = top - userDataCache.DeletePane;
                }
                else if (dy > 0)
                {
                    bottom = ClampBottom(bottom, dy);
                    bounds.Y = bottom - bounds.Height - userDataCache.DeletePane;
                }

                //If there is horizontal or vertical movement.
                if ((prevLeft != bounds.Left) || (prevTop != bounds.Top))
                {
                    //Calculate
                    foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                    {
                        // Each node receives the clamped group shift; a node allowed only
                        // horizontal moves ignores the vertical part.
                        ToolboxTree annotationNode = pair.Key;

                        //If horizontal move is allowed for this annotation
                        if (((bool[])annotationNode.EnableDialog)[0])
                            annotationNode.HideStore += (bounds.Left - prevLeft);

                        //If vertical move is allowed for this annotation
                        if (((bool[])annotationNode.EnableDialog)[1])
                            annotationNode.DeletePane += (bounds.Top - prevTop);

                        //New standard bounds.
                        PdfVisualRectangle original = pair.Key.JoinImage.Annotation.VisualRectangle;
                        // The node's new pixel rectangle is mapped to page visual coordinates,
                        // then to standard coordinates, and written as the annotation's Rect array
                        // in lower-left, upper-right order.
                        PdfVisualRectangle visualBounds = userDataCache.CloseFunction(new Rectangle(annotationNode.CopyBuilder, annotationNode.GeneratePage, annotationNode.UncheckSolution, annotationNode.OpenTextFile));
                        PdfStandardRectangle standardBounds = pair.Key.JoinImage.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualBounds);


                        //Resize rectangle
                        pair.Key.JoinImage.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardBounds.LLX, standardBounds.LLY, standardBounds.URX, standardBounds.URY });

                        //Order annotation.
                        pair.Key.JoinImage.OrderOptions(original, visualBounds);
                    }
                }

                //Draw moved annotations.
                DrawArea(left, top, right, bottom, false);

                // The undo entry stores each annotation's index in the page's visual annotation
                // list and its bounds from before the drag (the moveBounds values, not the new
                // ones), together with the page and the page's index in the document.
                if (finished)
                {
                    //Move finished and distance is known. So add undo action and operation as event.
                    Dictionary<PdfVisualAnnotation, int> oldIndex = new Dictionary<PdfVisualAnnotation, int>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> newBounds = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();

                    foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                    {
                        int index = userDataCache.CloseDatabase.VisualAnnotations.IndexOf(pair.Key.JoinImage);
                        oldIndex.Add(pair.Key.JoinImage, index);
                        newBounds.Add(pair.Key.JoinImage, pair.Value);
                    }

                    IconStack action = new IconStack(PageService.variableLength, oldIndex, userDataCache.CloseDatabase, userDataCache.CloseDatabase.IncreaseStream.Pages.IndexOf(userDataCache.CloseDatabase));
                    action.ReplaceMenuItem = newBounds;

                    handlerHeader.Document.ListClient(action, handlerHeader);
                }
            }
        }

        /// <summary>
        /// Forwards a queryID drag step to editTool after the resize permission check. The
        /// finishing call also sends mouse-up to the editor and records undo.
        /// </summary>
        private void EditActiveNode(int x, int y, bool finished)
        {
            if (!PrepareResize())
                return;

            editTool.AddAction(userDataCache, new Point(x, y), MouseButtons.Left);

            if (finished)
            {
                editTool.HideCommand(userDataCache, new Point(x, y), MouseButtons.Left);
                AddResizeUndoAction();
            }
        }

        /// <summary>
        /// Moves the left and top edges of the active node, in window coordinates. Each edge is
        /// clamped to the page when restricted and cannot cross its opposite edge, so the size
        /// never goes negative; left 100, right 130 and dx 40 give left 130 and zero width. Only
        /// allowed axes change, and only a real change repaints.
        /// </summary>
        private void ResizeTopLeft(int dx, int dy, bool finished)
        {
            if (!PrepareResize())
                return;

            // sameSign true: on this handle, a diagonal drag has dx and dy pointing the same way.
            ApplyAspectRatio(ref dx, ref dy, true);

            int left = userDataCache.HideStore + activeVersion.HideStore;
            int top = userDataCache.DeletePane + activeVersion.DeletePane;
            int right = left + activeVersion.UncheckSolution;
            int bottom = top + activeVersion.OpenTextFile;

            //Cache 1 instance.
            int prevLeft = left;
            int prevTop = top;

            //Horizontal resize
            bool[] values = (bool[])activeVersion.EnableDialog;
            if (values[0])
            {
                left = ClampLeft(left, dx);

                if (left > right)
                    left = right;
            }

            if (values[1])
            {
                top = ClampTop(top, dy);

                if (top > bottom)
                    top = bottom;
            }

            // The repaint takes the smaller of the old and new left and top, so it covers both the
            // area left behind and the area gained.
            if ((left != prevLeft) || (top != prevTop))
            {
                //Convert to domain coordinates and resize annotation.
                SetNodeBounds(activeVersion, left, top, right, bottom);
                activeVersion.CheckView(false);

                //Draw movement annotation.
                DrawArea(((left > prevLeft) ? prevLeft : left), ((top > prevTop) ? prevTop : top), right, bottom, true);
            }

            if (finished)
                AddResizeUndoAction();
        }

        /// <summary>
        /// Top-right handle: moves the right and top edges. A diagonal drag has dx and dy of
        /// opposite sign, so the aspect correction expects differing signs.
        /// </summary>
        private void ResizeTopRight(int dx, int dy, bool finished)
        {
            if (!PrepareResize())
                return;

            ApplyAspectRatio(ref dx, ref dy, false);

            int left = userDataCache.HideStore + activeVersion.HideStore;
            int top = userDataCache.DeletePane + activeVersion.DeletePane;
            int right = left + activeVersion.UncheckSolution;
            int bottom = top + activeVersion.OpenTextFile;

            //Cache 1 instance.
            int prevRight = right;
            int prevTop = top;

            //Horizontal resize
            bool[] values = (bool[])activeVersion.EnableDialog;
            if (values[0])
            {
                right = ClampRight(right, dx);

                if (right < left)
                    right = left;
            }

            if (values[1])
            {
                top = ClampTop(top, dy);

                if (top > bottom)
                    top = bottom;
            }

            if ((right != prevRight) || (top != prevTop))
            {
                //Convert to domain coordinates and resize annotation.
                SetNodeBounds(activeVersion, left, top, right, bottom);
                activeVersion.CheckView(false);

                //Draw movement annotation.
                DrawArea(left, ((top > prevTop) ? prevTop : top), ((right < prevRight) ? prevRight : right), bottom, true);
            }

            if (finished)
                AddResizeUndoAction();
        }

        /// <summary>
        /// Bottom-right handle: only the right and bottom edges move, each kept at or after its
        /// opposite edge.
        /// </summary>
        private void ResizeBottomRight(int dx, int dy, bool finished)
        {
            if (!PrepareResize())
                return;

            ApplyAspectRatio(ref dx, ref dy, true);

            int left = userDataCache.HideStore + activeVersion.HideStore;
            int top = userDataCache.DeletePane + activeVersion.DeletePane;
            int right = left + activeVersion.UncheckSolution;
            int bottom = top + activeVersion.OpenTextFile;

            //Cache 1 instance.
            int prevRight = right;
            int prevBottom = bottom;

            //Horizontal resize
            bool[] values = (bool[])activeVersion.EnableDialog;
            if (values[0])
            {
                right = ClampRight(right, dx);

                if (right < left)
                    right = left;
            }

            if (values[1])
            {
                bottom = ClampBottom(bottom, dy);

                if (bottom < top)
                    bottom = top;
            }

            if ((right != prevRight) || (bottom != prevBottom))
            {
                //Convert to domain coordinates and resize annotation.
                SetNodeBounds(activeVersion, left, top, right, bottom);
                activeVersion.CheckView(false);

                //Draw movement annotation.
                DrawArea(left, top, ((right < prevRight) ? prevRight : right), ((bottom < prevBottom) ? prevBottom : bottom), true);
            }

            if (finished)
                AddResizeUndoAction();
        }

        /// <summary>
        /// Bottom-left handle: moves the left and bottom edges, with differing signs as for
        /// top-right.
        /// </summary>
        private void ResizeBottomLeft(int dx, int dy, bool finished)
        {
            if (!PrepareResize())
                return;

            ApplyAspectRatio(ref dx, ref dy, false);

            int left = userDataCache.HideStore + activeVersion.HideStore;
            int top = userDataCache.DeletePane + activeVersion.DeletePane;
            int right = left + activeVersion.UncheckSolution;
            int bottom = top + activeVersion.OpenTextFile;

            //Cache 1 instance.
            int prevLeft = left;
            int prevBottom = bottom;

            //Horizontal resize
            bool[] values = (bool[])activeVersion.EnableDialog;
            if (values[0])
            {
                left = ClampLeft(left, dx);

                if (left > right)
                    left = right;
            }

            if (values[1])
            {
                bottom = ClampBottom(bottom, dy);

                if (bottom < top)
                    bottom = top;
            }

            if ((left != prevLeft) || (bottom != prevBottom))
            {
                //Convert to domain coordinates and resize annotation.
                SetNodeBounds(activeVersion, left, top, right, bottom);
                activeVersion.CheckView(false);

                //Draw movement annotation.
                DrawArea(((left > prevLeft) ? prevLeft : left), top, right, ((bottom < prevBottom) ? prevBottom : bottom), true);
            }

            if (finished)
                AddResizeUndoAction();
        }

        /// <summary>
        /// When ProcessDockingPane is set, replaces the deltas with a pair matching ConnectDomain,
        /// used as width over height. The larger component is kept and the other is derived and
        /// rounded: ratio 2 with dx 10, dy 3 gives dy 5; ratio 2 with dx -4, dy -6 gives dx -12. A
        /// zero component or the wrong sign pair gives 0, 0, so edge handles do nothing then.
        /// </summary>
        private void ApplyAspectRatio(ref int dx, ref int dy, bool sameSign)
        {
            //If aspect ratio is locked.
            //In stylus operation if negative distance is detected then positive. If positive then negative.
            //In other resizing positive is positive. Negative is negative.
            if (activeVersion.JoinImage.ProcessDockingPane)
            {
                double ratio = activeVersion.ConnectDomain;

                int xSign = Math.Sign(dx);
                int ySign = Math.Sign(dy);

                int xPos = Math.Abs(dx);
                int yPos = Math.Abs(dy);

                dx = dy = 0;

                // sameSign chooses which sign pattern counts as a diagonal drag for the calling
                // handle.
                bool isCorrect = sameSign ? xSign == ySign : xSign != ySign;
                if ((xPos != 0) && (yPos != 0) && isCorrect)
                {
                    if (xPos > yPos)
                        yPos = (int)((double)xPos / ratio + 0.5);
                    else
                        xPos = (int)((double)yPos * ratio + 0.5);

                    dx = xSign * xPos;
                    dy = ySign * yPos;
                }
            }
        }

        /// <summary>
        /// Applies window edges to a node. It stores the node's page-relative pixel position and
        /// size and sets the annotation rectangle in page visual coordinates. Every caller here
        /// passes activeVersion, whose annotation supplies the current rectangle.
        /// </summary>
        private void SetNodeBounds(ToolboxTree node, int left, int top, int right, int bottom)
        {
            PdfPoint startVisual = userDataCache.ResolveSelection(left, top);
            PdfPoint endVisual = userDataCache.ResolveSelection(right, bottom);
            // Edges and sizes that did not change in pixels keep their exact current visual
            // values, so resizing one side does not shift the others through pixel-to-page
            // rounding. These checks read the node's old pixel values, so they must run before the
            // assignments below.
            PdfVisualRectangle current = activeVersion.JoinImage.Annotation.VisualRectangle;

            //Avoid rounding errors.
            if (node.HideStore == (left - userDataCache.HideStore))
                startVisual.X = current.Left;
            if (node.DeletePane == (top - userDataCache.DeletePane))
                startVisual.Y = current.Top;

            if (node.UncheckSolution == (right - left))
                endVisual.X = startVisual.X + current.Width;
            if (node.OpenTextFile == (bottom - top))
                endVisual.Y = startVisual.Y + current.Height;

            //Force regeneration to get proper watermark quality.
            node.JoinImage.ResolveTeltanex = true;

            // Page-relative pixels, the form that UpdateCursor and the resize methods read back.
            node.HideStore = left - userDataCache.HideStore;
            node.DeletePane = top - userDataCache.DeletePane;
            node.UncheckSolution = right - left;
            node.OpenTextFile = bottom - top;

            PdfVisualRectangle visibleBounds = new PdfVisualRectangle(startVisual.X, startVisual.Y, endVisual.X - startVisual.X, endVisual.Y - startVisual.Y);

            //Resize and move annotation
            if (node.JoinImage.Annotation.HasStandardAppearance)
            {
                // With a standard appearance and CleanDialog set, the VisualRectangle setter is
                // used and Rect is not written here; otherwise the Rect array is set from the
                // standard rectangle.
                if (node.JoinImage.CleanDialog)
                {
                    node.JoinImage.Annotation.VisualRectangle = visibleBounds;
                    return;
                }
            }

            PdfStandardRectangle standardBounds = node.JoinImage.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visibleBounds);
            node.JoinImage.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardBounds.LLX, standardBounds.LLY, standardBounds.URX, standardBounds.URY });
        }

        /// <summary>
        /// Records the undo entry for a finished resize with the active node's index in
        /// CloneRegistry and resizeStartBounds. It must therefore run before HideCommand clears
        /// resizeStartBounds.
        /// </summary>
        private void AddResizeUndoAction()
        {
            //Create events.
            Dictionary<PdfVisualAnnotation, int> oldIndex = new Dictionary<PdfVisualAnnotation, int>() { { activeVersion.JoinImage, userDataCache.CloneRegistry.IndexOf(activeVersion) } };
            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> newBounds = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>() { { activeVersion.JoinImage, resizeStartBounds } };
            IconStack action = new IconStack(PageService.keywordsSet, oldIndex, userDataCache.CloseDatabase, userDataCache.CloseDatabase.IncreaseStream.Pages.IndexOf(userDataCache.CloseDatabase));
            action.ReplaceMenuItem = newBounds;

            handlerHeader.Document.ListClient(action, handlerHeader);
        }

        /// <summary>
        /// Repaints a window rectangle plus the selection margin through an off-screen antialiased
        /// bitmap; drawActive and activeVersion are passed on to CloseDialog. Move repaints pass
        /// false and resize repaints pass true. Example: area 50..150 by 20..60 with border 12
        /// gives a 124 by 64 bitmap drawn at (38, 8).
        /// </summary>
        private void DrawArea(int left, int top, int right, int bottom, bool drawActive)
        {
            int border = 12;
            if (handlerHeader.AnnotationSelectionRectangleAppearance.Outline != null)
                border = (int)(handlerHeader.AnnotationSelectionRectangleAppearance.Outline.Width + border);

            using (Bitmap bitmap = new Bitmap(right - left + (2 * border), bottom - top + (2 * border), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                //Draw old version.
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.TranslateTransform(-left + border, -top + border);
                    handlerHeader.CloseDialog(graphics, new Rectangle(left - border, top - border, right - left + (2 * border), bottom - top + (2 * border)), drawActive, activeVersion);
                }

                //Draws final version on output graphics
                using (Graphics graphics = handlerHeader.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(bitmap, left - border, top - border);
                }
            }
        }

        #endregion

        #region Dialog

        /// <summary>
        /// Asks the view to remove each selected annotation via AddMemory. It iterates over a copy,
        /// so the loop stays valid even if AddMemory changes selectedNodes.
        /// </summary>
        private void DeleteSelection()
        {
            ToolboxTree[] nodes = new ToolboxTree[selectedNodes.Count];
            selectedNodes.CopyTo(nodes, 0);
            foreach (ToolboxTree node in nodes)
            {
                handlerHeader.AddMemory(node.JoinImage);
            }
        }

        /// <summary>
        /// Clears the selection unless the control is disposed; CleanSelection calls
        /// CreateGraphics, which a disposed control cannot serve.
        /// </summary>
        protected override void HidePartition()
        {
            if (!handlerHeader.IsDisposed)
                CleanSelection();
        }

        /// <summary>
        /// Aligns the left edges of horizontally movable selected nodes to the given visual x.
        /// PrepareMove raises the permission events, and moveBounds is discarded afterwards so the
        /// next drag prepares again. This method itself records no undo entry.
        /// </summary>
        internal void EnableDialog(double left)
        {
            //Find the left position.
            if (PrepareMove())
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[0])
                    {
                        // Each change builds a new PdfVisualRectangle from the current one and
                        // assigns it back through the VisualRectangle setter.
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Left = left;
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Centers each horizontally movable node on the given x with Left = center - Width / 2;
        /// center 300 and width 80 give left 260.
        /// </summary>
        internal void CheckView(double center)
        {
            //Find the left position.
            if (PrepareMove())
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[0])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Left = center - (standard.Width / 2);
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Aligns right edges with Left = right - Width for nodes allowed horizontal moves.
        /// </summary>
        internal void EditPath(double right)
        {
            //Find the left position.
            if (PrepareMove())
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[0])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Left = right - standard.Width;
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Vertical counterpart of EnableDialog: sets top edges, using the vertical flag.
        /// </summary>
        internal void PublishFile(double top)
        {
            //Find the top position.
            if (PrepareMove())
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[1])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Top = top;
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Centers vertically movable nodes on a y value with Top = center - Height / 2.
        /// </summary>
        internal void CloneConfig(double center)
        {
            //Find the top position.
            if (PrepareMove())
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[1])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Top = center - (standard.Height / 2);
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Aligns bottom edges with Top = bottom - Height.
        /// </summary>
        internal void ReplaceWindow(double bottom)
        {
            //Find the top position.
            if (PrepareMove())
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[1])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Top = bottom - standard.Height;
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Centers the selected annotations vertically on the page.
        /// </summary>
		internal void TogglePlugin()
        {
            if (PrepareMove())
            {
                // Use this location as the center for anchoring
                //  text annotations
                double center = userDataCache.CloseDatabase.Page.Height / 2.0;

                //Get visual bounds
                PdfVisualRectangle boundingRectangle = null;

                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[1])
                    {
                        if (boundingRectangle == null)
                        {
                            boundingRectangle = new PdfVisualRectangle(node.JoinImage.VisualRectangle);
                        }
                        else
                        {
                            boundingRectangle.Union(node.JoinImage.VisualRectangle);
                        }
                    }
                }

                // The group keeps its internal layout: the union of the vertically movable nodes
                // is centered, and each node keeps its offset from the union's top. Page height
                // 800 gives center 400; a union with top 100 and height 200 gives targetTop 300,
                // so a node at 150 moves to 350. With no such node, the second loop changes
                // nothing because it uses the same test.
                double targetTop = (boundingRectangle == null) ? 0 : center - (boundingRectangle.Height / 2);
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[1])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Top = targetTop + (standard.Top - boundingRectangle.Top);
                        node.JoinImage.VisualRectangle = standard;
                    }
                }


                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Centers the selected annotations horizontally on the page.
        /// </summary>
		internal void UncheckForm()
        {
            if (PrepareMove())
            {
                //Use this location as the center for anchoring
                // text annotations
                double center = userDataCache.CloseDatabase.Page.Width / 2.0;

                //Get visual bounds
                PdfVisualRectangle boundingRectangle = null;

                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[0])
                    {
                        if (boundingRectangle == null)
                        {
                            boundingRectangle = new PdfVisualRectangle(node.JoinImage.VisualRectangle);
                        }
                        else
                        {
                            boundingRectangle.Union(node.JoinImage.VisualRectangle);
                        }
                    }
                }

                // Horizontal version: page width 600 with a union at left 50 and width 100 gives
                // targetLeft 250, so a node at 80 moves to 280.
                double targetLeft = (boundingRectangle == null) ? 0 : center - (boundingRectangle.Width / 2);
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[0])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);
                        standard.Left = targetLeft + (standard.Left - boundingRectangle.Left);
                        node.JoinImage.VisualRectangle = standard;
                    }
                }


                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Centers the selected annotations horizontally and vertically on the page.
        /// </summary>
		internal void FormatControl()
        {
            if (PrepareMove())
            {
                // Use this location as the center for anchoring text annotations
                double centerY = userDataCache.CloseDatabase.Page.Height / 2.0;
                double centerX = userDataCache.CloseDatabase.Page.Width / 2.0;

                //Get visual bounds
                PdfVisualRectangle boundingRectangle = null;

                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;
                    bool[] allowedValues = (bool[])node.EnableDialog;

                    // Only nodes movable on both axes take part, both in the union and in the
                    // move.
                    if (allowedValues[0] && allowedValues[1])
                    {
                        if (boundingRectangle == null)
                        {
                            boundingRectangle = new PdfVisualRectangle(node.JoinImage.VisualRectangle);
                        }
                        else
                        {
                            boundingRectangle.Union(node.JoinImage.VisualRectangle);
                        }
                    }
                }

                double targetLeft = (boundingRectangle == null) ? 0 : centerX - (boundingRectangle.Width / 2);
                double targetTop = (boundingRectangle == null) ? 0 : centerY - (boundingRectangle.Height / 2);

                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree node = pair.Key;
                    bool[] allowedValues = (bool[])node.EnableDialog;

                    if (allowedValues[0] && allowedValues[1])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);
                        standard.Left = targetLeft + (standard.Left - boundingRectangle.Left);
                        standard.Top = targetTop + (standard.Top - boundingRectangle.Top);
                        node.JoinImage.VisualRectangle = standard;
                    }
                }


                moveBounds.Clear();
                moveBounds = null;
            }
        }


        /// <summary>
        /// Distributes the selected annotations vertically with equal gaps.
        /// </summary>
		internal void SearchXmlFile()
        {
            if (PrepareMove())
            {
                double totalHeight = 0;
                List<ToolboxTree> nodes = new List<ToolboxTree>();

                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree currentNode = pair.Key;

                    if (((bool[])currentNode.EnableDialog)[1])
                    {
                        nodes.Add(currentNode);
                        totalHeight += pair.Value.Height;
                    }
                }

                // Needs at least three nodes; with two there is nothing between the ends to place.
                if (nodes.Count > 2)
                {

                    // Sorted by top, so the first and last entries fix the span; the sort uses
                    // current bounds.
                    nodes.Sort(new TopComparer());
                    ToolboxTree firstNode = nodes[0];
                    ToolboxTree lastNode = nodes[nodes.Count - 1];

                    // The gap is the free space between the topmost top and the bottom of the node
                    // with the largest top, shared over count - 1 gaps. Tops 0, 40, 190 with
                    // heights 20, 30, 10 give span 200, total 60 and gap 70; the second node moves
                    // to 90 and the third stays at 190. The first node never moves.
                    double yGap = (lastNode.JoinImage.VisualRectangle.Top + lastNode.JoinImage.VisualRectangle.Height - firstNode.JoinImage.VisualRectangle.Top - totalHeight) / (nodes.Count - 1);
                    double nextTop = firstNode.JoinImage.VisualRectangle.Top + firstNode.JoinImage.VisualRectangle.Height + yGap;

                    for (int i = 1; i < nodes.Count; i++)
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(nodes[i].JoinImage.VisualRectangle);

                        standard.Top = nextTop;
                        nodes[i].JoinImage.VisualRectangle = standard;

                        nextTop = nextTop + standard.Height + yGap;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of SearchXmlFile. Nodes allowed horizontal moves are sorted by
        /// left edge, and the nodes after the first are spaced with equal gaps; the leftmost node
        /// stays fixed.
        /// </summary>
        internal void DisposeDrive()
        {
            if (PrepareMove())
            {
                double totalWidth = 0;
                List<ToolboxTree> nodes = new List<ToolboxTree>();

                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in moveBounds)
                {
                    ToolboxTree currentNode = pair.Key;

                    if (((bool[])currentNode.EnableDialog)[0])
                    {
                        nodes.Add(currentNode);
                        totalWidth += pair.Value.Width;
                    }
                }

                if (nodes.Count > 2)
                {
                    nodes.Sort(new LeftComparer());
                    ToolboxTree firstNode = nodes[0];
                    ToolboxTree lastNode = nodes[nodes.Count - 1];

                    double xGap = (lastNode.JoinImage.VisualRectangle.Left + lastNode.JoinImage.VisualRectangle.Width - firstNode.JoinImage.VisualRectangle.Left - totalWidth) / (nodes.Count - 1);
                    double nextLeft = firstNode.JoinImage.VisualRectangle.Left + firstNode.JoinImage.VisualRectangle.Width + xGap;

                    for (int i = 1; i < nodes.Count; i++)
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(nodes[i].JoinImage.VisualRectangle);

                        standard.Left = nextLeft;
                        nodes[i].JoinImage.VisualRectangle = standard;

                        nextLeft = nextLeft + standard.Width + xGap;
                    }
                }

                moveBounds.Clear();
                moveBounds = null;
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// Sets the width of each selected node whose resize handler allows horizontal resizing.
        /// resizeBounds is discarded afterwards, so the permission events fire again on the next
        /// command.
        /// </summary>
        internal void CopyOutline(double width)
        {
            //Find the left position.
            if (PrepareSizeChange(true, false))
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in resizeBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[0])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Width = width;
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                resizeBounds.Clear();
                resizeBounds = null;
            }
        }

        /// <summary>
        /// Sets the height of each selected node whose handler allows vertical resizing.
        /// </summary>
        internal void BuildFunction(double height)
        {
            //Find the left position.
            if (PrepareSizeChange(false, true))
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in resizeBounds)
                {
                    ToolboxTree node = pair.Key;

                    if (((bool[])node.EnableDialog)[1])
                    {
                        PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                        standard.Height = height;
                        node.JoinImage.VisualRectangle = standard;
                    }
                }

                resizeBounds.Clear();
                resizeBounds = null;
            }
        }

        /// <summary>
        /// Keeps nodes allowing either axis, and each gets only the dimensions its flags allow; a
        /// node allowing only horizontal resizing gets the new width but keeps its height.
        /// </summary>
        internal void InsertReference(double width, double height)
        {
            //Find the left position.
            if (PrepareSizeChange(true, true))
            {
                foreach (KeyValuePair<ToolboxTree, PdfVisualRectangle> pair in resizeBounds)
                {
                    ToolboxTree node = pair.Key;

                    bool[] values = (bool[])node.EnableDialog;

                    PdfVisualRectangle standard = new PdfVisualRectangle(node.JoinImage.VisualRectangle);

                    if (values[0])
                        standard.Width = width;
                    if (values[1])
                        standard.Height = height;
                    node.JoinImage.VisualRectangle = standard;
                }

                resizeBounds.Clear();
                resizeBounds = null;
            }
        }

        #endregion

        #endregion
    }
}
