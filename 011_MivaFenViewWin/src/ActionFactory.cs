/*
 * Handles mouse and keyboard input that selects, moves and resizes annotations on a PDF document
 * view, and provides commands that align, distribute and size the selected annotations. A mouse
 * press (CopyLine) hit-tests the page view and updates the selection set and the focused
 * annotation held in filterCollection. A mouse move (LoadActivity) either drags through
 * HandleMouseDrag, drives the rubber-band selection tool, or updates the cursor. A mouse release
 * (SaveForm) finishes the drag, raises the end events and records undo data. UpdateCursor sets
 * hitTest, which picks the drag operation, and the Begin* methods snapshot start rectangles and
 * per-annotation allow flags in CloneTextFile before anything changes.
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
    /// A MenuSettings tool bound to one view. The formFieldsOnly flag splits annotations into two
    /// groups, Widget annotations or all other annotations, and only one group can be picked at a
    /// time.
    /// </summary>
    internal class ActionFactory : MenuSettings
    {
        /// <summary>
        /// Created lazily from filterCollection.QuoteTextFile on the first press that hits a
        /// nextFilter part. It is reset to null on release, so each drag gets a new instance.
        /// </summary>
        RegistryTable handleTool;
        /// <summary>
        /// The current selection. Because this is a HashSet, its enumeration order is not defined,
        /// so any code that takes "the first" member gets an arbitrary one.
        /// </summary>
        HashSet<EmulatorInvoker> selectedAnnotations;
        /// <summary>
        /// Rubber-band tool. It only receives mouse events when a press lands on no annotation, and
        /// on release its rectangle is used to select annotations.
        /// </summary>
        OutlineLayout selectionTool;
        /// <summary>
        /// When true, hit tests and rectangle selection keep only Widget annotations. When false,
        /// they drop Widget annotations, so the two kinds never end up selected together.
        /// </summary>
        bool formFieldsOnly;
        /// <summary>
        /// Start rectangles captured by BeginMove, keyed by annotation. The field is non-null only
        /// while a move is in progress; it is cleared on release or at the end of each alignment
        /// command.
        /// </summary>
        Dictionary<EmulatorInvoker, PdfVisualRectangle> moveStartRectangles;
        /// <summary>
        /// Start rectangles captured by BeginResizeAll for the size commands. These commands null
        /// it again before they return.
        /// </summary>
        Dictionary<EmulatorInvoker, PdfVisualRectangle> resizeStartRectangles;
        /// <summary>
        /// The focused annotation's rectangle from the first resize step of a drag. It is needed by
        /// both the resize end event and RecordResizeUndo, and SaveForm clears it only after both
        /// have used it.
        /// </summary>
        PdfVisualRectangle resizeStartRectangle;
        /// <summary>
        /// The previous pointer position. HandleMouseDrag computes its per-step deltas from it, so
        /// it must be updated after every handled move.
        /// </summary>
        Point lastMousePosition;
        /// <summary>
        /// Set on a press that lands in a page view and cleared on every release. While set, mouse
        /// moves become drags instead of hover feedback.
        /// </summary>
        bool isMouseDown;
        /// <summary>
        /// Which part of the focused annotation is under the pointer. The body is dataPosition,
        /// handles and edges are the other values, and the checks against 0 treat 0 as "nothing
        /// hit".
        /// </summary>
        DatabaseInvoker hitTest;
        /// <summary>
        /// Size of the focused annotation, taken at each press where one exists.
        /// </summary>
        int startWidth;
        int startHeight;

        /// <summary>
        /// Starts with an empty selection, no drag snapshots and no handle tool.
        /// </summary>
        internal ActionFactory(PdfDocumentView view, bool formFieldsOnly) : base(view)
        {
            selectedAnnotations = new HashSet<EmulatorInvoker>();
            moveStartRectangles = null;
            resizeStartRectangles = null;
            resizeStartRectangle = null;
            this.formFieldsOnly = formFieldsOnly;
            // The rubber-band outline uses the same appearance as the selection rectangle of the
            // view.
            selectionTool = new OutlineLayout(view, view.AnnotationSelectionRectangleAppearance, false);
            hitTest = DatabaseInvoker.activeManager;
            handleTool = null;
        }

        /// <summary>
        /// Returns the live set, not a copy, so adding or removing through this property changes
        /// the selection directly.
        /// </summary>
        internal HashSet<EmulatorInvoker> ClearNode => selectedAnnotations;

        /// <summary>
        /// Returns true for every button except the left one, which is the only button the press
        /// handler acts on.
        /// </summary>
        internal override bool BatchBuildServer(Point point, MouseButtons button)
        {
            return button != MouseButtons.Left;
        }

        /// <summary>
        /// PageUp (Prior), PageDown (Next), End and Home are reported as handled without any
        /// action. Delete removes the selection but still returns false, and all other keys return
        /// false.
        /// </summary>
        internal override bool RebuildAction(KeyEventArgs e)
        {
            bool handled = false;
            switch (e.KeyCode)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                    handled = true;
                    break;

                case Keys.Delete:
                    DeleteSelection();
                    break;
            }
            return handled;
        }

        /// <summary>
        /// Mouse press. Only the left button counts. It resolves the page view, changes the
        /// selection according to the Ctrl key, and either starts a handle drag or starts a rubber
        /// band.
        /// </summary>
        internal override void CopyLine(PluginSerializer pageView, Point point, MouseButtons button)
        {
            if (button != MouseButtons.Left)
            {
                return;
            }
            // The selection belongs to one page view, so a press on a different page view clears
            // it unless the pointer is over a part of the focused annotation. The casts to object
            // force a reference comparison.
            if ((object)lastCancel != (object)pageView && hitTest == 0)
            {
                ClearSelection();
            }
            // A press outside every page view that still hits a part of the focused annotation is
            // routed to that annotation's ProcessForm page view.
            if (pageView == null && hitTest != 0)
            {
                pageView = filterCollection.ProcessForm;
            }
            lastCancel = pageView;
            if (pageView != null)
            {
                // Selection changes only when nothing or the body was hit. A hit on a handle or an
                // edge keeps the selection as it is, so the drag acts on it.
                if (hitTest == 0 || hitTest == DatabaseInvoker.dataPosition)
                {
                    EmulatorInvoker annotation = pageView.PrintView(point.X, point.Y);
                    if (annotation != null)
                    {
                        // Applies the formFieldsOnly filter. An annotation of the excluded kind is
                        // treated like empty space, which clears the selection and starts a rubber
                        // band.
                        if (formFieldsOnly)
                        {
                            if (annotation.BatchBuildAssistant.Annotation.Type != PdfAnnotationType.Widget)
                            {
                                annotation = null;
                            }
                        }
                        if (!formFieldsOnly)
                        {
                            if (annotation.BatchBuildAssistant.Annotation.Type == PdfAnnotationType.Widget)
                            {
                                annotation = null;
                            }
                        }
                    }
                    if (annotation != null)
                    {
                        // Ctrl toggles membership. Removing the focused annotation moves the focus
                        // to whichever member the set yields first; adding an annotation makes it
                        // the focused one.
                        if (Control.ModifierKeys.HasFlag(Keys.Control))
                        {
                            if (selectedAnnotations.Contains(annotation))
                            {
                                selectedAnnotations.Remove(annotation);
                                // Called after the removal so that SetSelectionState repaints the
                                // annotation as unselected.
                                SetSelectionState(annotation, false, false);
                                filterCollection = null;
                                // The loop breaks after one pass: it only picks one remaining
                                // member as the new focus. If the set is empty, filterCollection
                                // stays null.
                                foreach (EmulatorInvoker remaining in selectedAnnotations)
                                {
                                    filterCollection = remaining;
                                    filterCollection.ShowPage = true;
                                    filterCollection.FindPath = true;
                                    break;
                                }
                            }
                            else
                            {
                                // The old focused annotation stays selected but loses focus. It is
                                // already in the set, so SetSelectionState raises no new selection
                                // event for it.
                                if (filterCollection != null)
                                {
                                    SetSelectionState(filterCollection, true, false);
                                }
                                // SetSelectionState must run before Add: it raises SplitIcon only
                                // for annotations not yet in the set.
                                SetSelectionState(annotation, true, true);
                                selectedAnnotations.Add(annotation);
                                filterCollection = annotation;
                            }
                        }
                        else if (!selectedAnnotations.Contains(annotation))
                        {
                            ClearSelection();
                            SetSelectionState(annotation, true, true);
                            selectedAnnotations.Add(annotation);
                            filterCollection = annotation;
                        }
                        // Refreshes hitTest and the cursor from the new focus, so the following
                        // drag knows whether the body or a handle was grabbed.
                        if (filterCollection == annotation)
                        {
                            UpdateCursor(point.X, point.Y);
                        }
                    }
                    else
                    {
                        // A click on empty space drops the selection, then starts the rubber band
                        // at the press point.
                        ClearSelection();
                        selectionTool.CopyLine(lastCancel, point, button);
                    }
                }
                // A nextFilter hit is forwarded to the handle tool, which is created from the
                // focused annotation only once per drag.
                if (hitTest == DatabaseInvoker.nextFilter)
                {
                    if (handleTool == null)
                    {
                        handleTool = filterCollection.QuoteTextFile(point);
                    }
                    handleTool.CopyLine(lastCancel, point, button);
                }
                // Set only when a page view was resolved. A press outside all pages therefore
                // starts no drag.
                isMouseDown = true;
            }
            if (filterCollection != null)
            {
                startWidth = filterCollection.PrintImage;
                startHeight = filterCollection.JoinTeltanex;
            }
            // The base point for the first drag delta.
            lastMousePosition = point;
        }

        /// <summary>
        /// Mouse move. While the button is down, it drags the selection or extends the rubber band.
        /// Otherwise it gives hover feedback through the cursor and hitTest.
        /// </summary>
        internal override void LoadActivity(PluginSerializer pageView, Point point, MouseButtons button)
        {
            if (isMouseDown)
            {
                if (lastCancel != null)
                {
                    // Repeated events at the same point are ignored, so lastMousePosition and the
                    // drag state only change on real motion.
                    if (lastMousePosition.Equals(point))
                    {
                        return;
                    }
                    if (selectedAnnotations.Count > 0)
                    {
                        // A non-empty selection means a drag of the selection; otherwise the press
                        // started a rubber band.
                        HandleMouseDrag(point, false);
                    }
                    else
                    {
                        selectionTool.LoadActivity(lastCancel, point, button);
                    }
                    lastMousePosition = point;
                    return;
                }
            }
            // Hover: only selected annotations react.
            EmulatorInvoker annotation = FindSelectedAnnotationAt(point.X, point.Y);
            if (annotation != null)
            {
                // Hovering a selected annotation that is not focused shows the move cursor and
                // sets hitTest to dataPosition, so the next press drags the whole group.
                if (annotation != filterCollection)
                {
                    captionID.Cursor = Cursors.SizeAll;
                    hitTest = DatabaseInvoker.dataPosition;
                    return;
                }
                UpdateCursor(point.X, point.Y);
                return;
            }
            // UpdateCursor returns false when there is no focus or nothing is hit; only then is
            // the default cursor restored.
            if (!UpdateCursor(point.X, point.Y))
            {
                captionID.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Mouse release. It finishes a selection drag (end events and undo) or a rubber band
        /// (rectangle selection), then ends the press.
        /// </summary>
        internal override void SaveForm(PluginSerializer pageView, Point point, MouseButtons button)
        {
            if (isMouseDown && lastCancel != null)
            {
                if (selectedAnnotations.Count > 0)
                {
                    // finished=true makes the move and resize paths run even with a zero delta.
                    // They then write the undo record while the start snapshots still exist.
                    HandleMouseDrag(point, true);
                    // After any drag other than a body move, FormatPlugin is called on the focused
                    // annotation for each index from 0 up to ChangeDeployment minus one.
                    if (hitTest != DatabaseInvoker.dataPosition && hitTest != 0)
                    {
                        int index = 0;
                        while (index < filterCollection.ChangeDeployment)
                        {
                            filterCollection.FormatPlugin(index);
                            index++;
                        }
                    }
                    // Raises one move-end event per moved annotation. Each event pairs the start
                    // rectangle from the snapshot with the current rectangle, and the annotation's
                    // allow flags are then dropped.
                    if (moveStartRectangles != null)
                    {
                        foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                        {
                            PdfPage page = lastCancel.DisableDevice.Page;
                            // Every event gets the same pointer point, converted first into page
                            // visual coordinates and then into standard page coordinates.
                            PdfPoint visualPoint = lastCancel.JoinPage(lastMousePosition.X, lastMousePosition.Y);
                            PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
                            PdfVisualAnnotationMoveEventArgs moveArgs = new PdfVisualAnnotationMoveEventArgs(entry.Key.BatchBuildAssistant, lastMousePosition, visualPoint, standardPoint, entry.Value, entry.Key.BatchBuildAssistant.Annotation.VisualRectangle);
                            captionID.RemoveOutline(moveArgs);
                            entry.Key.CloneTextFile = null;
                        }
                        moveStartRectangles.Clear();
                        moveStartRectangles = null;
                    }
                    // The resize end event compares the snapshot with the final rectangle. The
                    // snapshot is cleared afterwards, so the next drag captures a new one.
                    if ((object)resizeStartRectangle != null)
                    {
                        PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(filterCollection.BatchBuildAssistant, resizeStartRectangle, filterCollection.BatchBuildAssistant.Annotation.VisualRectangle);
                        captionID.LoadActivator(resizeArgs);
                        resizeStartRectangle = null;
                    }
                }
                else
                {
                    selectionTool.SaveForm(lastCancel, point, button);
                    // The rubber band's final rectangle becomes the area for rectangle selection.
                    Rectangle selectionRectangle = selectionTool.DetachMemory();
                    SelectAnnotationsInRectangle(selectionRectangle);
                }
                handleTool = null;
            }
            // Cleared on every release, including releases outside any page view, so a later move
            // is never treated as a drag.
            isMouseDown = false;
        }

        /// <summary>
        /// Draws nothing; all repainting in this tool goes through the off-screen bitmaps of the
        /// helper methods.
        /// </summary>
        internal override void ToggleStub(System.Drawing.Graphics graphics)
        {
        }

        /// <summary>
        /// Sends one drag step to the operation chosen by hitTest. Example: a move from (100,50) to
        /// (104,47) gives dx=4, dy=-3. The managerToken and currentLock cases pass only one
        /// component to the top-left resize, so only the left or top edge moves. The parentVersion
        /// and filterHandle cases do the same for the right and bottom edges. nextFilter receives
        /// the absolute point instead of the deltas.
        /// </summary>
        void HandleMouseDrag(Point point, bool finished)
        {
            int dx = point.X - lastMousePosition.X;
            int dy = point.Y - lastMousePosition.Y;
            // A zero step is dropped during the drag but still passed on when finished, so the
            // final step can write undo data.
            if (dx == 0 && dy == 0)
            {
                if (!finished)
                {
                    return;
                }
            }
            switch (hitTest)
            {
                case DatabaseInvoker.dataPosition:
                    MoveSelection(dx, dy, finished);
                    break;

                case DatabaseInvoker.nextFilter:
                    DragHandle(point.X, point.Y, finished);
                    break;

                case DatabaseInvoker.managerToken:
                    ResizeTopLeft(dx, 0, finished);
                    break;

                case DatabaseInvoker.dataSet:
                    ResizeTopLeft(dx, dy, finished);
                    break;

                case DatabaseInvoker.currentLock:
                    ResizeTopLeft(0, dy, finished);
                    break;

                case DatabaseInvoker.previousCaption:
                    ResizeTopRight(dx, dy, finished);
                    break;

                case DatabaseInvoker.parentVersion:
                    ResizeBottomRight(dx, 0, finished);
                    break;

                case DatabaseInvoker.childManager:
                    ResizeBottomRight(dx, dy, finished);
                    break;

                case DatabaseInvoker.filterHandle:
                    ResizeBottomRight(0, dy, finished);
                    break;

                case DatabaseInvoker.optionsLength:
                    ResizeBottomLeft(dx, dy, finished);
                    break;
            }
        }

        /// <summary>
        /// Unselects every annotation, raises ConnectOutline for each one, repaints their union
        /// area, and then empties the set and the focus.
        /// </summary>
        void ClearSelection()
        {
            if (selectedAnnotations.Count > 0)
            {
                foreach (EmulatorInvoker annotation in selectedAnnotations)
                {
                    // Flags are reset before the repaint, so the render below shows the
                    // annotations without selection marks.
                    annotation.ShowPage = false;
                    annotation.FindPath = false;
                    captionID.ConnectOutline(annotation.BatchBuildAssistant);
                }
                Rectangle bounds = lastCancel.PublishCondition(selectedAnnotations);
                // The repaint margin is 12 pixels plus the selection outline width, truncated. For
                // example, an outline of 2.5 gives (int)14.5 = 14.
                int margin = 12;
                if (captionID.AnnotationSelectionRectangleAppearance.Outline != null)
                {
                    margin = (int)(captionID.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
                }
                // The bitmap covers the union bounds plus the margin on each side. The translation
                // maps view coordinates into the bitmap, DisableEmulator renders that area, and
                // one DrawImageUnscaled copies it back to the same place on the control.
                using (Bitmap bitmap = new Bitmap(bounds.Width + 2 * margin, bounds.Height + 2 * margin, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    // PublishCondition gives bounds relative to the page view; adding its
                    // ToggleStub and CheckPage gives the control position used for drawing.
                    int left = lastCancel.ToggleStub + bounds.Left;
                    int top = lastCancel.CheckPage + bounds.Top;
                    using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        bitmapGraphics.TranslateTransform(-left + margin, -top + margin);
                        captionID.DisableEmulator(bitmapGraphics, new Rectangle(left - margin, top - margin, bounds.Width + 2 * margin, bounds.Height + 2 * margin), false, null);
                    }
                    using (System.Drawing.Graphics screenGraphics = captionID.CreateGraphics())
                    {
                        screenGraphics.DrawImageUnscaled(bitmap, left - margin, top - margin);
                    }
                }
                selectedAnnotations.Clear();
                filterCollection.FindPath = false;
                filterCollection = null;
            }
        }

        /// <summary>
        /// Sets the selected and focused flags on one annotation and repaints only its area.
        /// SplitIcon is raised only for annotations not yet in the set, so callers add to the set
        /// afterwards.
        /// </summary>
        void SetSelectionState(EmulatorInvoker annotation, bool selected, bool focused)
        {
            if (selected)
            {
                if (!selectedAnnotations.Contains(annotation))
                {
                    captionID.SplitIcon(annotation.BatchBuildAssistant);
                }
            }
            else
            {
                // Deselection raises ConnectOutline on every call, with no membership check.
                captionID.ConnectOutline(annotation.BatchBuildAssistant);
            }
            annotation.ShowPage = selected;
            annotation.FindPath = focused;
            int margin = 12;
            if (captionID.AnnotationSelectionRectangleAppearance.Outline != null)
            {
                margin = (int)(captionID.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
            }
            // The bitmap is the annotation's PrintImage by JoinTeltanex plus the margin on each
            // side. Its control position is the page view offset plus the annotation offset.
            using (Bitmap bitmap = new Bitmap(annotation.PrintImage + 2 * margin, annotation.JoinTeltanex + 2 * margin, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                int left = annotation.ProcessForm.ToggleStub + annotation.ToggleStub;
                int top = annotation.ProcessForm.CheckPage + annotation.CheckPage;
                using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    bitmapGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    bitmapGraphics.TranslateTransform(-left + margin, -top + margin);
                    captionID.DisableEmulator(bitmapGraphics, new Rectangle(left - margin, top - margin, annotation.PrintImage + 2 * margin, annotation.JoinTeltanex + 2 * margin), false, null);
                }
                using (System.Drawing.Graphics screenGraphics = captionID.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(bitmap, left - margin, top - margin);
                }
            }
        }

        /// <summary>
        /// Selects the annotations returned by AddDisk for the rubber-band rectangle, after the
        /// formFieldsOnly filter. The first one kept becomes focused.
        /// </summary>
        void SelectAnnotationsInRectangle(Rectangle selectionRectangle)
        {
            List<EmulatorInvoker> annotations = lastCancel.AddDisk(selectionRectangle);
            // The loop walks backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int index = annotations.Count - 1; index >= 0; index--)
            {
                if (formFieldsOnly)
                {
                    if (annotations[index].BatchBuildAssistant.Annotation.Type != PdfAnnotationType.Widget)
                    {
                        annotations.RemoveAt(index);
                        continue;
                    }
                }
                if (!formFieldsOnly)
                {
                    if (annotations[index].BatchBuildAssistant.Annotation.Type == PdfAnnotationType.Widget)
                    {
                        annotations.RemoveAt(index);
                    }
                }
            }
            if (annotations.Count > 0)
            {
                // The focus goes to the first remaining entry in AddDisk's order. Every kept entry
                // is marked, added to the set and announced through SplitIcon.
                filterCollection = annotations[0];
                annotations[0].FindPath = true;
                for (int index = 0; index < annotations.Count; index++)
                {
                    annotations[index].ShowPage = true;
                    selectedAnnotations.Add(annotations[index]);
                    captionID.SplitIcon(annotations[index].BatchBuildAssistant);
                }
                // The repaint covers only the newly selected annotations. An empty result changes
                // nothing and repaints nothing.
                Rectangle bounds = lastCancel.PublishCondition(annotations);
                int margin = 12;
                if (captionID.AnnotationSelectionRectangleAppearance.Outline != null)
                {
                    margin = (int)(captionID.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
                }
                using (Bitmap bitmap = new Bitmap(bounds.Width + 2 * margin, bounds.Height + 2 * margin, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    int left = lastCancel.ToggleStub + bounds.Left;
                    int top = lastCancel.CheckPage + bounds.Top;
                    using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        bitmapGraphics.TranslateTransform(-left + margin, -top + margin);
                        captionID.DisableEmulator(bitmapGraphics, new Rectangle(left - margin, top - margin, bounds.Width + 2 * margin, bounds.Height + 2 * margin), false, null);
                    }
                    using (System.Drawing.Graphics screenGraphics = captionID.CreateGraphics())
                    {
                        screenGraphics.DrawImageUnscaled(bitmap, left - margin, top - margin);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first selected annotation whose ExitProject accepts the point, in set order,
        /// or null. When selected annotations overlap, the choice between them is not defined.
        /// </summary>
        EmulatorInvoker FindSelectedAnnotationAt(int x, int y)
        {
            foreach (EmulatorInvoker annotation in selectedAnnotations)
            {
                if (annotation.ExitProject(x, y))
                {
                    return annotation;
                }
            }
            return null;
        }

        /// <summary>
        /// Recomputes hitTest from the focused annotation at a point and sets the matching cursor.
        /// It returns whether anything was hit.
        /// </summary>
        bool UpdateCursor(int x, int y)
        {
            if (filterCollection == null)
            {
                return false;
            }
            DatabaseInvoker result = DatabaseInvoker.activeManager;
            // A body hit gives dataPosition.
            if (filterCollection.ExitProject(x, y))
            {
                result = DatabaseInvoker.dataPosition;
            }
            // Handles count only on the focused annotation. A handle hit overrides the body hit,
            // so a handle inside the body wins.
            if (filterCollection.FindPath)
            {
                DatabaseInvoker handle = filterCollection.OrderActivator(x, y, new Rectangle(filterCollection.AddCommand, filterCollection.DisposeToolbox, filterCollection.PrintImage, filterCollection.JoinTeltanex));
                if (handle != 0)
                {
                    result = handle;
                }
            }
            // hitTest is stored even when nothing was hit, so a press after hovering over empty
            // space does not reuse an old part.
            hitTest = result;
            switch (result)
            {
                case DatabaseInvoker.dataPosition:
                    captionID.Cursor = Cursors.SizeAll;
                    break;

                case DatabaseInvoker.nextFilter:
                    captionID.Cursor = Cursors.Arrow;
                    break;

                case DatabaseInvoker.currentLock:
                case DatabaseInvoker.filterHandle:
                    // Top and bottom edges get the vertical cursor, left and right edges the
                    // horizontal one, and the corners the matching diagonal. nextFilter shows the
                    // plain arrow.
                    captionID.Cursor = Cursors.SizeNS;
                    break;

                case DatabaseInvoker.managerToken:
                case DatabaseInvoker.parentVersion:
                    captionID.Cursor = Cursors.SizeWE;
                    break;

                case DatabaseInvoker.dataSet:
                case DatabaseInvoker.childManager:
                    captionID.Cursor = Cursors.SizeNWSE;
                    break;

                case DatabaseInvoker.previousCaption:
                case DatabaseInvoker.optionsLength:
                    captionID.Cursor = Cursors.SizeNESW;
                    break;
            }
            // True for any part other than 0.
            return result != 0;
        }

        /// <summary>
        /// On the first call of a move, asks through SaveToolbox whether each selected annotation
        /// may move, and stores [horizontal, vertical] in CloneTextFile. Annotations that may move
        /// on at least one axis, with their start rectangles, go into moveStartRectangles. Later
        /// calls reuse the snapshot. Returns whether any annotation can move.
        /// </summary>
        bool BeginMove()
        {
            if (moveStartRectangles == null)
            {
                moveStartRectangles = new Dictionary<EmulatorInvoker, PdfVisualRectangle>();
                foreach (EmulatorInvoker annotation in selectedAnnotations)
                {
                    PdfPage page = lastCancel.DisableDevice.Page;
                    PdfPoint visualPoint = lastCancel.JoinPage(lastMousePosition.X, lastMousePosition.Y);
                    PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
                    // The start and current rectangles passed are the same value, because nothing
                    // has moved yet when the event is raised.
                    PdfVisualAnnotationMoveEventArgs moveArgs = new PdfVisualAnnotationMoveEventArgs(annotation.BatchBuildAssistant, lastMousePosition, visualPoint, standardPoint, annotation.BatchBuildAssistant.Annotation.VisualRectangle, annotation.BatchBuildAssistant.Annotation.VisualRectangle);
                    captionID.SaveToolbox(moveArgs);
                    if (moveArgs.AllowHorizontalMove || moveArgs.AllowVerticalMove)
                    {
                        annotation.CloneTextFile = new bool[] { moveArgs.AllowHorizontalMove, moveArgs.AllowVerticalMove };
                        moveStartRectangles.Add(annotation, annotation.BatchBuildAssistant.Annotation.VisualRectangle);
                    }
                }
            }
            return moveStartRectangles.Count != 0;
        }

        /// <summary>
        /// Captures the focused annotation's start rectangle and asks DetachMemory for resize
        /// permission, storing [horizontal, vertical] in CloneTextFile. Only the first call of a
        /// drag can return false; later calls return true, and the stored flags then decide which
        /// edges may change.
        /// </summary>
        bool BeginResize()
        {
            bool allowed = true;
            if ((object)resizeStartRectangle == null)
            {
                resizeStartRectangle = filterCollection.BatchBuildAssistant.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(filterCollection.BatchBuildAssistant, resizeStartRectangle, resizeStartRectangle);
                captionID.DetachMemory(resizeArgs);
                filterCollection.CloneTextFile = new bool[] { resizeArgs.AllowHorizontalResize, resizeArgs.AllowVerticalResize };
                allowed = resizeArgs.AllowHorizontalResize || resizeArgs.AllowVerticalResize;
            }
            return allowed;
        }

        /// <summary>
        /// Snapshot for the size commands. An annotation is kept if at least one of the requested
        /// directions is allowed for it. Example: with horizontal=true and vertical=false, an
        /// annotation that allows only vertical resizing is skipped.
        /// </summary>
        bool BeginResizeAll(bool horizontal, bool vertical)
        {
            if (resizeStartRectangles == null)
            {
                resizeStartRectangles = new Dictionary<EmulatorInvoker, PdfVisualRectangle>();
                foreach (EmulatorInvoker annotation in selectedAnnotations)
                {
                    PdfVisualRectangle startRectangle = annotation.BatchBuildAssistant.VisualRectangle;
                    PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(annotation.BatchBuildAssistant, startRectangle, startRectangle);
                    captionID.DetachMemory(resizeArgs);
                    if (!(horizontal && resizeArgs.AllowHorizontalResize) && !(vertical && resizeArgs.AllowVerticalResize))
                    {
                        continue;
                    }
                    annotation.CloneTextFile = new bool[] { resizeArgs.AllowHorizontalResize, resizeArgs.AllowVerticalResize };
                    resizeStartRectangles.Add(annotation, annotation.BatchBuildAssistant.Annotation.VisualRectangle);
                }
            }
            return resizeStartRectangles.Count != 0;
        }

        /// <summary>
        /// Adds delta. When the view restricts annotations to the visible page area, the result
        /// cannot go left of the page view's ToggleStub. Example: ToggleStub 40, value 45, delta
        /// -10 gives 35, which is raised to 40.
        /// </summary>
        int ClampLeft(int value, int delta)
        {
            value += delta;
            if (captionID.RestrictAnnotationsToVisiblePageArea)
            {
                if (value < lastCancel.ToggleStub)
                {
                    value = lastCancel.ToggleStub;
                }
            }
            return value;
        }

        /// <summary>
        /// Upper bound for right edges: ToggleStub plus PrintImage of the page view, applied only
        /// when the restriction is on.
        /// </summary>
        int ClampRight(int value, int delta)
        {
            value += delta;
            if (captionID.RestrictAnnotationsToVisiblePageArea)
            {
                if (value > lastCancel.ToggleStub + lastCancel.PrintImage)
                {
                    value = lastCancel.ToggleStub + lastCancel.PrintImage;
                }
            }
            return value;
        }

        /// <summary>
        /// Lower bound for top edges: the page view's CheckPage.
        /// </summary>
        int ClampTop(int value, int delta)
        {
            value += delta;
            if (captionID.RestrictAnnotationsToVisiblePageArea)
            {
                if (value < lastCancel.CheckPage)
                {
                    value = lastCancel.CheckPage;
                }
            }
            return value;
        }

        /// <summary>
        /// Upper bound for bottom edges: CheckPage plus JoinTeltanex of the page view.
        /// </summary>
        int ClampBottom(int value, int delta)
        {
            value += delta;
            if (captionID.RestrictAnnotationsToVisiblePageArea)
            {
                if (value > lastCancel.CheckPage + lastCancel.JoinTeltanex)
                {
                    value = lastCancel.CheckPage + lastCancel.JoinTeltanex;
                }
            }
            return value;
        }

        /// <summary>
        /// Moves all movable annotations by the same clamped offset. Only the leading edge of their
        /// union bounds is clamped, so the group stops together at the page border and keeps its
        /// layout. Example: union left 45, page left 40, dx=-10 gives left 40, so every annotation
        /// moves by -5.
        /// </summary>
        void MoveSelection(int dx, int dy, bool finished)
        {
            // BeginMove runs only during the drag. On the finishing call, a missing snapshot means
            // nothing moved, so no events and no undo record are produced.
            if (!finished)
            {
                if (!BeginMove())
                {
                    return;
                }
            }
            if (moveStartRectangles != null)
            {
                Rectangle bounds = lastCancel.PublishCondition(moveStartRectangles.Keys);
                int oldLeft = bounds.Left;
                int oldTop = bounds.Top;
                int left = lastCancel.ToggleStub + bounds.Left;
                int top = lastCancel.CheckPage + bounds.Top;
                int right = left + bounds.Width;
                int bottom = top + bounds.Height;
                // Opposite signs cannot both apply, so for each axis at most one edge moves. The
                // other edge keeps its old value, which makes left..right and top..bottom cover
                // both the old and the new position for the repaint.
                if (dx < 0)
                {
                    left = ClampLeft(left, dx);
                    bounds.X = left - lastCancel.ToggleStub;
                }
                if (dx > 0)
                {
                    right = ClampRight(right, dx);
                    bounds.X = right - bounds.Width - lastCancel.ToggleStub;
                }
                if (dy < 0)
                {
                    top = ClampTop(top, dy);
                    bounds.Y = top - lastCancel.CheckPage;
                }
                if (dy > 0)
                {
                    bottom = ClampBottom(bottom, dy);
                    bounds.Y = bottom - bounds.Height - lastCancel.CheckPage;
                }
                // If the clamp cancelled the whole step, the annotations are left untouched, but
                // the area is still repainted.
                if (oldLeft != bounds.Left || oldTop != bounds.Top)
                {
                    foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                    {
                        EmulatorInvoker annotation = entry.Key;
                        bool[] allowed = (bool[])annotation.CloneTextFile;
                        // Each annotation moves only on the axes its stored flags allow, so one
                        // group step can move members by different amounts.
                        if (allowed[0])
                        {
                            annotation.ToggleStub += bounds.Left - oldLeft;
                        }
                        if (allowed[1])
                        {
                            annotation.CheckPage += bounds.Top - oldTop;
                        }
                        PdfVisualRectangle oldRectangle = entry.Key.BatchBuildAssistant.Annotation.VisualRectangle;
                        // The new layout box is converted to a page visual rectangle, and then to
                        // standard coordinates stored directly as the Rect entry in LLX, LLY, URX,
                        // URY order. ListReference is told both the old and the new rectangle.
                        PdfVisualRectangle newRectangle = lastCancel.AllocateVector(new Rectangle(annotation.AddCommand, annotation.DisposeToolbox, annotation.PrintImage, annotation.JoinTeltanex));
                        PdfStandardRectangle standardRectangle = entry.Key.BatchBuildAssistant.Annotation.Page.ConvertVisualRectangleToStandardRectangle(newRectangle);
                        entry.Key.BatchBuildAssistant.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY });
                        entry.Key.BatchBuildAssistant.ListReference(oldRectangle, newRectangle);
                    }
                }
                RedrawArea(left, top, right, bottom, false);
                if (finished)
                {
                    // The undo record stores each annotation's index in the page's
                    // VisualAnnotations list, its start rectangle, and the page index in the
                    // document.
                    Dictionary<PdfVisualAnnotation, int> indexes = new Dictionary<PdfVisualAnnotation, int>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> rectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                    foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                    {
                        int index = lastCancel.DisableDevice.VisualAnnotations.IndexOf(entry.Key.BatchBuildAssistant);
                        indexes.Add(entry.Key.BatchBuildAssistant, index);
                        rectangles.Add(entry.Key.BatchBuildAssistant, entry.Value);
                    }
                    OutlineOptions undoRecord = new OutlineOptions(IconStream.previousCaption, indexes, lastCancel.DisableDevice, lastCancel.DisableDevice.BuildPage.Pages.IndexOf(lastCancel.DisableDevice));
                    undoRecord.SplitContext = rectangles;
                    captionID.Document.ListReference(undoRecord, captionID);
                }
            }
        }

        /// <summary>
        /// Drags a handle through the handle tool. BeginResize runs first, so the start rectangle
        /// exists for the undo record written on the finishing call.
        /// </summary>
        void DragHandle(int x, int y, bool finished)
        {
            if (!BeginResize())
            {
                return;
            }
            handleTool.LoadActivity(lastCancel, new Point(x, y), MouseButtons.Left);
            if (finished)
            {
                handleTool.SaveForm(lastCancel, new Point(x, y), MouseButtons.Left);
                RecordResizeUndo();
            }
        }

        /// <summary>
        /// Moves the left and/or top edge of the focused annotation. Each edge changes only if its
        /// permission flag is set, is clamped to the page view, and cannot pass the opposite edge.
        /// Example: left 100, right 150, dx=70 gives 170, which is capped to 150, so the width
        /// becomes 0.
        /// </summary>
        void ResizeTopLeft(int dx, int dy, bool finished)
        {
            if (!BeginResize())
            {
                return;
            }
            // sameDirection=true: for this corner, growing and shrinking both move x and y with
            // the same sign.
            KeepAspectRatio(ref dx, ref dy, true);
            int left = lastCancel.ToggleStub + filterCollection.ToggleStub;
            int top = lastCancel.CheckPage + filterCollection.CheckPage;
            int right = left + filterCollection.PrintImage;
            int bottom = top + filterCollection.JoinTeltanex;
            int oldLeft = left;
            int oldTop = top;
            bool[] allowed = (bool[])filterCollection.CloneTextFile;
            if (allowed[0])
            {
                left = ClampLeft(left, dx);
                if (left > right)
                {
                    left = right;
                }
            }
            if (allowed[1])
            {
                top = ClampTop(top, dy);
                if (top > bottom)
                {
                    top = bottom;
                }
            }
            if (left != oldLeft || top != oldTop)
            {
                // ApplyBounds runs before the repaint, so the render shows the new box. The
                // repaint area starts at the smaller of the old and new left and top, to cover the
                // area that was uncovered.
                ApplyBounds(filterCollection, left, top, right, bottom);
                filterCollection.ShowWindow(false);
                RedrawArea(left > oldLeft ? oldLeft : left, top > oldTop ? oldTop : top, right, bottom, true);
            }
            if (finished)
            {
                RecordResizeUndo();
            }
        }

        /// <summary>
        /// Moves the right and/or top edge. Growing this corner means x increases while y
        /// decreases, so KeepAspectRatio is called with sameDirection=false.
        /// </summary>
        void ResizeTopRight(int dx, int dy, bool finished)
        {
            if (!BeginResize())
            {
                return;
            }
            KeepAspectRatio(ref dx, ref dy, false);
            int left = lastCancel.ToggleStub + filterCollection.ToggleStub;
            int top = lastCancel.CheckPage + filterCollection.CheckPage;
            int right = left + filterCollection.PrintImage;
            int bottom = top + filterCollection.JoinTeltanex;
            int oldRight = right;
            int oldTop = top;
            bool[] allowed = (bool[])filterCollection.CloneTextFile;
            if (allowed[0])
            {
                right = ClampRight(right, dx);
                if (right < left)
                {
                    right = left;
                }
            }
            if (allowed[1])
            {
                top = ClampTop(top, dy);
                if (top > bottom)
                {
                    top = bottom;
                }
            }
            if (right != oldRight || top != oldTop)
            {
                ApplyBounds(filterCollection, left, top, right, bottom);
                filterCollection.ShowWindow(false);
                // The repaint spans the smaller top and the larger right of the old and new
                // values.
                RedrawArea(left, top > oldTop ? oldTop : top, right < oldRight ? oldRight : right, bottom, true);
            }
            if (finished)
            {
                RecordResizeUndo();
            }
        }

        /// <summary>
        /// Moves the right and/or bottom edge. Neither edge can pass the left or top edge, which
        /// stay fixed.
        /// </summary>
        void ResizeBottomRight(int dx, int dy, bool finished)
        {
            if (!BeginResize())
            {
                return;
            }
            KeepAspectRatio(ref dx, ref dy, true);
            int left = lastCancel.ToggleStub + filterCollection.ToggleStub;
            int top = lastCancel.CheckPage + filterCollection.CheckPage;
            int right = left + filterCollection.PrintImage;
            int bottom = top + filterCollection.JoinTeltanex;
            int oldRight = right;
            int oldBottom = bottom;
            bool[] allowed = (bool[])filterCollection.CloneTextFile;
            if (allowed[0])
            {
                right = ClampRight(right, dx);
                if (right < left)
                {
                    right = left;
                }
            }
            if (allowed[1])
            {
                bottom = ClampBottom(bottom, dy);
                if (bottom < top)
                {
                    bottom = top;
                }
            }
            if (right != oldRight || bottom != oldBottom)
            {
                ApplyBounds(filterCollection, left, top, right, bottom);
                filterCollection.ShowWindow(false);
                RedrawArea(left, top, right < oldRight ? oldRight : right, bottom < oldBottom ? oldBottom : bottom, true);
            }
            if (finished)
            {
                RecordResizeUndo();
            }
        }

        /// <summary>
        /// Moves the left and/or bottom edge. Like the top-right corner, its growing direction has
        /// opposite signs, so aspect matching uses sameDirection=false.
        /// </summary>
        void ResizeBottomLeft(int dx, int dy, bool finished)
        {
            if (!BeginResize())
            {
                return;
            }
            KeepAspectRatio(ref dx, ref dy, false);
            int left = lastCancel.ToggleStub + filterCollection.ToggleStub;
            int top = lastCancel.CheckPage + filterCollection.CheckPage;
            int right = left + filterCollection.PrintImage;
            int bottom = top + filterCollection.JoinTeltanex;
            int oldLeft = left;
            int oldBottom = bottom;
            bool[] allowed = (bool[])filterCollection.CloneTextFile;
            if (allowed[0])
            {
                left = ClampLeft(left, dx);
                if (left > right)
                {
                    left = right;
                }
            }
            if (allowed[1])
            {
                bottom = ClampBottom(bottom, dy);
                if (bottom < top)
                {
                    bottom = top;
                }
            }
            if (left != oldLeft || bottom != oldBottom)
            {
                ApplyBounds(filterCollection, left, top, right, bottom);
                filterCollection.ShowWindow(false);
                RedrawArea(left > oldLeft ? oldLeft : left, top, right, bottom < oldBottom ? oldBottom : bottom, true);
            }
            if (finished)
            {
                RecordResizeUndo();
            }
        }

        /// <summary>
        /// When the annotation's ListCondition is set, the larger step component decides the other
        /// one, using GenerateSolution as the x-to-y ratio and rounding to the nearest pixel.
        /// Example: ratio 2, dx=10, dy=3 with matching signs gives absY=(int)(10/2+0.5)=5, so dx=10
        /// and dy=5.
        /// </summary>
        void KeepAspectRatio(ref int dx, ref int dy, bool sameDirection)
        {
            if (filterCollection.BatchBuildAssistant.ListCondition)
            {
                double ratio = filterCollection.GenerateSolution;
                int signX = Math.Sign(dx);
                int signY = Math.Sign(dy);
                int absX = Math.Abs(dx);
                int absY = Math.Abs(dy);
                // Both deltas start at zero, so a step along only one axis, or one whose signs do
                // not match the corner's direction, resizes nothing while the ratio is locked.
                dx = dy = 0;
                bool directionMatches = sameDirection ? signX == signY : signX != signY;
                if (absX != 0 && absY != 0 && directionMatches)
                {
                    if (absX > absY)
                    {
                        absY = (int)(absX / ratio + 0.5);
                    }
                    else
                    {
                        absX = (int)(absY * ratio + 0.5);
                    }
                    dx = signX * absX;
                    dy = signY * absY;
                }
            }
        }

        /// <summary>
        /// Writes new control-space edges to an annotation. Edges that did not change keep the
        /// exact values of the current visual rectangle instead of values converted back from whole
        /// pixels, so rounding does not move them.
        /// </summary>
        void ApplyBounds(EmulatorInvoker annotation, int left, int top, int right, int bottom)
        {
            PdfPoint topLeft = lastCancel.JoinPage(left, top);
            PdfPoint bottomRight = lastCancel.JoinPage(right, bottom);
            PdfVisualRectangle current = filterCollection.BatchBuildAssistant.Annotation.VisualRectangle;
            // These checks compare against the layout fields before they are overwritten below, so
            // they must stay in this order.
            if (annotation.ToggleStub == left - lastCancel.ToggleStub)
            {
                topLeft.X = current.Left;
            }
            if (annotation.CheckPage == top - lastCancel.CheckPage)
            {
                topLeft.Y = current.Top;
            }
            if (annotation.PrintImage == right - left)
            {
                // For an unchanged width, the right side is derived from the possibly updated left
                // side plus the current width, which keeps the width exact.
                bottomRight.X = topLeft.X + current.Width;
            }
            if (annotation.JoinTeltanex == bottom - top)
            {
                bottomRight.Y = topLeft.Y + current.Height;
            }
            annotation.BatchBuildAssistant.RegisterLine = true;
            annotation.ToggleStub = left - lastCancel.ToggleStub;
            annotation.CheckPage = top - lastCancel.CheckPage;
            annotation.PrintImage = right - left;
            annotation.JoinTeltanex = bottom - top;
            PdfVisualRectangle rectangle = new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            // Only an annotation with a standard appearance and ResolveToolbox set gets its
            // VisualRectangle property assigned. All others get the Rect entry written directly in
            // standard coordinates.
            if (annotation.BatchBuildAssistant.Annotation.HasStandardAppearance)
            {
                if (annotation.BatchBuildAssistant.ResolveToolbox)
                {
                    annotation.BatchBuildAssistant.Annotation.VisualRectangle = rectangle;
                    return;
                }
            }
            PdfStandardRectangle standardRectangle = annotation.BatchBuildAssistant.Annotation.Page.ConvertVisualRectangleToStandardRectangle(rectangle);
            annotation.BatchBuildAssistant.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY });
        }

        /// <summary>
        /// Records the resize undo entry for the focused annotation, with its index in the page
        /// view's DisconnectContext list and resizeStartRectangle. It must run before SaveForm
        /// clears that rectangle.
        /// </summary>
        void RecordResizeUndo()
        {
            Dictionary<PdfVisualAnnotation, int> indexes = new Dictionary<PdfVisualAnnotation, int> { { filterCollection.BatchBuildAssistant, lastCancel.DisconnectContext.IndexOf(filterCollection) } };
            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> rectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle> { { filterCollection.BatchBuildAssistant, resizeStartRectangle } };
            OutlineOptions undoRecord = new OutlineOptions(IconStream.optionsLength, indexes, lastCancel.DisableDevice, lastCancel.DisableDevice.BuildPage.Pages.IndexOf(lastCancel.DisableDevice));
            undoRecord.SplitContext = rectangles;
            captionID.Document.ListReference(undoRecord, captionID);
        }

        /// <summary>
        /// Repaints a control-space rectangle plus the selection margin through an anti-aliased
        /// off-screen bitmap. The resizing flag and the focused annotation are passed on to
        /// DisableEmulator.
        /// </summary>
        void RedrawArea(int left, int top, int right, int bottom, bool resizing)
        {
            int margin = 12;
            if (captionID.AnnotationSelectionRectangleAppearance.Outline != null)
            {
                margin = (int)(captionID.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
            }
            // right must not be less than left and bottom not less than top, or the bitmap size
            // would be negative. The callers meet this by taking the minimum and maximum of the
            // old and new edges.
            using (Bitmap bitmap = new Bitmap(right - left + 2 * margin, bottom - top + 2 * margin, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    bitmapGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    bitmapGraphics.TranslateTransform(-left + margin, -top + margin);
                    captionID.DisableEmulator(bitmapGraphics, new Rectangle(left - margin, top - margin, right - left + 2 * margin, bottom - top + 2 * margin), resizing, filterCollection);
                }
                using (System.Drawing.Graphics screenGraphics = captionID.CreateGraphics())
                {
                    screenGraphics.DrawImageUnscaled(bitmap, left - margin, top - margin);
                }
            }
        }

        /// <summary>
        /// Passes each selected annotation to SelectBitmap. The loop runs over a copy of the set,
        /// so the set can change during these calls without breaking the enumeration.
        /// </summary>
        void DeleteSelection()
        {
            EmulatorInvoker[] annotations = new EmulatorInvoker[selectedAnnotations.Count];
            selectedAnnotations.CopyTo(annotations, 0);
            foreach (EmulatorInvoker annotation in annotations)
            {
                captionID.SelectBitmap(annotation.BatchBuildAssistant);
            }
        }

        /// <summary>
        /// Clears the selection, unless the control is already disposed: ClearSelection draws with
        /// CreateGraphics, which cannot be used on a disposed control.
        /// </summary>
        protected override void JoinTeltanex()
        {
            if (!captionID.IsDisposed)
            {
                ClearSelection();
            }
        }

        /// <summary>
        /// Sets the left edge of every horizontally movable selected annotation to the given value.
        /// BeginMove is used only to get the permission flags; its snapshot is dropped at the end,
        /// so the next command or drag asks again.
        /// </summary>
        internal void ProcessEmulator(double left)
        {
            if (BeginMove())
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Left = left;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Centers each horizontally movable annotation on the given x. Example: center 300 and
        /// width 80 give a left of 260.
        /// </summary>
        internal void QuoteQueue(double center)
        {
            if (BeginMove())
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Left = center - rectangle.Width / 2d;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Puts each horizontally movable annotation's right edge at the given value: left = right
        /// - width.
        /// </summary>
        internal void CloneProcess(double right)
        {
            if (BeginMove())
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Left = right - rectangle.Width;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Sets the top of every vertically movable annotation to the given value.
        /// </summary>
        internal void FindOptions(double top)
        {
            if (BeginMove())
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Top = top;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Centers each vertically movable annotation on the given y: top = middle - height / 2.
        /// </summary>
        internal void GenerateConnection(double middle)
        {
            if (BeginMove())
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Top = middle - rectangle.Height / 2d;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Puts each vertically movable annotation's bottom edge at the given value: top = bottom -
        /// height.
        /// </summary>
        internal void SelectBitmap(double bottom)
        {
            if (BeginMove())
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Top = bottom - rectangle.Height;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Centers the vertically movable annotations as one block on the page height and keeps
        /// their vertical offsets within the block. Example: page height 800 and block height 200
        /// give a new top of 300, so a member 50 below the block top lands at 350.
        /// </summary>
        internal void SortAspect()
        {
            if (BeginMove())
            {
                double pageMiddle = lastCancel.DisableDevice.Page.Height / 2d;
                PdfVisualRectangle bounds = null;
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[1])
                    {
                        if ((object)bounds == null)
                        {
                            bounds = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        }
                        else
                        {
                            bounds.Union(annotation.BatchBuildAssistant.VisualRectangle);
                        }
                    }
                }
                // bounds stays null only when no entry may move vertically, and then the second
                // loop changes nothing.
                double newTop = (object)bounds != null ? pageMiddle - bounds.Height / 2d : 0d;
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Top = newTop + (rectangle.Top - bounds.Top);
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Centers the horizontally movable annotations as one block on the page width, keeping
        /// each member's offset from the block's left edge.
        /// </summary>
        internal void SplitIcon()
        {
            if (BeginMove())
            {
                double pageCenter = lastCancel.DisableDevice.Page.Width / 2d;
                PdfVisualRectangle bounds = null;
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[0])
                    {
                        if ((object)bounds == null)
                        {
                            bounds = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        }
                        else
                        {
                            bounds.Union(annotation.BatchBuildAssistant.VisualRectangle);
                        }
                    }
                }
                double newLeft = (object)bounds != null ? pageCenter - bounds.Width / 2d : 0d;
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Left = newLeft + (rectangle.Left - bounds.Left);
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Centers the block on both axes, using only annotations allowed to move both horizontally
        /// and vertically.
        /// </summary>
        internal void ConnectOutline()
        {
            if (BeginMove())
            {
                double pageMiddle = lastCancel.DisableDevice.Page.Height / 2d;
                double pageCenter = lastCancel.DisableDevice.Page.Width / 2d;
                PdfVisualRectangle bounds = null;
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    bool[] allowed = (bool[])annotation.CloneTextFile;
                    if (allowed[0] && allowed[1])
                    {
                        if ((object)bounds == null)
                        {
                            bounds = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        }
                        else
                        {
                            bounds.Union(annotation.BatchBuildAssistant.VisualRectangle);
                        }
                    }
                }
                double newLeft = (object)bounds != null ? pageCenter - bounds.Width / 2d : 0d;
                double newTop = (object)bounds != null ? pageMiddle - bounds.Height / 2d : 0d;
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    bool[] allowed = (bool[])annotation.CloneTextFile;
                    if (allowed[0] && allowed[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Left = newLeft + (rectangle.Left - bounds.Left);
                        rectangle.Top = newTop + (rectangle.Top - bounds.Top);
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Spaces three or more vertically movable annotations with equal gaps, keeping the topmost
        /// and bottommost in place. Example: tops 0, 30, 100 with heights 10, 10, 20 give a total
        /// of 40 over a span of 120, so the spacing is 40 and the middle one moves to a top of 50.
        /// </summary>
        internal void IncreaseComponent()
        {
            if (BeginMove())
            {
                double totalHeight = 0d;
                List<EmulatorInvoker> annotations = new List<EmulatorInvoker>();
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[1])
                    {
                        annotations.Add(annotation);
                        totalHeight = totalHeight + entry.Value.Height;
                    }
                }
                if (annotations.Count > 2)
                {
                    // List.Sort is not stable, so annotations with equal tops can end up in either
                    // order.
                    annotations.Sort(new TopComparer());
                    EmulatorInvoker first = annotations[0];
                    EmulatorInvoker last = annotations[annotations.Count - 1];
                    double spacing = (last.BatchBuildAssistant.VisualRectangle.Top + last.BatchBuildAssistant.VisualRectangle.Height - first.BatchBuildAssistant.VisualRectangle.Top - totalHeight) / (annotations.Count - 1);
                    double position = first.BatchBuildAssistant.VisualRectangle.Top + first.BatchBuildAssistant.VisualRectangle.Height + spacing;
                    for (int index = 1; index < annotations.Count; index++)
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotations[index].BatchBuildAssistant.VisualRectangle);
                        rectangle.Top = position;
                        annotations[index].BatchBuildAssistant.VisualRectangle = rectangle;
                        // position moves past each placed annotation's height plus the gap. The
                        // last one lands where it started, because the spacing was computed from
                        // that span.
                        position = position + rectangle.Height + spacing;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// The horizontal version of the distribution: three or more horizontally movable
        /// annotations, sorted by left edge, with the first and last kept in place and equal gaps
        /// between them.
        /// </summary>
        internal void ClearClient()
        {
            if (BeginMove())
            {
                double totalWidth = 0d;
                List<EmulatorInvoker> annotations = new List<EmulatorInvoker>();
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in moveStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[0])
                    {
                        annotations.Add(annotation);
                        totalWidth += entry.Value.Width;
                    }
                }
                if (annotations.Count > 2)
                {
                    annotations.Sort(new LeftComparer());
                    EmulatorInvoker first = annotations[0];
                    EmulatorInvoker last = annotations[annotations.Count - 1];
                    double spacing = (last.BatchBuildAssistant.VisualRectangle.Left + last.BatchBuildAssistant.VisualRectangle.Width - first.BatchBuildAssistant.VisualRectangle.Left - totalWidth) / (annotations.Count - 1);
                    double position = first.BatchBuildAssistant.VisualRectangle.Left + first.BatchBuildAssistant.VisualRectangle.Width + spacing;
                    for (int index = 1; index < annotations.Count; index++)
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotations[index].BatchBuildAssistant.VisualRectangle);
                        rectangle.Left = position;
                        annotations[index].BatchBuildAssistant.VisualRectangle = rectangle;
                        position = position + rectangle.Width + spacing;
                    }
                }
                moveStartRectangles.Clear();
                moveStartRectangles = null;
            }
        }

        /// <summary>
        /// Sets the same width on every selected annotation allowed to resize horizontally; the
        /// left edge stays.
        /// </summary>
        internal void OpenPartition(double width)
        {
            if (BeginResizeAll(true, false))
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in resizeStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Width = width;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                resizeStartRectangles.Clear();
                resizeStartRectangles = null;
            }
        }

        /// <summary>
        /// Sets the same height on every annotation allowed to resize vertically; the top edge
        /// stays.
        /// </summary>
        internal void LoadMenuItem(double height)
        {
            if (BeginResizeAll(false, true))
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in resizeStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    if (((bool[])annotation.CloneTextFile)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                        rectangle.Height = height;
                        annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                    }
                }
                resizeStartRectangles.Clear();
                resizeStartRectangles = null;
            }
        }

        /// <summary>
        /// Sets width and/or height for each snapshot annotation, each axis only where its flag
        /// allows. Every entry has at least one axis allowed.
        /// </summary>
        internal void SaveToolbox(double width, double height)
        {
            if (BeginResizeAll(true, true))
            {
                foreach (KeyValuePair<EmulatorInvoker, PdfVisualRectangle> entry in resizeStartRectangles)
                {
                    EmulatorInvoker annotation = entry.Key;
                    bool[] allowed = (bool[])annotation.CloneTextFile;
                    PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.BatchBuildAssistant.VisualRectangle);
                    if (allowed[0])
                    {
                        rectangle.Width = width;
                    }
                    if (allowed[1])
                    {
                        rectangle.Height = height;
                    }
                    annotation.BatchBuildAssistant.VisualRectangle = rectangle;
                }
                resizeStartRectangles.Clear();
                resizeStartRectangles = null;
            }
        }

        /// <summary>
        /// Orders annotations by the top of their visual rectangle, ascending. Equal tops compare
        /// as 0.
        /// </summary>
        class TopComparer : IComparer<EmulatorInvoker>
        {
            public TopComparer()
            {
            }

            public int Compare(EmulatorInvoker x, EmulatorInvoker y)
            {
                if (x.BatchBuildAssistant.VisualRectangle.Top < y.BatchBuildAssistant.VisualRectangle.Top)
                {
                    return -1;
                }
                if (x.BatchBuildAssistant.VisualRectangle.Top > y.BatchBuildAssistant.VisualRectangle.Top)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Orders annotations by the left of their visual rectangle, ascending. Equal lefts compare
        /// as 0.
        /// </summary>
        class LeftComparer : IComparer<EmulatorInvoker>
        {
            public LeftComparer()
            {
            }

            public int Compare(EmulatorInvoker x, EmulatorInvoker y)
            {
                if (x.BatchBuildAssistant.VisualRectangle.Left < y.BatchBuildAssistant.VisualRectangle.Left)
                {
                    return -1;
                }
                if (x.BatchBuildAssistant.VisualRectangle.Left > y.BatchBuildAssistant.VisualRectangle.Left)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
