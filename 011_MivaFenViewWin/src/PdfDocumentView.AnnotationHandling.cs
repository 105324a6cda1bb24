/*
 * Handles mouse and keyboard input for selecting, moving, resizing, aligning, distributing and
 * sizing annotations on one page of the document view. A press (Delete) picks or toggles
 * annotations and uses the operation that hovering left in _dragMode, because UpdateCursor arms it
 * while the pointer moves over the current annotation. Moves (RemoveSymbol) apply the delta since
 * the last event through MoveOrResizeSelection. The release (UnregisterClient) finishes the
 * operation and raises the moved or resized notifications. The align, distribute and size methods
 * reuse PrepareMove or PrepareResizeAll to learn which annotations may change, then discard that
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.View.Annotations;


namespace MivaFen.View.Win
{
    /// <summary>
    /// Selection tool for annotations. When built for form fields it works on Widget annotations
    /// alone; otherwise it ignores them. It keeps a set of selected annotations plus a current one
    /// (the inherited filterAvailable). The current annotation is the target of resizes and the
    /// anchor for cursor feedback.
    /// </summary>
    internal class LineService : ImageType
    {
        /// <summary>
        /// Resize helper taken from the current annotation's UnregisterStore on a press in
        /// optionsHandle mode. It receives the move and release events for that resize and is set
        /// back to null on release, so the next resize asks for a new one.
        /// </summary>
        private FunctionTable _resizeTool;
        /// <summary>
        /// All selected annotations; the current annotation is normally a member too. Members have
        /// ExtractServer set to true, and ClearSelection resets that flag before emptying the set.
        /// </summary>
        private HashSet<AssistantToken> _selectedVisualAnnotations;
        /// <summary>
        /// Rubber-band helper. It gets the press, move and release when no annotation is selected,
        /// and on release its ProcessPage rectangle decides what gets selected.
        /// </summary>
        private TextFileInfo _moveSelectionHandle;
        /// <summary>
        /// True for the form-field tool: hit tests and rubber-band results then keep only Widget
        /// annotations. False keeps everything except Widget annotations.
        /// </summary>
        private bool _limitAnnotationsToSameType;
        /// <summary>
        /// Move snapshot. Each annotation allowed to move in at least one direction maps to its
        /// Annotation.VisualRectangle from before the move. PrepareMove builds it, and it is null
        /// whenever no move is in progress. The align and distribute methods also use it for the
        /// length of one call.
        /// </summary>
        private Dictionary<AssistantToken, PdfVisualRectangle> _initialVisualAnnotationsRectangles;
        /// <summary>
        /// Same kind of snapshot for the sizing methods. PrepareResizeAll builds it and each sizing
        /// call clears it right after use.
        /// </summary>
        private Dictionary<AssistantToken, PdfVisualRectangle> _visualAnnotationsRectangles;
        /// <summary>
        /// CopyIcon.VisualRectangle of the current annotation, captured when a resize starts. A
        /// non-null value marks the resize as prepared and is reported as the old rectangle on
        /// release.
        /// </summary>
        private PdfVisualRectangle _initialDeviceScaledVisualRectangle;
        /// <summary>
        /// Last mouse point handled. It is updated after each processed move, so offsets are deltas
        /// since the previous event, not since the press.
        /// </summary>
        private Point _initialDragLocation;
        /// <summary>
        /// Set by a press that resolves a page and cleared by every release. Move events only drag
        /// while it is true.
        /// </summary>
        private bool _isDragging;
        /// <summary>
        /// Operation armed for the next press. nextWrapper means nothing is armed, lockList is a
        /// move, optionsHandle is a tool-driven resize, and the other values pick an edge or corner
        /// resize in MoveOrResizeSelection.
        /// </summary>
        private VectorTree _dragMode;
        /// <summary>
        /// Width and height of the current annotation, recorded at every press from its
        /// ToggleResource and ViewAssistant.
        /// </summary>
        private int _initialAnnotationWidth;
        private int _initialAnnotationHeight;

        /// <summary>
        /// Starts with an empty selection, no snapshots and no armed operation. formFieldsOnly
        /// becomes the Widget-only filter.
        /// </summary>
        internal LineService(PdfDocumentView documentView, bool formFieldsOnly)
            : base(documentView)
        {
            _selectedVisualAnnotations = new HashSet<AssistantToken>();
            _initialVisualAnnotationsRectangles = null;
            _visualAnnotationsRectangles = null;
            _initialDeviceScaledVisualRectangle = null;

            _limitAnnotationsToSameType = formFieldsOnly;
            // The rubber band is drawn with the view's annotation selection rectangle appearance.
            _moveSelectionHandle = new TextFileInfo(documentView, documentView.AnnotationSelectionRectangleAppearance, false);

            // Nothing is armed until UpdateCursor sees the pointer over the current annotation or
            // one of its handles.
            _dragMode = VectorTree.nextWrapper;

            _resizeTool = null;
        }

        /// <summary>
        /// Returns the live selection set itself, not a copy. Changes made through it skip the flag
        /// updates and repaints this class performs.
        /// </summary>
        internal HashSet<AssistantToken> SplitPane => _selectedVisualAnnotations;

        /// <summary>
        /// Returns true for every button except the left one, and false for left-button presses.
        /// </summary>
        internal override bool CloneOutline(Point location, MouseButtons button)
        {
            return !(button == MouseButtons.Left);
        }

        /// <summary>
        /// PageUp, PageDown, End and Home are reported as handled by returning true. Delete removes
        /// every selected annotation but still returns false, as do all other keys.
        /// </summary>
        internal override bool ViewAssistant(KeyEventArgs e)
        {
            bool anyKeyPressed = false;

            switch (e.KeyCode)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                    {
                        anyKeyPressed = true;

                        break;
                    }
                case Keys.Delete:
                    {
                        this.DeleteSelectedAnnotations();

                        break;
                    }
            }

            return anyKeyPressed;
        }

        /// <summary>
        /// Mouse-down. Resolves the hit annotation and updates the selection according to the Ctrl
        /// key. It also prepares the state the later move and release rely on: pathPosition,
        /// _isDragging, the recorded size and _initialDragLocation. The kind of operation is not
        /// chosen here; it comes from _dragMode as the last hover left it.
        /// </summary>
        internal override void Delete(PathTable page, Point location, MouseButtons button)
        {
            if (button != MouseButtons.Left)
            {
                return;
            }

            // Candidate under the press, as returned by ReplaceOutline for the clicked
            // coordinates; null when there is none.
            AssistantToken visualAnnotationToSelect = this.syncObjectInstance.ReplaceOutline(location.X, location.Y);

            // Type filter. With _limitAnnotationsToSameType only Widget annotations qualify;
            // otherwise Widget annotations are dropped. A press on the wrong type therefore
            // behaves like a press on empty space.
            if (visualAnnotationToSelect != null)
            {
                if (this._limitAnnotationsToSameType)
                {
                    if (visualAnnotationToSelect.CopyIcon.Annotation.Type != PdfAnnotationType.Widget)
                    {
                        visualAnnotationToSelect = null;
                    }
                }
                else
                {
                    if (visualAnnotationToSelect.CopyIcon.Annotation.Type == PdfAnnotationType.Widget)
                    {
                        visualAnnotationToSelect = null;
                    }
                }
            }

            // A hit annotation decides the page, overriding the page passed in.
            if (visualAnnotationToSelect != null)
            {
                page = visualAnnotationToSelect.ResolveDomain;
            }

            // A press on another page while nothing is armed drops the old selection. Selection,
            // repaints and coordinate offsets all work on pathPosition as the single page.
            if (!ReferenceEquals(this.pathPosition, page) && (this._dragMode == VectorTree.nextWrapper))
            {

                // reset selection
                this.ClearSelection();
            }

            if (page == null && this._dragMode != VectorTree.nextWrapper)
            {
                // in drag mode - still needs to reference page for move / drag to do calculations

                page = this.filterAvailable.ResolveDomain;
            }

            this.pathPosition = page; // sets highlighted page for rendering

            if (page != null)
            {
                // The selection changes only when no operation or a move is armed. A press that
                // starts a handle resize leaves the selection untouched.
                if (this._dragMode == VectorTree.nextWrapper || this._dragMode == VectorTree.lockList)
                {
                    if (visualAnnotationToSelect != null)
                    {
                        // Ctrl toggles membership: a selected annotation is removed, and any other
                        // is added and becomes current.
                        if (Control.ModifierKeys.HasFlag(Keys.Control))
                        {
                            if (_selectedVisualAnnotations.Contains(visualAnnotationToSelect))
                            {
                                // clear annotation selection if it is selected, but allow to select multiple
                                bool removed = _selectedVisualAnnotations.Remove(visualAnnotationToSelect);
                                // The annotation is removed from the set before this call, so the
                                // deselect branch runs ViewDeployment and repaints it as
                                // unselected.
                                this.UpdateSelectionMark(visualAnnotationToSelect, false, false);

                                // The first remaining member in HashSet enumeration order becomes
                                // current. With an empty set, filterAvailable stays null.
                                this.filterAvailable = null;

                                foreach (AssistantToken annotation in _selectedVisualAnnotations)
                                {
                                    // updates current annotation in drag mode
                                    this.filterAvailable = annotation;
                                    this.filterAvailable.ExtractServer = true;
                                    this.filterAvailable.EnableControl = true;
                                    break;
                                }
                            }
                            else
                            {
                                // The previous current annotation is already a member.
                                // UpdateSelectionMark therefore skips AddEditor for it and only
                                // changes its flags and repaints it.
                                if (this.filterAvailable != null)
                                {
                                    // last selected annotation stays selected, but is no longer the current one
                                    this.UpdateSelectionMark(this.filterAvailable, true, false);
                                }

                                // select multiple annotations
                                this.UpdateSelectionMark(visualAnnotationToSelect, true, true);
                                // Added only after UpdateSelectionMark, which skips AddEditor for
                                // annotations already in the set. Swapping these two lines would
                                // never call AddEditor for the new member.
                                bool added = _selectedVisualAnnotations.Add(visualAnnotationToSelect);
                                this.filterAvailable = visualAnnotationToSelect; // updates current selected annotation, for resize / drag
                            }
                        }
                        else
                        {
                            // select single annotation and clear previous selection
                            if (!_selectedVisualAnnotations.Contains(visualAnnotationToSelect))
                            {
                                // A plain click on an unselected annotation replaces the whole
                                // selection. A plain click on a selected one changes nothing, so a
                                // group can be dragged by any of its members.
                                this.ClearSelection();
                                this.UpdateSelectionMark(visualAnnotationToSelect, true, true);
                                _selectedVisualAnnotations.Add(visualAnnotationToSelect);
                                this.filterAvailable = visualAnnotationToSelect;
                            }
                        }

                        // Cursor and _dragMode are refreshed only when the clicked annotation is
                        // current. After a Ctrl-click that removed it, this test fails.
                        if (ReferenceEquals(this.filterAvailable, visualAnnotationToSelect))
                        {
                            this.UpdateCursor(location.X, location.Y);
                        }
                    }
                    else
                    {
                        // clear selections
                        this.ClearSelection();
                        // A press on empty space starts a rubber-band selection through
                        // _moveSelectionHandle.
                        this._moveSelectionHandle.Delete(this.pathPosition, location, button);
                    }
                }

                // Handle resize: the tool is taken from the current annotation at the press
                // location once per operation, and then receives the press itself.
                if (this._dragMode == VectorTree.optionsHandle)
                {
                    if (this._resizeTool == null)
                    {
                        this._resizeTool = this.filterAvailable.UnregisterStore(location);
                    }
                    this._resizeTool.Delete(this.pathPosition, location, button);
                }

                // Set whenever a page was resolved, including for rubber-band presses.
                this._isDragging = true;
            }

            // The size is recorded whenever a current annotation exists, even if this press did
            // not change the selection.
            if (this.filterAvailable != null)
            {
                this._initialAnnotationWidth = this.filterAvailable.ToggleResource;
                this._initialAnnotationHeight = this.filterAvailable.ViewAssistant;
            }

            // Reference point for the first move delta.
            this._initialDragLocation = location;
        }

        /// <summary>
        /// Mouse-move. While dragging, it applies the movement since the last handled point.
        /// Otherwise it only updates the cursor and _dragMode, which arms the next press.
        /// </summary>
        internal override void RemoveSymbol(PathTable page, Point location, MouseButtons button)
        {
            if (this._isDragging)
            {
                if (this.pathPosition != null)
                {
                    // No movement since the last handled point: nothing to do, and the reference
                    // point stays as it is.
                    if (this._initialDragLocation.Equals(location))
                    {
                        return;
                    }

                    // With a selection, the drag moves or resizes it; with none, it extends the
                    // rubber band.
                    if (this._selectedVisualAnnotations.Count > 0)
                    {
                        this.MoveOrResizeSelection(location, false);
                    }
                    else
                    {
                        this._moveSelectionHandle.RemoveSymbol(this.pathPosition, location, button);
                    }

                    // Advancing the reference keeps offsets incremental. For example, from a press
                    // at (100,50), moves to (110,50) then (115,50) give offsets of 10 and then 5.
                    this._initialDragLocation = location;
                    return;
                }
            }

            // sets cursor in case when moving across annotation
            AssistantToken visualAnnotationAtLocation = this.GetSelectedAnnotationAt(location.X, location.Y);
            // Hovering a selected annotation other than the current one arms a move of the whole
            // selection with the SizeAll cursor, without going through UpdateCursor.
            if (visualAnnotationAtLocation != null)
            {
                if (!ReferenceEquals(visualAnnotationAtLocation, this.filterAvailable))
                {
                    this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.SizeAll;
                    this._dragMode = VectorTree.lockList;
                    return;
                }

                // selected so, cursor still remains a selection handle
                this.UpdateCursor(location.X, location.Y);
                return;
            }

            // not selected, so, cursor must change to default - unless when we are within annotation rectangle, where we need annotation selection handle
            if (!this.UpdateCursor(location.X, location.Y))
            {
                // UpdateCursor found neither a handle nor the body of the current annotation and
                // has set _dragMode to nextWrapper, so the default cursor returns.
                this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Mouse-up. Completes a move or resize with a final MoveOrResizeSelection call, raises the
        /// moved and resized notifications and drops the per-operation snapshots. With no
        /// selection, it turns the rubber band into a selection instead. _isDragging is cleared in
        /// every case.
        /// </summary>
        internal override void UnregisterClient(PathTable page, Point location, MouseButtons button)
        {
            if (this._isDragging)
            {
                if (this.pathPosition != null)
                {
                    if (this._selectedVisualAnnotations.Count > 0)
                    {
                        // finished is true, so the commit runs even when this last event brought
                        // no movement.
                        this.MoveOrResizeSelection(location, true);

                        // handle resize
                        if (_dragMode != VectorTree.lockList && this._dragMode != VectorTree.nextWrapper)
                        {
                            // After any resize, ReplacePath is called for each index below the
                            // current annotation's DeleteRegistry. Moves and the unarmed state
                            // skip this.
                            for (int i = 0; i < this.filterAvailable.DeleteRegistry; ++i)
                            {
                                this.filterAvailable.ReplacePath(i);
                            }
                        }

                        // Move completion sends one notification per annotation in the snapshot,
                        // with the rectangle saved by PrepareMove and the current one. Both points
                        // are derived from _initialDragLocation, which by now holds the last
                        // handled move point.
                        if (_initialVisualAnnotationsRectangles != null)
                        {
                            foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in _initialVisualAnnotationsRectangles)
                            {
                                PdfPage pdfPage = this.pathPosition.SaveClient.Page;
                                PdfPoint devicePoint = this.pathPosition.SplitPane(this._initialDragLocation.X, this._initialDragLocation.Y);
                                PdfPoint pagePoint = pdfPage.ConvertVisualPointToStandardPoint(devicePoint);
                                PdfVisualAnnotationMoveEventArgs visualAnnotationMoved = new PdfVisualAnnotationMoveEventArgs(kvp.Key.CopyIcon, this._initialDragLocation, devicePoint, pagePoint, kvp.Value, kvp.Key.CopyIcon.Annotation.VisualRectangle);
                                this.syncObjectInstance.ReplaceProject(visualAnnotationMoved);

                                // Drops the per-annotation permission flags that PrepareMove set.
                                kvp.Key.DeleteDisk = null;
                            }

                            // Resetting to null makes the next move run PrepareMove's event round
                            // again.
                            _initialVisualAnnotationsRectangles.Clear();
                            _initialVisualAnnotationsRectangles = null;
                        }

                        // Resize completion is reported with the rectangle captured by
                        // PrepareResize. The field is then cleared so the next resize captures a
                        // fresh one.
                        if (this._initialDeviceScaledVisualRectangle != null)
                        {
                            PdfVisualAnnotationResizeEventArgs visualAnnotationResized = new PdfVisualAnnotationResizeEventArgs(this.filterAvailable.CopyIcon, _initialDeviceScaledVisualRectangle, this.filterAvailable.CopyIcon.Annotation.VisualRectangle);
                            // Resize completion goes through SortSolution and move completion
                            // through ReplaceProject. The matching start notifications are
                            // CheckProcess and PrintDatabase in the Prepare methods.
                            this.syncObjectInstance.SortSolution(visualAnnotationResized);

                            this._initialDeviceScaledVisualRectangle = null;
                        }
                    }
                    else
                    {
                        // Rubber-band completion: every allowed annotation inside the helper's
                        // final rectangle is added to the selection.
                        this._moveSelectionHandle.UnregisterClient(this.pathPosition, location, button);

                        System.Drawing.Rectangle displayedVisualAnnotationsBounds = this._moveSelectionHandle.ProcessPage();
                        this.SelectAnnotationsInRectangle(displayedVisualAnnotationsBounds);
                    }

                    // Each resize gets a new tool on its next press.
                    this._resizeTool = null;
                }
            }

            this._isDragging = false;
        }

        internal override void ReplaceDockingPane(System.Drawing.Graphics graphics)
        {
        }

        /// <summary>
        /// Applies the pointer delta since the last event to the operation in _dragMode. Edge modes
        /// pass zero for the axis they leave alone: wrapperDisposed and currentAddress move only
        /// the left or right edge, and keywordsCache and filterHeader move only the top or bottom
        /// edge.
        /// </summary>
        private void MoveOrResizeSelection(System.Drawing.Point location, bool finished)
        {
            int offsetChangeX = location.X - this._initialDragLocation.X;
            int offsetChangeY = location.Y - this._initialDragLocation.Y;

            // makes no sense to repaint if no movement happens, unless the operation is finished
            if (offsetChangeX == 0)
            {
                // A zero delta on both axes is skipped while dragging. A finishing call still
                // dispatches, so commits and notifications run.
                if (offsetChangeY == 0 && !finished)
                {
                    return;
                }
            }

            // Any mode not listed, including nextWrapper, does nothing.
            switch (this._dragMode)
            {
                case VectorTree.lockList:
                    this.MoveSelectedAnnotations(offsetChangeX, offsetChangeY, finished);
                    break;
                case VectorTree.optionsHandle:
                    this.ResizeWithTool(location.X, location.Y, finished);
                    break;
                case VectorTree.wrapperDisposed:
                    this.ResizeFromTopLeft(offsetChangeX, 0, finished);
                    break;
                case VectorTree.previousGenerator:
                    this.ResizeFromTopLeft(offsetChangeX, offsetChangeY, finished);
                    break;
                case VectorTree.keywordsCache:
                    this.ResizeFromTopLeft(0, offsetChangeY, finished);
                    break;
                case VectorTree.filterToken:
                    this.ResizeFromTopRight(offsetChangeX, offsetChangeY, finished);
                    break;
                case VectorTree.currentAddress:
                    this.ResizeFromBottomRight(offsetChangeX, 0, finished);
                    break;
                case VectorTree.cancelID:
                    this.ResizeFromBottomRight(offsetChangeX, offsetChangeY, finished);
                    break;
                case VectorTree.filterHeader:
                    this.ResizeFromBottomRight(0, offsetChangeY, finished);
                    break;
                case VectorTree.wrapperID:
                    this.ResizeFromBottomLeft(offsetChangeX, offsetChangeY, finished);
                    break;
            }
        }

        /// <summary>
        /// Deselects everything. It resets both flags and calls ViewDeployment for each member,
        /// then repaints the union of their bounds so the marks disappear. Last, it empties the set
        /// and drops the current annotation. With an empty set it does nothing, not even a repaint.
        /// </summary>
        private void ClearSelection()
        {
            if (this._selectedVisualAnnotations.Count > 0)
            {
                foreach (AssistantToken annotation in this._selectedVisualAnnotations)
                {
                    annotation.ExtractServer = false;
                    annotation.EnableControl = false;
                    this.syncObjectInstance.ViewDeployment(annotation.CopyIcon);
                }

                // Union of the selected bounds relative to the page, as given by ConnectImage. The
                // page's OpenView and CopyForm offsets turn it into view coordinates below.
                System.Drawing.Rectangle selectedAnnotationsBounds = this.pathPosition.ConnectImage(this._selectedVisualAnnotations);

                // Padding makes the selection outline outside the bounds repaint too. It is 12
                // pixels plus the outline width, so a 2-pixel outline gives 14 and a bitmap 28
                // pixels wider and taller than the bounds.
                int marginPadding = 12;
                if (this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline != null)
                {
                    marginPadding = (int)(this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline.Width + marginPadding);
                }

                // The region is rendered into a 32-bit ARGB bitmap first and then drawn in one
                // call, so the control receives finished pixels.
                using (Bitmap pageBitmap = new Bitmap(selectedAnnotationsBounds.Width + (2 * marginPadding), selectedAnnotationsBounds.Height + (2 * marginPadding), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    int left = this.pathPosition.OpenView + selectedAnnotationsBounds.Left;
                    int top = this.pathPosition.CopyForm + selectedAnnotationsBounds.Top;

                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(pageBitmap))
                    {
                        // Shifts drawing so the view point (left - padding, top - padding) lands
                        // at the bitmap origin, letting QuoteIcon draw in view coordinates.
                        g.TranslateTransform(-left + marginPadding, -top + marginPadding);

                        // false and null: the region is drawn without passing a current annotation
                        // to highlight.
                        this.syncObjectInstance.QuoteIcon(g, new System.Drawing.Rectangle(left - marginPadding, top - marginPadding, selectedAnnotationsBounds.Width + (2 * marginPadding), selectedAnnotationsBounds.Height + (2 * marginPadding)), false, null);
                    }

                    using (System.Drawing.Graphics graphics = this.syncObjectInstance.CreateGraphics())
                    {
                        // DrawImageUnscaled puts the bitmap at the same view point the translation
                        // used, so the pixels line up with the control.
                        graphics.DrawImageUnscaled(pageBitmap, left - marginPadding, top - marginPadding);
                    }
                }

                // The set and filterAvailable are emptied only after the repaint, which needs the
                // set for its bounds.
                this._selectedVisualAnnotations.Clear();
                this.filterAvailable.EnableControl = false;
                this.filterAvailable = null;
            }
        }

        /// <summary>
        /// Sets one annotation's selected flag (ExtractServer) and active flag (EnableControl),
        /// then repaints its padded bounds. When selecting, AddEditor runs only if the annotation
        /// is not yet in the set, so callers call this before adding it. When deselecting,
        /// ViewDeployment always runs. The set itself is never changed here.
        /// </summary>
        private void UpdateSelectionMark(AssistantToken annotation, bool selected, bool active)
        {
            if (selected)
            {
                if (!this._selectedVisualAnnotations.Contains(annotation))
                {
                    this.syncObjectInstance.AddEditor(annotation.CopyIcon);
                }
            }
            else
            {
                this.syncObjectInstance.ViewDeployment(annotation.CopyIcon);
            }

            annotation.ExtractServer = selected;
            annotation.EnableControl = active;

            int marginPadding = 12;
            if (this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline != null)
            {
                marginPadding = (int)(this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline.Width + marginPadding);
            }

            // The bitmap is the annotation's ToggleResource by ViewAssistant plus padding on every
            // side. Its view position is the page offset plus the annotation offset.
            using (Bitmap pageBitmap = new Bitmap(annotation.ToggleResource + (2 * marginPadding), annotation.ViewAssistant + (2 * marginPadding), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                int left = annotation.ResolveDomain.OpenView + annotation.OpenView;
                int top = annotation.ResolveDomain.CopyForm + annotation.CopyForm;

                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(pageBitmap))
                {
                    // Antialiasing is on here and in RepaintArea, but not in the repaints of
                    // ClearSelection and SelectAnnotationsInRectangle.
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.TranslateTransform(-left + marginPadding, -top + marginPadding);

                    this.syncObjectInstance.QuoteIcon(g, new System.Drawing.Rectangle(left - marginPadding, top - marginPadding, annotation.ToggleResource + (2 * marginPadding), annotation.ViewAssistant + (2 * marginPadding)), false, null);
                }

                using (System.Drawing.Graphics graphics = this.syncObjectInstance.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(pageBitmap, left - marginPadding, top - marginPadding);
                }
            }
        }

        /// <summary>
        /// Selects what ReplaceEmulator reports inside a rubber-band rectangle, after dropping the
        /// excluded type. Kept annotations join the existing set, the first becomes current and
        /// active, and their union is repainted. An empty result changes nothing.
        /// </summary>
        private void SelectAnnotationsInRectangle(System.Drawing.Rectangle bounds)
        {
            List<AssistantToken> annotations = this.pathPosition.ReplaceEmulator(bounds);

            // Iterates backwards so RemoveAt never shifts entries that are still to be checked.
            for (int i = annotations.Count - 1; i >= 0; i--)
            {
                if (this._limitAnnotationsToSameType)
                {
                    if (annotations[i].CopyIcon.Annotation.Type != PdfAnnotationType.Widget)
                    {
                        annotations.RemoveAt(i);
                    }
                }
                else
                {
                    if (annotations[i].CopyIcon.Annotation.Type == PdfAnnotationType.Widget)
                    {
                        annotations.RemoveAt(i);
                    }
                }
            }

            if (annotations.Count > 0)
            {
                // Only the first kept annotation becomes current and active; the rest are only
                // marked as selected.
                this.filterAvailable = annotations[0];
                annotations[0].EnableControl = true;

                for (int i = 0; i < annotations.Count; i++)
                {
                    annotations[i].ExtractServer = true;
                    this._selectedVisualAnnotations.Add(annotations[i]);
                    this.syncObjectInstance.AddEditor(annotations[i].CopyIcon);
                }

                // Bounds come from the annotations just kept, not from the whole set, so earlier
                // members are not repainted here.
                System.Drawing.Rectangle selectedAnnotationsBounds = this.pathPosition.ConnectImage(annotations);

                int marginPadding = 12;
                if (this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline != null)
                {
                    marginPadding = (int)(this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline.Width + marginPadding);
                }

                using (Bitmap pageBitmap = new Bitmap(selectedAnnotationsBounds.Width + (2 * marginPadding), selectedAnnotationsBounds.Height + (2 * marginPadding), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    int left = this.pathPosition.OpenView + selectedAnnotationsBounds.Left;
                    int top = this.pathPosition.CopyForm + selectedAnnotationsBounds.Top;

                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(pageBitmap))
                    {
                        g.TranslateTransform(-left + marginPadding, -top + marginPadding);

                        this.syncObjectInstance.QuoteIcon(g, new System.Drawing.Rectangle(left - marginPadding, top - marginPadding, selectedAnnotationsBounds.Width + (2 * marginPadding), selectedAnnotationsBounds.Height + (2 * marginPadding)), false, null);
                    }

                    using (System.Drawing.Graphics graphics = this.syncObjectInstance.CreateGraphics())
                    {
                        graphics.DrawImageUnscaled(pageBitmap, left - marginPadding, top - marginPadding);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first selected annotation whose DetachImage reports the point as inside it,
        /// or null. HashSet enumeration order is unspecified, so which of several overlapping
        /// selected annotations is returned is not defined.
        /// </summary>
        private AssistantToken GetSelectedAnnotationAt(int x, int y)
        {
            foreach (AssistantToken annotation in this._selectedVisualAnnotations)
            {
                if (annotation.DetachImage(x, y))
                {
                    return annotation;
                }
            }

            return null;
        }

        /// <summary>
        /// Chooses the operation for a point, stores it in _dragMode and sets the matching cursor.
        /// With no current annotation it returns false and leaves _dragMode unchanged; otherwise it
        /// returns whether anything was armed.
        /// </summary>
        private bool UpdateCursor(int x, int y)
        {
            if (this.filterAvailable == null)
            {
                return false;
            }

            VectorTree dragMode = VectorTree.nextWrapper;

            // A point inside the current annotation arms a move.
            if (this.filterAvailable.DetachImage(x, y))
            {
                dragMode = VectorTree.lockList;
            }

            // Handles count only on the active annotation and win over the body, so a point on a
            // handle inside the annotation resizes rather than moves.
            if (this.filterAvailable.EnableControl)
            {
                // DeployOutline maps the point to a handle mode for the rectangle built from
                // DisconnectBitmap, PublishOutline and the annotation's size. It returns
                // nextWrapper when no handle is hit.
                VectorTree handleMode = this.filterAvailable.DeployOutline(x, y, new System.Drawing.Rectangle(this.filterAvailable.DisconnectBitmap, this.filterAvailable.PublishOutline, this.filterAvailable.ToggleResource, this.filterAvailable.ViewAssistant));
                if (handleMode != VectorTree.nextWrapper)
                {
                    dragMode = handleMode;
                }
            }

            this._dragMode = dragMode;

            // Opposite corners share a diagonal cursor: top-left with bottom-right, top-right with
            // bottom-left. Edges get the vertical or horizontal resize cursor, and the tool mode
            // gets the plain arrow.
            switch (dragMode)
            {
                case VectorTree.lockList:
                    this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.SizeAll;
                    break;
                case VectorTree.optionsHandle:
                    this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.Arrow;
                    break;
                case VectorTree.keywordsCache:
                case VectorTree.filterHeader:
                    this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.SizeNS;
                    break;
                case VectorTree.wrapperDisposed:
                case VectorTree.currentAddress:
                    this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.SizeWE;
                    break;
                case VectorTree.previousGenerator:
                case VectorTree.cancelID:
                    this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                    break;
                case VectorTree.filterToken:
                case VectorTree.wrapperID:
                    this.syncObjectInstance.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                    break;
            }

            return dragMode != VectorTree.nextWrapper;
        }

        /// <summary>
        /// Builds the move snapshot once per operation. For each selected annotation it raises
        /// CheckProcess with equal old and new rectangles at the drag start point. Annotations
        /// whose handlers allow no direction are left out; the others get DeleteDisk = {horizontal,
        /// vertical} and their rectangle recorded. Returns whether any annotation may move.
        /// </summary>
        private bool PrepareMove()
        {
            if (this._initialVisualAnnotationsRectangles == null)
            {
                this._initialVisualAnnotationsRectangles = new Dictionary<AssistantToken, PdfVisualRectangle>();

                foreach (AssistantToken annotation in this._selectedVisualAnnotations)
                {
                    // Page and points come from pathPosition, so every member is reported against
                    // that page.
                    PdfPage pdfPage = this.pathPosition.SaveClient.Page;
                    PdfPoint devicePoint = this.pathPosition.SplitPane(this._initialDragLocation.X, this._initialDragLocation.Y);
                    PdfPoint pagePoint = pdfPage.ConvertVisualPointToStandardPoint(devicePoint);
                    PdfVisualAnnotationMoveEventArgs visualAnnotationMoving = new PdfVisualAnnotationMoveEventArgs(annotation.CopyIcon, this._initialDragLocation, devicePoint, pagePoint, annotation.CopyIcon.Annotation.VisualRectangle, annotation.CopyIcon.Annotation.VisualRectangle);
                    this.syncObjectInstance.CheckProcess(visualAnnotationMoving);

                    if (!visualAnnotationMoving.AllowHorizontalMove && !visualAnnotationMoving.AllowVerticalMove)
                    {
                        continue;
                    }

                    annotation.DeleteDisk = new bool[] { visualAnnotationMoving.AllowHorizontalMove, visualAnnotationMoving.AllowVerticalMove };
                    this._initialVisualAnnotationsRectangles.Add(annotation, annotation.CopyIcon.Annotation.VisualRectangle);
                }
            }

            // An empty snapshot stays assigned. Later calls in the same operation therefore return
            // false at once, without raising the events again.
            return this._initialVisualAnnotationsRectangles.Count != 0;
        }

        /// <summary>
        /// Prepares a resize of the current annotation once per operation. It captures the
        /// CopyIcon.VisualRectangle, raises PrintDatabase and stores DeleteDisk = {horizontal,
        /// vertical}. Later calls in the operation return true without checking again. A refusal
        /// therefore stops only the event that raised it, and the stored flags then keep the edge
        /// resizers from moving either edge.
        /// </summary>
        private bool PrepareResize()
        {
            bool allowResize = true;

            if (this._initialDeviceScaledVisualRectangle == null)
            {
                this._initialDeviceScaledVisualRectangle = this.filterAvailable.CopyIcon.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs visualAnnotationResizing = new PdfVisualAnnotationResizeEventArgs(this.filterAvailable.CopyIcon, this._initialDeviceScaledVisualRectangle, this._initialDeviceScaledVisualRectangle);
                this.syncObjectInstance.PrintDatabase(visualAnnotationResizing);
                this.filterAvailable.DeleteDisk = new bool[] { visualAnnotationResizing.AllowHorizontalResize, visualAnnotationResizing.AllowVerticalResize };
                allowResize = visualAnnotationResizing.AllowHorizontalResize || visualAnnotationResizing.AllowVerticalResize;
            }

            return allowResize;
        }

        /// <summary>
        /// Builds the snapshot for the sizing methods. It raises PrintDatabase for every selected
        /// annotation and keeps those allowed to change a requested axis. For example, a width-only
        /// call skips an annotation that allows only vertical resizes. Returns whether any
        /// annotation remains.
        /// </summary>
        private bool PrepareResizeAll(bool horizontal, bool vertical)
        {
            if (this._visualAnnotationsRectangles == null)
            {
                this._visualAnnotationsRectangles = new Dictionary<AssistantToken, PdfVisualRectangle>();

                foreach (AssistantToken annotation in this._selectedVisualAnnotations)
                {
                    PdfVisualRectangle initialVisualRectangle = annotation.CopyIcon.VisualRectangle;
                    PdfVisualAnnotationResizeEventArgs visualAnnotationResizing = new PdfVisualAnnotationResizeEventArgs(annotation.CopyIcon, initialVisualRectangle, initialVisualRectangle);
                    this.syncObjectInstance.PrintDatabase(visualAnnotationResizing);

                    if ((horizontal && visualAnnotationResizing.AllowHorizontalResize) || (vertical && visualAnnotationResizing.AllowVerticalResize))
                    {
                        annotation.DeleteDisk = new bool[] { visualAnnotationResizing.AllowHorizontalResize, visualAnnotationResizing.AllowVerticalResize };
                        this._visualAnnotationsRectangles.Add(annotation, annotation.CopyIcon.Annotation.VisualRectangle);
                    }
                }
            }

            return this._visualAnnotationsRectangles.Count != 0;
        }

        /// <summary>
        /// Shifts a left edge in view coordinates by a signed amount. With
        /// RestrictAnnotationsToVisiblePageArea set, the result stays at or right of the page's
        /// OpenView. For example, with the page at 50, edge 60 and shift -20 give 40, which is
        /// clamped to 50.
        /// </summary>
        private int ShiftLeftEdge(int updatedValue, int moveToLeft)
        {
            updatedValue = updatedValue + moveToLeft;

            if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
            {
                if (updatedValue < this.pathPosition.OpenView)
                {
                    updatedValue = this.pathPosition.OpenView;
                }
            }

            return updatedValue;
        }

        /// <summary>
        /// Right-edge counterpart. With the restriction on, the result cannot exceed the page
        /// offset plus its ToggleResource; a page at 50 with width 600 caps it at 650.
        /// </summary>
        private int ShiftRightEdge(int updatedValue, int moveToRight)
        {
            updatedValue = updatedValue + moveToRight;

            if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
            {
                if (updatedValue > this.pathPosition.OpenView + this.pathPosition.ToggleResource)
                {
                    updatedValue = this.pathPosition.OpenView + this.pathPosition.ToggleResource;
                }
            }

            return updatedValue;
        }

        /// <summary>
        /// Top-edge counterpart, kept at or below the page's CopyForm offset.
        /// </summary>
        private int ShiftTopEdge(int updatedValue, int moveToTop)
        {
            updatedValue = updatedValue + moveToTop;

            if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
            {
                if (updatedValue < this.pathPosition.CopyForm)
                {
                    updatedValue = this.pathPosition.CopyForm;
                }
            }

            return updatedValue;
        }

        /// <summary>
        /// Bottom-edge counterpart, capped at the page's CopyForm plus ViewAssistant.
        /// </summary>
        private int ShiftBottomEdge(int updatedValue, int moveToBottom)
        {
            updatedValue = updatedValue + moveToBottom;

            if (this.syncObjectInstance.RestrictAnnotationsToVisiblePageArea)
            {
                if (updatedValue > this.pathPosition.CopyForm + this.pathPosition.ViewAssistant)
                {
                    updatedValue = this.pathPosition.CopyForm + this.pathPosition.ViewAssistant;
                }
            }

            return updatedValue;
        }

        /// <summary>
        /// Moves every annotation in the move snapshot by the same clamped delta and writes each
        /// new rectangle to the annotation's Rect entry. The finishing call builds no snapshot, so
        /// a release with no earlier move does nothing. Otherwise the finishing call also hands
        /// z-order and original rectangles to Document.ReduceTemplate.
        /// </summary>
        private void MoveSelectedAnnotations(int offsetX, int offsetY, bool finished)
        {
            if (!finished)
            {
                if (!this.PrepareMove())
                {
                    return;
                }
            }

            if (this._initialVisualAnnotationsRectangles != null)
            {
                // Group bounds relative to the page. The group is clamped as a whole, so one
                // annotation at the page edge stops all of them.
                System.Drawing.Rectangle selectedAnnotationsBounds = this.pathPosition.ConnectImage(this._initialVisualAnnotationsRectangles.Keys);

                int selectedAnnotationsBoundsX = selectedAnnotationsBounds.Left;
                int selectedAnnotationsBoundsY = selectedAnnotationsBounds.Top;

                // Group edges in view coordinates: page offset plus group bounds.
                int moveToLeft = this.pathPosition.OpenView + selectedAnnotationsBounds.Left;
                int moveToTop = this.pathPosition.CopyForm + selectedAnnotationsBounds.Top;

                int moveToRight = moveToLeft + selectedAnnotationsBounds.Width;

                int moveToBottom = moveToTop + selectedAnnotationsBounds.Height;

                // adjustments if necessary
                if (offsetX < 0)
                {
                    // Leftward move: only the left edge is shifted and clamped, and the group X is
                    // derived from it. For example, group X 10 on a page at 50 gives edge 60. An
                    // offset of -30 gives 30, clamped to 50, so X becomes 0 and the group moves
                    // only 10 pixels.
                    moveToLeft = this.ShiftLeftEdge(moveToLeft, offsetX);
                    selectedAnnotationsBounds.X = moveToLeft - this.pathPosition.OpenView;
                }

                if (offsetX > 0)
                {
                    // Rightward move: the clamped right edge minus the group width gives the new
                    // X.
                    moveToRight = this.ShiftRightEdge(moveToRight, offsetX);
                    selectedAnnotationsBounds.X = moveToRight - selectedAnnotationsBounds.Width - this.pathPosition.OpenView;
                }

                if (offsetY < 0)
                {
                    moveToTop = this.ShiftTopEdge(moveToTop, offsetY);
                    selectedAnnotationsBounds.Y = moveToTop - this.pathPosition.CopyForm;
                }

                if (offsetY > 0)
                {
                    moveToBottom = this.ShiftBottomEdge(moveToBottom, offsetY);
                    selectedAnnotationsBounds.Y = moveToBottom - selectedAnnotationsBounds.Height - this.pathPosition.CopyForm;
                }

                // Annotations change only if the clamped group position actually moved. A drag
                // pushed against the page edge leaves them alone.
                if (selectedAnnotationsBoundsX != selectedAnnotationsBounds.Left || selectedAnnotationsBoundsY != selectedAnnotationsBounds.Top)
                {
                    foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                    {
                        AssistantToken annotation = kvp.Key;
                        // Permissions from PrepareMove: index 0 is horizontal, index 1 is
                        // vertical.
                        bool[] valueList = (bool[])annotation.DeleteDisk;

                        if (valueList[0])
                        {
                            // The group's actual X change is applied, not the raw mouse offset, so
                            // members keep their relative positions.
                            annotation.OpenView = annotation.OpenView + (selectedAnnotationsBounds.Left - selectedAnnotationsBoundsX);
                        }

                        if (valueList[1])
                        {
                            annotation.CopyForm = annotation.CopyForm + (selectedAnnotationsBounds.Top - selectedAnnotationsBoundsY);
                        }

                        PdfVisualRectangle oldAnnotationVisualRectangle = kvp.Key.CopyIcon.Annotation.VisualRectangle;
                        // The new view rectangle becomes a PdfVisualRectangle through
                        // NavigatePath, then standard page coordinates for the Rect array, written
                        // lower-left first and then upper-right.
                        PdfVisualRectangle newAnnotationVisualRectangle = this.pathPosition.NavigatePath(new System.Drawing.Rectangle(annotation.DisconnectBitmap, annotation.PublishOutline, annotation.ToggleResource, annotation.ViewAssistant));
                        PdfStandardRectangle standardAnnotationRect = kvp.Key.CopyIcon.Annotation.Page.ConvertVisualRectangleToStandardRectangle(newAnnotationVisualRectangle);

                        kvp.Key.CopyIcon.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardAnnotationRect.LLX, standardAnnotationRect.LLY, standardAnnotationRect.URX, standardAnnotationRect.URY });

                        // The old rectangle was read before Rect was overwritten, so
                        // ReduceTemplate receives both rectangles.
                        kvp.Key.CopyIcon.ReduceTemplate(oldAnnotationVisualRectangle, newAnnotationVisualRectangle);
                    }
                }

                // The repaint spans from the moved edge to the opposite original edge. For
                // example, a leftward move repaints from the new left to the old right, covering
                // both old and new positions.
                this.RepaintArea(moveToLeft, moveToTop, moveToRight, moveToBottom, false);

                // On release, each moved annotation's index in the page's VisualAnnotations and
                // its pre-move rectangle are packaged with the page and the page's index in the
                // document.
                if (finished)
                {
                    Dictionary<PdfVisualAnnotation, int> visualAnnotationsZOrders = new Dictionary<PdfVisualAnnotation, int>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> initialDeviceScaledVisualRectangle = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();

                    foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                    {
                        int z = this.pathPosition.SaveClient.VisualAnnotations.IndexOf(kvp.Key.CopyIcon);

                        visualAnnotationsZOrders.Add(kvp.Key.CopyIcon, z);
                        initialDeviceScaledVisualRectangle.Add(kvp.Key.CopyIcon, kvp.Value);
                    }

                    // Moves use QueueLoader.filterToken, while CommitResize uses
                    // QueueLoader.wrapperID.
                    ComponentLoader vectorChange = new ComponentLoader(QueueLoader.filterToken, visualAnnotationsZOrders, this.pathPosition.SaveClient, this.pathPosition.SaveClient.DeploySelection.Pages.IndexOf(this.pathPosition.SaveClient));
                    vectorChange.GenerateConfig = initialDeviceScaledVisualRectangle;
                    this.syncObjectInstance.Document.ReduceTemplate(vectorChange, this.syncObjectInstance);
                }
            }
        }

        /// <summary>
        /// Resize through the tool. Forwards the point as a left-button move and, when finished,
        /// also as a release before committing. The DeleteDisk flags from PrepareResize are not
        /// consulted on this path.
        /// </summary>
        private void ResizeWithTool(int x, int y, bool finished)
        {
            if (!this.PrepareResize())
            {
                return;
            }

            this._resizeTool.RemoveSymbol(this.pathPosition, new System.Drawing.Point(x, y), MouseButtons.Left);

            if (finished)
            {
                this._resizeTool.UnregisterClient(this.pathPosition, new System.Drawing.Point(x, y), MouseButtons.Left);

                this.CommitResize();
            }
        }

        /// <summary>
        /// Moves the top-left corner while bottom-right stays fixed. Each edge moves only if its
        /// DeleteDisk flag allows, and cannot cross the opposite edge, so a size can drop to zero
        /// but no lower. For example, left 100, right 180 and offset +100 give left 200, then 180.
        /// </summary>
        private void ResizeFromTopLeft(int offsetX, int offsetY, bool finished)
        {
            if (!this.PrepareResize())
            {
                return;
            }

            // Same-direction signs are required, since dragging this corner outward or inward
            // changes x and y the same way.
            this.KeepAspectRatio(ref offsetX, ref offsetY, true);

            int moveToLeft = this.pathPosition.OpenView + this.filterAvailable.OpenView;
            int moveToTop = this.pathPosition.CopyForm + this.filterAvailable.CopyForm;
            int moveToRight = moveToLeft + this.filterAvailable.ToggleResource;
            int moveToBottom = moveToTop + this.filterAvailable.ViewAssistant;

            int oldLeft = moveToLeft;
            int oldTop = moveToTop;

            bool[] valueList = (bool[])this.filterAvailable.DeleteDisk;

            if (valueList[0])
            {
                moveToLeft = this.ShiftLeftEdge(moveToLeft, offsetX);
                if (moveToLeft > moveToRight)
                {
                    moveToLeft = moveToRight;
                }
            }

            if (valueList[1])
            {
                moveToTop = this.ShiftTopEdge(moveToTop, offsetY);
                if (moveToTop > moveToBottom)
                {
                    moveToTop = moveToBottom;
                }
            }

            // Only an actual edge change resizes, calls DetachFunction(false) and repaints.
            if (moveToLeft != oldLeft || moveToTop != oldTop)
            {
                this.ResizeAnnotation(this.filterAvailable, moveToLeft, moveToTop, moveToRight, moveToBottom);
                this.filterAvailable.DetachFunction(false);

                // The repaint covers old and new extents: the smaller left and top up to the fixed
                // right and bottom.
                this.RepaintArea(moveToLeft > oldLeft ? oldLeft : moveToLeft, moveToTop > oldTop ? oldTop : moveToTop, moveToRight, moveToBottom, true);
            }

            // The commit runs on release even when this last call changed nothing.
            if (finished)
            {
                this.CommitResize();
            }
        }

        /// <summary>
        /// Top-right variant. The right edge moves but cannot go left of the left edge, and the top
        /// edge moves but cannot go below the bottom. Opposite signs are required for the aspect
        /// ratio, because growing means right and up.
        /// </summary>
        private void ResizeFromTopRight(int offsetX, int offsetY, bool finished)
        {
            if (!this.PrepareResize())
            {
                return;
            }

            this.KeepAspectRatio(ref offsetX, ref offsetY, false);

            int moveToLeft = this.pathPosition.OpenView + this.filterAvailable.OpenView;
            int moveToTop = this.pathPosition.CopyForm + this.filterAvailable.CopyForm;
            int moveToRight = moveToLeft + this.filterAvailable.ToggleResource;
            int moveToBottom = moveToTop + this.filterAvailable.ViewAssistant;

            int oldRight = moveToRight;
            int oldTop = moveToTop;

            bool[] valueList = (bool[])this.filterAvailable.DeleteDisk;

            if (valueList[0])
            {
                moveToRight = this.ShiftRightEdge(moveToRight, offsetX);
                if (moveToRight < moveToLeft)
                {
                    moveToRight = moveToLeft;
                }
            }

            if (valueList[1])
            {
                moveToTop = this.ShiftTopEdge(moveToTop, offsetY);
                if (moveToTop > moveToBottom)
                {
                    moveToTop = moveToBottom;
                }
            }

            if (moveToRight != oldRight || moveToTop != oldTop)
            {
                this.ResizeAnnotation(this.filterAvailable, moveToLeft, moveToTop, moveToRight, moveToBottom);
                this.filterAvailable.DetachFunction(false);

                // Repaints from the fixed left to the larger right, and from the smaller top to
                // the fixed bottom.
                this.RepaintArea(moveToLeft, moveToTop > oldTop ? oldTop : moveToTop, moveToRight < oldRight ? oldRight : moveToRight, moveToBottom, true);
            }

            if (finished)
            {
                this.CommitResize();
            }
        }

        /// <summary>
        /// Bottom-right variant. The right and bottom edges move, each clamped at the fixed left or
        /// top, with same-direction signs for the aspect ratio.
        /// </summary>
        private void ResizeFromBottomRight(int offsetX, int offsetY, bool finished)
        {
            if (!this.PrepareResize())
            {
                return;
            }

            this.KeepAspectRatio(ref offsetX, ref offsetY, true);

            int moveToLeft = this.pathPosition.OpenView + this.filterAvailable.OpenView;
            int moveToTop = this.pathPosition.CopyForm + this.filterAvailable.CopyForm;
            int moveToRight = moveToLeft + this.filterAvailable.ToggleResource;
            int moveToBottom = moveToTop + this.filterAvailable.ViewAssistant;

            int oldRight = moveToRight;
            int oldBottom = moveToBottom;

            bool[] valueList = (bool[])this.filterAvailable.DeleteDisk;

            if (valueList[0])
            {
                moveToRight = this.ShiftRightEdge(moveToRight, offsetX);
                if (moveToRight < moveToLeft)
                {
                    moveToRight = moveToLeft;
                }
            }

            if (valueList[1])
            {
                moveToBottom = this.ShiftBottomEdge(moveToBottom, offsetY);
                if (moveToBottom < moveToTop)
                {
                    moveToBottom = moveToTop;
                }
            }

            if (moveToRight != oldRight || moveToBottom != oldBottom)
            {
                this.ResizeAnnotation(this.filterAvailable, moveToLeft, moveToTop, moveToRight, moveToBottom);
                this.filterAvailable.DetachFunction(false);

                this.RepaintArea(moveToLeft, moveToTop, moveToRight < oldRight ? oldRight : moveToRight, moveToBottom < oldBottom ? oldBottom : moveToBottom, true);
            }

            if (finished)
            {
                this.CommitResize();
            }
        }

        /// <summary>
        /// Bottom-left variant. The left and bottom edges move, and opposite signs are required
        /// when the aspect ratio is kept.
        /// </summary>
        private void ResizeFromBottomLeft(int offsetX, int offsetY, bool finished)
        {
            if (!this.PrepareResize())
            {
                return;
            }

            this.KeepAspectRatio(ref offsetX, ref offsetY, false);

            int moveToLeft = this.pathPosition.OpenView + this.filterAvailable.OpenView;
            int moveToTop = this.pathPosition.CopyForm + this.filterAvailable.CopyForm;
            int moveToRight = moveToLeft + this.filterAvailable.ToggleResource;
            int moveToBottom = moveToTop + this.filterAvailable.ViewAssistant;

            int oldLeft = moveToLeft;
            int oldBottom = moveToBottom;

            bool[] valueList = (bool[])this.filterAvailable.DeleteDisk;

            if (valueList[0])
            {
                moveToLeft = this.ShiftLeftEdge(moveToLeft, offsetX);
                if (moveToLeft > moveToRight)
                {
                    moveToLeft = moveToRight;
                }
            }

            if (valueList[1])
            {
                moveToBottom = this.ShiftBottomEdge(moveToBottom, offsetY);
                if (moveToBottom < moveToTop)
                {
                    moveToBottom = moveToTop;
                }
            }

            if (moveToLeft != oldLeft || moveToBottom != oldBottom)
            {
                this.ResizeAnnotation(this.filterAvailable, moveToLeft, moveToTop, moveToRight, moveToBottom);
                this.filterAvailable.DetachFunction(false);

                this.RepaintArea(moveToLeft > oldLeft ? oldLeft : moveToLeft, moveToTop, moveToRight, moveToBottom < oldBottom ? oldBottom : moveToBottom, true);
            }

            if (finished)
            {
                this.CommitResize();
            }
        }

        /// <summary>
        /// When the annotation's CopyIcon.SelectPackage is set, the offsets are replaced by a pair
        /// matching ClearMenuItem as width over height. The larger axis keeps its size and the
        /// other is derived and rounded. For example, ratio 2.0 with offset (10, 3) gives absY =
        /// (int)(10 / 2.0 + 0.5) = 5, so (10, 5). If either offset is zero or the signs fail the
        /// test, both become zero.
        /// </summary>
        private void KeepAspectRatio(ref int offsetX, ref int offsetY, bool sameDirection)
        {
            if (this.filterAvailable.CopyIcon.SelectPackage)
            {
                double aspectRatio = this.filterAvailable.ClearMenuItem;
                int signX = Math.Sign(offsetX);
                int signY = Math.Sign(offsetY);
                int absX = Math.Abs(offsetX);
                int absY = Math.Abs(offsetY);

                offsetX = offsetY = 0;

                // sameDirection true needs equal signs; false needs different signs.
                bool directionMatches = sameDirection ? signX == signY : !(signX == signY);
                if (absX != 0 && absY != 0 && directionMatches)
                {
                    if (absX > absY)
                    {
                        // Adding 0.5 before truncating rounds to nearest, which holds because both
                        // magnitudes are non-negative.
                        absY = (int)(absX / aspectRatio + 0.5);
                    }
                    else
                    {
                        absX = (int)(absY * aspectRatio + 0.5);
                    }

                    offsetX = signX * absX;
                    offsetY = signY * absY;
                }
            }
        }

        /// <summary>
        /// Writes a new view rectangle, given as left, top, right and bottom, to the annotation.
        /// Corners are converted with SplitPane, but every edge or size that did not change is
        /// taken from the existing VisualRectangle. Unchanged sides thus keep their exact values
        /// instead of round-tripped ones.
        /// </summary>
        private void ResizeAnnotation(AssistantToken annotation, int left, int top, int right, int bottom)
        {
            // oldTopLeft holds the new top-left point and newTopLeft the bottom-right point, both
            // as PdfPoints.
            PdfPoint oldTopLeft = this.pathPosition.SplitPane(left, top);
            PdfPoint newTopLeft = this.pathPosition.SplitPane(right, bottom);
            PdfVisualRectangle annotationRect = this.filterAvailable.CopyIcon.Annotation.VisualRectangle;

            if (annotation.OpenView == left - this.pathPosition.OpenView)
            {
                oldTopLeft.X = annotationRect.Left;
            }

            if (annotation.CopyForm == top - this.pathPosition.CopyForm)
            {
                oldTopLeft.Y = annotationRect.Top;
            }

            // With the width unchanged, the right side is the left plus the old width, so a purely
            // vertical resize keeps the width exactly.
            if (annotation.ToggleResource == right - left)
            {
                newTopLeft.X = oldTopLeft.X + annotationRect.Width;
            }

            if (annotation.ViewAssistant == bottom - top)
            {
                newTopLeft.Y = oldTopLeft.Y + annotationRect.Height;
            }

            // update visual annotations boundaries
            annotation.CopyIcon.RegisterNetwork = true;
            // View offset and size are stored relative to the page offsets.
            annotation.OpenView = left - this.pathPosition.OpenView;
            annotation.CopyForm = top - this.pathPosition.CopyForm;
            annotation.ToggleResource = right - left;
            annotation.ViewAssistant = bottom - top;

            PdfVisualRectangle annotationLocation = new PdfVisualRectangle(oldTopLeft.X, oldTopLeft.Y, newTopLeft.X - oldTopLeft.X, newTopLeft.Y - oldTopLeft.Y);
            // With a standard appearance and CopyIcon.RemoveIcon set, the rectangle goes to
            // VisualRectangle directly. Otherwise the Rect entry is rewritten in standard
            // coordinates as lower-left x, y, then upper-right x, y.
            if (annotation.CopyIcon.Annotation.HasStandardAppearance)
            {
                if (annotation.CopyIcon.RemoveIcon)
                {
                    annotation.CopyIcon.Annotation.VisualRectangle = annotationLocation;
                    return;
                }
            }

            PdfStandardRectangle standardRect = annotation.CopyIcon.Annotation.Page.ConvertVisualRectangleToStandardRectangle(annotationLocation);
            annotation.CopyIcon.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardRect.LLX, standardRect.LLY, standardRect.URX, standardRect.URY });
        }

        /// <summary>
        /// Hands the finished resize of the current annotation to Document.ReduceTemplate, with its
        /// index in OpenPackage and the rectangle captured by PrepareResize. It runs before
        /// UnregisterClient clears that rectangle, which is why the release path resizes first and
        /// raises notifications afterwards.
        /// </summary>
        private void CommitResize()
        {
            // The z-order index comes from the page's OpenPackage, whereas the move commit uses
            // SaveClient.VisualAnnotations.
            Dictionary<PdfVisualAnnotation, int> visualAnnotationsZOrders = new Dictionary<PdfVisualAnnotation, int>() { { this.filterAvailable.CopyIcon, this.pathPosition.OpenPackage.IndexOf(this.filterAvailable) } };
            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> initialDeviceScaledVisualRectangle = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>() { { this.filterAvailable.CopyIcon, this._initialDeviceScaledVisualRectangle } };
            ComponentLoader vectorChange = new ComponentLoader(QueueLoader.wrapperID, visualAnnotationsZOrders, this.pathPosition.SaveClient, this.pathPosition.SaveClient.DeploySelection.Pages.IndexOf(this.pathPosition.SaveClient));
            vectorChange.GenerateConfig = initialDeviceScaledVisualRectangle;
            this.syncObjectInstance.Document.ReduceTemplate(vectorChange, this.syncObjectInstance);
        }

        /// <summary>
        /// Repaints a view rectangle plus padding through an off-screen bitmap. The size is right -
        /// left and bottom - top plus twice the padding, so 100 by 40 with padding 12 gives a 124
        /// by 64 bitmap.
        /// </summary>
        private void RepaintArea(int left, int top, int right, int bottom, bool highlightCurrent)
        {
            int marginPadding = 12;


            if (this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline != null)
            {
                marginPadding = (int)(this.syncObjectInstance.AnnotationSelectionRectangleAppearance.Outline.Width + marginPadding);
            }

            using (Bitmap pageBitmap = new Bitmap(right - left + (2 * marginPadding), bottom - top + (2 * marginPadding), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(pageBitmap))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.TranslateTransform(-left + marginPadding, -top + marginPadding);

                    // highlightCurrent and the current annotation are passed to QuoteIcon
                    // together.
                    this.syncObjectInstance.QuoteIcon(g, new System.Drawing.Rectangle(left - marginPadding, top - marginPadding, right - left + (2 * marginPadding), bottom - top + (2 * marginPadding)), highlightCurrent, this.filterAvailable);
                }

                using (System.Drawing.Graphics graphics = this.syncObjectInstance.CreateGraphics())
                {
                    graphics.DrawImageUnscaled(pageBitmap, left - marginPadding, top - marginPadding);
                }
            }
        }

        /// <summary>
        /// Passes each selected annotation's CopyIcon to JoinFile. Looping over a copied array
        /// keeps the iteration valid even if JoinFile changes the selection set.
        /// </summary>
        private void DeleteSelectedAnnotations()
        {
            AssistantToken[] deleteList = new AssistantToken[this._selectedVisualAnnotations.Count];
            this._selectedVisualAnnotations.CopyTo(deleteList, 0);

            foreach (AssistantToken visualAnnotation in deleteList)
            {
                this.syncObjectInstance.JoinFile(visualAnnotation.CopyIcon);
            }
        }

        /// <summary>
        /// Clears the selection unless the view is already disposed, because the repaint calls
        /// CreateGraphics on the control, which fails on a disposed control.
        /// </summary>
        protected override void CopyForm()
        {
            if (!this.syncObjectInstance.IsDisposed)
            {
                this.ClearSelection();
            }
        }

        /// <summary>
        /// Aligns the left edge of every horizontally movable selected annotation to the value
        /// given. PrepareMove raises the moving events and filters, and each new rectangle is
        /// assigned to CopyIcon.VisualRectangle. The snapshot is then discarded, so a drag in
        /// progress would also lose its snapshot.
        /// </summary>
        internal void UnregisterAssembly(double left)
        {
            if (this.PrepareMove())
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Left = left;
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Centers horizontally movable annotations on the x given; for example, center 300 and
        /// width 100 give left 250.
        /// </summary>
        internal void ReplacePath(double center)
        {
            if (this.PrepareMove())
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Left = center - (newVisualRectangle.Width / 2);
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Aligns right edges by setting left to right minus width.
        /// </summary>
        internal void ProcessCommand(double right)
        {
            if (this.PrepareMove())
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Left = right - newVisualRectangle.Width;
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Vertical counterpart using the vertical permission: every top is set to the value given.
        /// </summary>
        internal void GenerateCondition(double top)
        {
            if (this.PrepareMove())
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[1])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Top = top;
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Aligns middles by setting top to middle minus half the height.
        /// </summary>
        internal void ReplaceBitmap(double middle)
        {
            if (this.PrepareMove())
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[1])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Top = middle - (newVisualRectangle.Height / 2);
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Aligns bottoms by setting top to bottom minus height.
        /// </summary>
        internal void DisconnectNetwork(double bottom)
        {
            if (this.PrepareMove())
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[1])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Top = bottom - newVisualRectangle.Height;
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Centers the vertically movable annotations on the page height as one group, keeping
        /// their spacing. For example, page height 800 with group top 100 and height 200 gives newY
        /// = 400 - 100 = 300, so an annotation at top 150 moves to 350.
        /// </summary>
        internal void FindSelection()
        {
            if (this.PrepareMove())
            {
                double pageCenterY = this.pathPosition.SaveClient.Page.Height / 2;

                PdfVisualRectangle combinedRect = null;
                double newY;

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[1])
                    {
                        if (combinedRect == null)
                        {
                            combinedRect = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        }
                        else
                        {
                            combinedRect.Union(annotation.CopyIcon.VisualRectangle);
                        }
                    }
                }

                // When no annotation may move vertically, combinedRect stays null and the second
                // loop skips every entry by the same test, so the 0 fallback is never used.
                newY = combinedRect != null ? pageCenterY - (combinedRect.Height / 2) : 0;

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[1])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Top = newY + (newVisualRectangle.Top - combinedRect.Top);
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart: centers the horizontally movable group on half the page width,
        /// keeping relative offsets.
        /// </summary>
        internal void ExtractFile()
        {
            if (this.PrepareMove())
            {
                double pageCenterX = this.pathPosition.SaveClient.Page.Width / 2;

                PdfVisualRectangle combinedRect = null;
                double newX;

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0])
                    {
                        if (combinedRect == null)
                        {
                            combinedRect = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        }
                        else
                        {
                            combinedRect.Union(annotation.CopyIcon.VisualRectangle);
                        }
                    }
                }

                newX = combinedRect != null ? pageCenterX - (combinedRect.Width / 2) : 0;

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Left = newX + (newVisualRectangle.Left - combinedRect.Left);
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Centers on both axes, but only annotations allowed to move in both directions take part,
        /// and the group is the union of theirs alone.
        /// </summary>
        internal void DeletePage()
        {
            if (this.PrepareMove())
            {
                double pageCenterY = this.pathPosition.SaveClient.Page.Height / 2;
                double pageCenterX = this.pathPosition.SaveClient.Page.Width / 2;

                PdfVisualRectangle combinedRect = null;
                double newX;
                double newY;

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0] && valueList[1])
                    {
                        if (combinedRect == null)
                        {
                            combinedRect = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        }
                        else
                        {
                            combinedRect.Union(annotation.CopyIcon.VisualRectangle);
                        }
                    }
                }

                newX = combinedRect != null ? pageCenterX - (combinedRect.Width / 2) : 0;
                newY = combinedRect != null ? pageCenterY - (combinedRect.Height / 2) : 0;

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0] && valueList[1])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Left = newX + (newVisualRectangle.Left - combinedRect.Left);
                        newVisualRectangle.Top = newY + (newVisualRectangle.Top - combinedRect.Top);
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Spaces vertically movable annotations with equal gaps between the topmost and the
        /// lowest, which stay put; it needs at least three. For example, tops 0, 50 and 200, each
        /// 20 high, total 60. Then space = (200 + 20 - 0 - 60) / 2 = 80, so the middle top becomes
        /// 100 and the last 100 + 20 + 80 = 200.
        /// </summary>
        internal void IncreaseFile()
        {
            if (this.PrepareMove())
            {
                double totalWidth = 0;
                List<AssistantToken> visualAnnotations = new List<AssistantToken>();

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[1])
                    {
                        visualAnnotations.Add(annotation);
                        // Heights are summed from the rectangles recorded in the snapshot.
                        totalWidth = totalWidth + kvp.Value.Height;
                    }
                }

                if (visualAnnotations.Count > 2)
                {
                    // Sorted by top so the first and last bound the range. List.Sort is not
                    // stable, so equal tops end up in an unspecified order.
                    visualAnnotations.Sort(new LineService.ServerLoader());

                    AssistantToken first = visualAnnotations[0];
                    AssistantToken last = visualAnnotations[visualAnnotations.Count - 1];

                    double space = (last.CopyIcon.VisualRectangle.Top + last.CopyIcon.VisualRectangle.Height - first.CopyIcon.VisualRectangle.Top - totalWidth) / (visualAnnotations.Count - 1);
                    double newX = first.CopyIcon.VisualRectangle.Top + first.CopyIcon.VisualRectangle.Height + space;

                    // Starts at index 1 and also recomputes the last element, which lands back on
                    // its own top when the summed heights match.
                    for (int i = 1, n = visualAnnotations.Count; i < n; ++i)
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(visualAnnotations[i].CopyIcon.VisualRectangle);
                        newVisualRectangle.Top = newX;
                        visualAnnotations[i].CopyIcon.VisualRectangle = newVisualRectangle;
                        newX = newX + newVisualRectangle.Height + space;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart: equal gaps between at least three left-sorted, horizontally
        /// movable annotations, with the leftmost and rightmost fixed.
        /// </summary>
        internal void ClearFile()
        {
            if (this.PrepareMove())
            {
                double totalHeight = 0;
                List<AssistantToken> visualAnnotations = new List<AssistantToken>();

                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._initialVisualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0])
                    {
                        visualAnnotations.Add(annotation);
                        totalHeight = totalHeight + kvp.Value.Width;
                    }
                }

                if (visualAnnotations.Count > 2)
                {
                    visualAnnotations.Sort(new LineService.AssemblyManager());

                    AssistantToken first = visualAnnotations[0];
                    AssistantToken last = visualAnnotations[visualAnnotations.Count - 1];

                    double space = (last.CopyIcon.VisualRectangle.Left + last.CopyIcon.VisualRectangle.Width - first.CopyIcon.VisualRectangle.Left - totalHeight) / (visualAnnotations.Count - 1);
                    double newY = first.CopyIcon.VisualRectangle.Left + first.CopyIcon.VisualRectangle.Width + space;

                    for (int i = 1, n = visualAnnotations.Count; i < n; ++i)
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(visualAnnotations[i].CopyIcon.VisualRectangle);
                        newVisualRectangle.Left = newY;
                        visualAnnotations[i].CopyIcon.VisualRectangle = newVisualRectangle;
                        newY = newY + newVisualRectangle.Width + space;
                    }
                }

                this._initialVisualAnnotationsRectangles.Clear();
                this._initialVisualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Sets the width of every selected annotation allowed to resize horizontally, then
        /// discards the PrepareResizeAll snapshot.
        /// </summary>
        internal void UpdateCondition(double width)
        {
            if (this.PrepareResizeAll(true, false))
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._visualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[0])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Width = width;
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._visualAnnotationsRectangles.Clear();
                this._visualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Height counterpart for annotations allowed to resize vertically.
        /// </summary>
        internal void ToggleToolbox(double height)
        {
            if (this.PrepareResizeAll(false, true))
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._visualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;

                    if (valueList[1])
                    {
                        PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);
                        newVisualRectangle.Height = height;
                        annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                    }
                }

                this._visualAnnotationsRectangles.Clear();
                this._visualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Admits annotations that allow either axis, then changes only the sizes each one allows;
        /// an annotation allowing only width keeps its height.
        /// </summary>
        internal void ReduceOutline(double width, double height)
        {
            if (this.PrepareResizeAll(true, true))
            {
                foreach (KeyValuePair<AssistantToken, PdfVisualRectangle> kvp in this._visualAnnotationsRectangles)
                {
                    AssistantToken annotation = kvp.Key;
                    bool[] valueList = (bool[])annotation.DeleteDisk;
                    PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CopyIcon.VisualRectangle);

                    if (valueList[0])
                    {
                        newVisualRectangle.Width = width;
                    }

                    if (valueList[1])
                    {
                        newVisualRectangle.Height = height;
                    }

                    annotation.CopyIcon.VisualRectangle = newVisualRectangle;
                }

                this._visualAnnotationsRectangles.Clear();
                this._visualAnnotationsRectangles = null;
            }
        }

        /// <summary>
        /// Orders by CopyIcon.VisualRectangle.Top, ascending, with equal tops comparing as 0.
        /// IncreaseFile uses it.
        /// </summary>
        private class ServerLoader : IComparer<AssistantToken>
        {

            public ServerLoader()
            {
            }

            public int Compare(AssistantToken x, AssistantToken y)
            {
                if (x.CopyIcon.VisualRectangle.Top < y.CopyIcon.VisualRectangle.Top)
                {
                    return -1;
                }
                if (x.CopyIcon.VisualRectangle.Top > y.CopyIcon.VisualRectangle.Top)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Orders by CopyIcon.VisualRectangle.Left, ascending, with ties as 0. ClearFile uses it.
        /// </summary>
        private class AssemblyManager : IComparer<AssistantToken>
        {
            public AssemblyManager()
            {
            }

            public int Compare(AssistantToken x, AssistantToken y)
            {
                if (x.CopyIcon.VisualRectangle.Left < y.CopyIcon.VisualRectangle.Left)
                {
                    return -1;
                }
                if (x.CopyIcon.VisualRectangle.Left > y.CopyIcon.VisualRectangle.Left)
                {
                    return 1;
                }

                return 0;
            }
        }
    }
}
