/*
 * Handles mouse and keyboard input for selecting, moving and resizing annotations on a page of a
 * document view, and for aligning, distributing and sizing the current selection. A left press
 * (JoinCommand) hit-tests and updates the selection. A move (SelectNode) either drags through
 * TrackMouse or only updates the cursor. A release (DisableStub) finishes the drag, raises the
 * finished events and records undo operations. State shared across these calls is the selected
 * set, the focused annotation in generatorHeader, the hit area of the last hit test and the
 * start-rectangle snapshots built by BeginMove, BeginResize and BeginResizeAll. Each visual change
 * is repainted by rendering a margin-padded strip into an off-screen bitmap and copying it onto
 * the control.
 */
namespace MivaFen.View.Win
{
	using MivaFen.Annotations;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.View.Annotations;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	/// <summary>
	/// The fields windowSet, lineList and generatorHeader are inherited: windowSet is the page view
	/// the current press or selection belongs to, and generatorHeader is the focused annotation
	/// that handles and single resizes act on.
	/// </summary>
	internal class NodeManager : PathInvoker
	{
		/// <summary>
		/// Created on a press over the parentCaption area by the focused annotation's
		/// AllocateSelection, fed the whole drag, and reset to null on release so the next press
		/// creates a new one.
		/// </summary>
		private OutlineProvider handleTracker;

		/// <summary>
		/// The selected annotations; generatorHeader is either null or one of these, and all of
		/// them lie on windowSet's page because a press on another page clears the set.
		/// </summary>
		private HashSet<ContextScope> selectedAnnotations;

		/// <summary>
		/// Rubber-band tool that takes the drag when a press lands on no selectable annotation.
		/// </summary>
		private DomainSet selectionRectangleTool;

		/// <summary>
		/// When true only Popup annotations can be selected, by click or by rectangle; when false
		/// Popup annotations are filtered out instead.
		/// </summary>
		private bool popupsOnly;

		/// <summary>
		/// Non-null only from BeginMove until a move ends or an align call finishes; maps each
		/// annotation allowed to move on at least one axis to its visual rectangle at move start.
		/// </summary>
		private Dictionary<ContextScope, PdfVisualRectangle> moveStartRectangles;

		/// <summary>
		/// Same role as moveStartRectangles for the group sizing calls, filled by BeginResizeAll
		/// and discarded by the caller.
		/// </summary>
		private Dictionary<ContextScope, PdfVisualRectangle> resizeStartRectangles;

		/// <summary>
		/// Focused annotation's visual rectangle when a single resize began; null means no resize
		/// is in progress, and it is read by RegisterResizeUndo before DisableStub resets it.
		/// </summary>
		private PdfVisualRectangle resizeStartRectangle;

		/// <summary>
		/// Drag deltas in TrackMouse are measured from here, and a move event at the same point is
		/// ignored.
		/// </summary>
		private Point lastMousePosition;

		private bool isMouseDown;

		/// <summary>
		/// Result of the last hit test; it chooses the cursor and the TrackMouse branch, and
		/// versionAvailable means nothing was hit.
		/// </summary>
		private OutlineHelper hitArea;

		/// <summary>
		/// Focused annotation's pixel size, captured at every press.
		/// </summary>
		private int startWidth;

		private int startHeight;

		/// <summary>
		/// Starts with an empty selection, no pending move or resize and hitArea at
		/// versionAvailable, so the first press goes through the selection branch.
		/// </summary>
		internal NodeManager(PdfDocumentView documentView, bool popupsOnly) : base(documentView)
		{
			this.selectedAnnotations = new HashSet<ContextScope>();
			this.moveStartRectangles = null;
			this.resizeStartRectangles = null;
			this.resizeStartRectangle = null;
			this.popupsOnly = popupsOnly;
			this.selectionRectangleTool = new DomainSet(documentView, documentView.AnnotationSelectionRectangleAppearance, false);
			this.hitArea = OutlineHelper.versionAvailable;
			this.handleTracker = null;
		}

		/// <summary>
		/// Returns the live set rather than a copy, so changes made through it skip
		/// SetSelectionState and the repaint.
		/// </summary>
		internal HashSet<ContextScope> RebuildRegistry
		{
			get
			{
				return this.selectedAnnotations;
			}
		}

		/// <summary>
		/// Returns true for every button except the left one, matching the press handlers below,
		/// which act only on left presses.
		/// </summary>
		internal override bool SortSymbol(Point location, MouseButtons button)
		{
			return (MouseButtons.Left != button);
		}

		/// <summary>
		/// PageUp, PageDown, End and Home are reported as handled without doing anything here;
		/// Delete removes the selection but still returns false.
		/// </summary>
		internal override bool BuildMenuItem(KeyEventArgs e)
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
				this.DeleteSelectedAnnotations();
				break;
			}
			
			return handled;
		}

		internal override void JoinCommand(ProcessService pageView, Point location, MouseButtons button)
		{
			if (MouseButtons.Left != button)
			{
				return;
			}

			// The annotation under the pointer is then filtered by popupsOnly, so an annotation of
			// the wrong kind is treated as empty space.
			ContextScope annotation = this.lineList.OpenWindow(location.X, location.Y);
			if (annotation != null)
			{
				if (this.popupsOnly)
				{
					if (annotation.CheckMemory.Annotation.Type != PdfAnnotationType.Popup)
					{
						annotation = null;
					}
				}

				if (!this.popupsOnly)
				{
					if (annotation.CheckMemory.Annotation.Type == PdfAnnotationType.Popup)
					{
						annotation = null;
					}
				}
			}

			// A hit annotation's own page view replaces the one passed in, so later steps work on
			// the page that owns it.
			if (annotation != null)
			{
				pageView = annotation.OpenProcess;
			}

			// A press on another page, when not over a handle or body, clears the selection first;
			// ClearSelection repaints through windowSet, so this must happen before windowSet is
			// replaced.
			if (this.windowSet != pageView && OutlineHelper.versionAvailable == this.hitArea)
			{
				this.ClearSelection();
			}

			// A press outside every page that still hits a handle of the focused annotation keeps
			// working on that annotation's page.
			if (pageView == null && OutlineHelper.versionAvailable != this.hitArea)
			{
				pageView = this.generatorHeader.OpenProcess;
			}

			this.windowSet = pageView;
			if (pageView != null)
			{
				// Only a plain press or a press on an annotation body changes the selection;
				// handle areas go straight to the drag setup below.
				if (OutlineHelper.versionAvailable == this.hitArea || OutlineHelper.generator == this.hitArea)
				{
					if (annotation != null)
					{
						// Ctrl+click toggles membership: removing the annotation refocuses the
						// first remaining member in set order, or none; adding it demotes the old
						// focus to selected-unfocused and focuses the new one.
						if (Control.ModifierKeys.HasFlag(Keys.Control))
						{
							if (this.selectedAnnotations.Contains(annotation))
							{
								this.selectedAnnotations.Remove(annotation);
								this.SetSelectionState(annotation, false, false);
								this.generatorHeader = null;
								foreach (ContextScope selected in this.selectedAnnotations)
								{
									this.generatorHeader = selected;
									this.generatorHeader.CloseActivity = true;
									this.generatorHeader.UncheckMemory = true;
									break;
								}
							}
							else
							{
								if (this.generatorHeader != null)
								{
									this.SetSelectionState(this.generatorHeader, true, false);
								}

								this.SetSelectionState(annotation, true, true);
								this.selectedAnnotations.Add(annotation);
								this.generatorHeader = annotation;
							}
						}
						else
						{
							// A plain click on an annotation that is already selected keeps the
							// whole selection, so the group can be dragged; a click on an
							// unselected one replaces the selection.
							if (!this.selectedAnnotations.Contains(annotation))
							{
								this.ClearSelection();
								this.SetSelectionState(annotation, true, true);
								this.selectedAnnotations.Add(annotation);
								this.generatorHeader = annotation;
							}
						}

						// Re-runs the hit test for the newly focused annotation so the drag that
						// follows uses the right hitArea.
						if (this.generatorHeader == annotation)
						{
							this.UpdateHitTestCursor(location.X, location.Y);
						}
					}
					else
					{
						// Empty space clears the selection and starts a rubber band on windowSet.
						this.ClearSelection();
						this.selectionRectangleTool.JoinCommand(this.windowSet, location, button);
					}
				}

				if (OutlineHelper.parentCaption == this.hitArea)
				{
					// Created only once per press, then given the press itself.
					if (this.handleTracker == null)
					{
						this.handleTracker = this.generatorHeader.AllocateSelection(location);
					}

					this.handleTracker.JoinCommand(this.windowSet, location, button);
				}

				// Set only when a page view exists; otherwise SelectNode only updates the cursor
				// and DisableStub only clears this flag.
				this.isMouseDown = true;
			}

			if (this.generatorHeader != null)
			{
				this.startWidth = this.generatorHeader.BuildGroup;
				this.startHeight = this.generatorHeader.TestTeltanex;
			}

			// Becomes the reference point for the first drag delta.
			this.lastMousePosition = location;
		}

		internal override void SelectNode(ProcessService pageView, Point location, MouseButtons button)
		{
			// While pressed, a move at the same point is ignored; otherwise a nonempty selection
			// is dragged and an empty one grows the rubber band.
			if (this.isMouseDown)
			{
				if (this.windowSet != null)
				{
					if (this.lastMousePosition.Equals(location))
					{
						return;
					}

					if (this.selectedAnnotations.Count > 0)
					{
						this.TrackMouse(location, false);
					}
					else
					{
						this.selectionRectangleTool.SelectNode(this.windowSet, location, button);
					}

					this.lastMousePosition = location;
					return;
				}
			}

			// Hover: over a selected but unfocused annotation only the body cursor is offered,
			// with no handles; over the focused one the full handle test runs.
			ContextScope annotation;
			if ((annotation = this.FindSelectedAnnotationAt(location.X, location.Y)) != null)
			{
				if (annotation != this.generatorHeader)
				{
					this.lineList.Cursor = Cursors.SizeAll;
					this.hitArea = OutlineHelper.generator;
					return;
				}

				this.UpdateHitTestCursor(location.X, location.Y);
				return;
			}
			else
			{
				// Away from every selected annotation the focused annotation's handles are still
				// tested, and the default cursor is used when nothing is hit.
				if (!this.UpdateHitTestCursor(location.X, location.Y))
				{
					this.lineList.Cursor = Cursors.Default;
				}
			}
		}

		internal override void DisableStub(ProcessService pageView, Point location, MouseButtons button)
		{
			if (this.isMouseDown)
			{
				if (this.windowSet != null)
				{
					if (this.selectedAnnotations.Count > 0)
					{
						// The final TrackMouse with finished set applies the last delta even when
						// it is zero, so the finishing steps such as undo registration still run.
						this.TrackMouse(location, true);
						// After a handle or edge drag, rather than a body move or plain press,
						// DeleteReference is called on the focused annotation for each index below
						// its UpdateAspect count.
						if (OutlineHelper.generator != this.hitArea && OutlineHelper.versionAvailable != this.hitArea)
						{
							for (int i = 0; i < this.generatorHeader.UpdateAspect; i++)
							{
								this.generatorHeader.DeleteReference(i);
							}
						}

						// Raises a move-finished event through AllocateVector for each moved
						// annotation, passing its start rectangle and current rectangle, then
						// clears its axis flags and drops the snapshot.
						if (this.moveStartRectangles != null)
						{
							foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
							{
								// lastMousePosition is not updated on release, so the point
								// reported is the last one seen by the press or move handler.
								PdfPage page = this.windowSet.SortStub.Page;
								PdfPoint visualPoint = this.windowSet.RegisterReference(this.lastMousePosition.X, this.lastMousePosition.Y);
								PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
								PdfVisualAnnotationMoveEventArgs moveArgs = new PdfVisualAnnotationMoveEventArgs(entry.Key.CheckMemory, this.lastMousePosition, visualPoint, standardPoint, entry.Value, entry.Key.CheckMemory.Annotation.VisualRectangle);
								this.lineList.AllocateVector(moveArgs);
								entry.Key.OpenDirectory = null;
							}

							this.moveStartRectangles.Clear();
							this.moveStartRectangles = null;
						}

						if (this.resizeStartRectangle != null)
						{
							// Reports the single resize as finished, with the rectangle from
							// BeginResize and the annotation's current rectangle.
							PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(this.generatorHeader.CheckMemory, this.resizeStartRectangle, this.generatorHeader.CheckMemory.Annotation.VisualRectangle);
							this.lineList.RebuildToolbar(resizeArgs);
							this.resizeStartRectangle = null;
						}
					}
					else
					{
						// The rubber band is finished first so its rectangle is final before the
						// annotations inside it are selected.
						this.selectionRectangleTool.DisableStub(this.windowSet, location, button);
						Rectangle selectionRectangle = this.selectionRectangleTool.FormatDockingPane();
						this.SelectAnnotationsInRectangle(selectionRectangle);
					}

					this.handleTracker = null;
				}
			}

			this.isMouseDown = false;
		}

		/// <summary>
		/// Paints nothing here; selection visuals are painted by the bitmap repaint in the helpers
		/// below.
		/// </summary>
		internal override void SaveBuilder(Graphics graphics)
		{
		}

		/// <summary>
		/// Turns the pointer delta since lastMousePosition into a move or resize chosen by hitArea;
		/// for example, with hitArea handlerEnabled, dx 5 and dy 3 becomes ResizeTopLeft(5, 0), so
		/// only the left edge moves, 5 pixels right.
		/// </summary>
		private void TrackMouse(Point location, bool finished)
		{
			int dx = location.X - this.lastMousePosition.X;
			int dy = location.Y - this.lastMousePosition.Y;
			// A zero delta is skipped during a drag but not on release, so the finishing steps
			// still run.
			if (dx == 0)
			{
				if (dy == 0 && !finished)
				{
					return;
				}
			}

			switch (this.hitArea)
			{
			case OutlineHelper.generator:
				this.MoveSelection(dx, dy, finished);
				break;
			case OutlineHelper.parentCaption:
				this.TrackHandle(location.X, location.Y, finished);
				break;
			case OutlineHelper.handlerEnabled:
				this.ResizeTopLeft(dx, 0, finished);
				break;
			case OutlineHelper.firstAddress:
				this.ResizeTopLeft(dx, dy, finished);
				break;
			case OutlineHelper.colorDisposed:
				this.ResizeTopLeft(0, dy, finished);
				break;
			case OutlineHelper.urlPosition:
				this.ResizeTopRight(dx, dy, finished);
				break;
			case OutlineHelper.urlInitialized:
				this.ResizeBottomRight(dx, 0, finished);
				break;
			case OutlineHelper.pathPosition:
				this.ResizeBottomRight(dx, dy, finished);
				break;
			case OutlineHelper.dataInitialized:
				this.ResizeBottomRight(0, dy, finished);
				break;
			case OutlineHelper.nameCollection:
				this.ResizeBottomLeft(dx, dy, finished);
				break;
			}
		}

		/// <summary>
		/// Unflags every selected annotation, reports each through CheckEditor, repaints their
		/// combined area so handles disappear, and only then empties the set, because the repaint
		/// bounds come from the set.
		/// </summary>
		private void ClearSelection()
		{
			if (this.selectedAnnotations.Count > 0)
			{
				foreach (ContextScope selected in this.selectedAnnotations)
				{
					selected.CloseActivity = false;
					selected.UncheckMemory = false;
					this.lineList.CheckEditor(selected.CheckMemory);
				}

				Rectangle bounds = this.windowSet.CleanDatabase(this.selectedAnnotations);
				// Example: an outline width of 2 gives a margin of 14, so the bitmap is 28 pixels
				// wider and taller than the bounds.
				int margin = 12; // maximum selection rectangle offset outside annotation (scaled).
				if (this.lineList.AnnotationSelectionRectangleAppearance.Outline != null)
				{
					margin = (int)(this.lineList.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
				}

				using (Bitmap clip = new Bitmap(bounds.Width + (2 * margin), bounds.Height + (2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
				{
					// The bounds are relative to the page view, and adding its TestTreeNode and
					// BuildMenuItem offsets converts them to control coordinates.
					int x = this.windowSet.TestTreeNode + bounds.Left;
					int y = this.windowSet.BuildMenuItem + bounds.Top;
					using (Graphics tempG = Graphics.FromImage(clip))
					{
						// Shifts drawing so that the control point (x - margin, y - margin) lands
						// at the bitmap origin; ToggleActivity paints that control rectangle into
						// the bitmap, which is then copied unscaled onto the same spot.
						tempG.TranslateTransform(-x + margin, -y + margin);
						this.lineList.ToggleActivity(tempG, new Rectangle(x - margin, y - margin, bounds.Width + (2 * margin), bounds.Height + (2 * margin)), false, null);
					}

					using (Graphics g = this.lineList.CreateGraphics())
					{
						g.DrawImageUnscaled(clip, x - margin, y - margin);
					}
				}

				this.selectedAnnotations.Clear();
				this.generatorHeader.UncheckMemory = false;
				this.generatorHeader = null;
			}
		}

		/// <summary>
		/// DisableSolution is called only when the annotation is not yet in the set, so callers
		/// must call this before adding it, as JoinCommand does; deselecting calls CheckEditor, and
		/// the annotation's own padded area is then repainted.
		/// </summary>
		private void SetSelectionState(ContextScope annotation, bool selected, bool focused)
		{
			if (selected)
			{
				if (!this.selectedAnnotations.Contains(annotation))
				{
					this.lineList.DisableSolution(annotation.CheckMemory);
				}
			}
			else
			{
				this.lineList.CheckEditor(annotation.CheckMemory);
			}

			annotation.CloseActivity = selected;
			annotation.UncheckMemory = focused;
			int margin = 12; // maximum selection rectangle offset outside annotation (scaled).
			if (this.lineList.AnnotationSelectionRectangleAppearance.Outline != null)
			{
				margin = (int)(this.lineList.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
			}

			using (Bitmap clip = new Bitmap(annotation.BuildGroup + (2 * margin), annotation.TestTeltanex + (2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				int x = annotation.OpenProcess.TestTreeNode + annotation.TestTreeNode;
				int y = annotation.OpenProcess.BuildMenuItem + annotation.BuildMenuItem;
				using (Graphics tempG = Graphics.FromImage(clip))
				{
					tempG.SmoothingMode = SmoothingMode.AntiAlias;
					tempG.TranslateTransform(-x + margin, -y + margin);
					this.lineList.ToggleActivity(tempG, new Rectangle(x - margin, y - margin, annotation.BuildGroup + (2 * margin), annotation.TestTeltanex + (2 * margin)), false, null);
				}

				using (Graphics g = this.lineList.CreateGraphics())
				{
					g.DrawImageUnscaled(clip, x - margin, y - margin);
				}
			}
		}

		private void SelectAnnotationsInRectangle(Rectangle selectionRectangle)
		{
			// Walks backwards so RemoveAt does not skip the element after a removed one.
			List<ContextScope> annotations = this.windowSet.EditContext(selectionRectangle);
			for (int i = annotations.Count - 1; i >= 0; i--)
			{
				if (this.popupsOnly)
				{
					if (annotations[i].CheckMemory.Annotation.Type != PdfAnnotationType.Popup)
					{
						annotations.RemoveAt(i);
						continue;
					}
				}

				if (!this.popupsOnly)
				{
					if (annotations[i].CheckMemory.Annotation.Type == PdfAnnotationType.Popup)
					{
						annotations.RemoveAt(i);
					}
				}
			}

			// The first annotation left becomes the focused one; the existing selection is not
			// cleared here, since the press over empty space already cleared it.
			if (annotations.Count > 0)
			{
				this.generatorHeader = annotations[0];
				annotations[0].UncheckMemory = true;
				for (int i = 0; i < annotations.Count; i++)
				{
					annotations[i].CloseActivity = true;
					this.selectedAnnotations.Add(annotations[i]);
					this.lineList.DisableSolution(annotations[i].CheckMemory);
				}

				Rectangle bounds = this.windowSet.CleanDatabase(annotations);
				int margin = 12; // maximum selection rectangle offset outside annotation (scaled).
				if (this.lineList.AnnotationSelectionRectangleAppearance.Outline != null)
				{
					margin = (int)(this.lineList.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
				}

				using (Bitmap clip = new Bitmap(bounds.Width + (2 * margin), bounds.Height + (2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
				{
					int x = this.windowSet.TestTreeNode + bounds.Left;
					int y = this.windowSet.BuildMenuItem + bounds.Top;
					using (Graphics tempG = Graphics.FromImage(clip))
					{
						tempG.TranslateTransform(-x + margin, -y + margin);
						this.lineList.ToggleActivity(tempG, new Rectangle(x - margin, y - margin, bounds.Width + (2 * margin), bounds.Height + (2 * margin)), false, null);
					}

					using (Graphics g = this.lineList.CreateGraphics())
					{
						g.DrawImageUnscaled(clip, x - margin, y - margin);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first selected annotation whose CheckForm accepts the point; when
		/// annotations overlap, set enumeration order decides which one wins.
		/// </summary>
		private ContextScope FindSelectedAnnotationAt(int x, int y)
		{
			foreach (ContextScope selected in this.selectedAnnotations)
			{
				if (selected.CheckForm(x, y))
				{
					return selected;
				}
			}

			return null;
		}

		/// <summary>
		/// Sets hitArea and the cursor for the point against the focused annotation and returns
		/// whether anything was hit; with no focused annotation it changes nothing and returns
		/// false.
		/// </summary>
		private bool UpdateHitTestCursor(int x, int y)
		{
			if (this.generatorHeader == null)
			{
				return false;
			}

			OutlineHelper area = OutlineHelper.versionAvailable;
			if (this.generatorHeader.CheckForm(x, y))
			{
				area = OutlineHelper.generator;
			}

			// Handles are tested only while the annotation's UncheckMemory flag is set, and a
			// handle hit overrides a body hit.
			if (this.generatorHeader.UncheckMemory)
			{
				OutlineHelper handleArea = this.generatorHeader.ProcessDevice(x, y, new Rectangle(this.generatorHeader.ViewMenuItem, this.generatorHeader.DetachWindow, this.generatorHeader.BuildGroup, this.generatorHeader.TestTeltanex));
				if (OutlineHelper.versionAvailable != handleArea)
				{
					area = handleArea;
				}
			}

			// Assigned even when nothing is hit, so a stale handle area cannot carry over to the
			// next drag.
			this.hitArea = area;
			switch (area)
			{
			case OutlineHelper.generator:
				this.lineList.Cursor = Cursors.SizeAll;
				break;
			case OutlineHelper.parentCaption:
				this.lineList.Cursor = Cursors.Arrow;
				break;
			case OutlineHelper.colorDisposed:
			case OutlineHelper.dataInitialized:
				this.lineList.Cursor = Cursors.SizeNS;
				break;
			case OutlineHelper.handlerEnabled:
			case OutlineHelper.urlInitialized:
				this.lineList.Cursor = Cursors.SizeWE;
				break;
			case OutlineHelper.firstAddress:
			case OutlineHelper.pathPosition:
				this.lineList.Cursor = Cursors.SizeNWSE;
				break;
			case OutlineHelper.urlPosition:
			case OutlineHelper.nameCollection:
				this.lineList.Cursor = Cursors.SizeNESW;
				break;
			}

			return OutlineHelper.versionAvailable != area;
		}

		/// <summary>
		/// Builds the move snapshot on the first call: each selected annotation gets a begin-move
		/// event through CopyControl, and the handlers may forbid either axis. Only annotations
		/// with at least one allowed axis are kept, and their flags are stored in OpenDirectory for
		/// MoveSelection and the align calls. Later calls reuse the snapshot, and false means
		/// nothing may move.
		/// </summary>
		private bool BeginMove()
		{
			if (this.moveStartRectangles == null)
			{
				this.moveStartRectangles = new Dictionary<ContextScope, PdfVisualRectangle>();
				foreach (ContextScope selected in this.selectedAnnotations)
				{
					PdfPage page = this.windowSet.SortStub.Page;
					PdfPoint visualPoint = this.windowSet.RegisterReference(this.lastMousePosition.X, this.lastMousePosition.Y);
					PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(visualPoint);
					PdfVisualAnnotationMoveEventArgs moveArgs = new PdfVisualAnnotationMoveEventArgs(selected.CheckMemory, this.lastMousePosition, visualPoint, standardPoint, selected.CheckMemory.Annotation.VisualRectangle, selected.CheckMemory.Annotation.VisualRectangle);
					this.lineList.CopyControl(moveArgs);
					if (moveArgs.AllowHorizontalMove || moveArgs.AllowVerticalMove)
					{
						selected.OpenDirectory = new bool[2] { moveArgs.AllowHorizontalMove, moveArgs.AllowVerticalMove };
						this.moveStartRectangles.Add(selected, selected.CheckMemory.Annotation.VisualRectangle);
					}
				}
			}

			return this.moveStartRectangles.Count != 0;
		}

		/// <summary>
		/// On the first call of a drag it raises the begin-resize event through FindAssistant and
		/// stores the allowed axes on the focused annotation; later calls return true without
		/// asking again, and the resize helpers then rely on the stored flags.
		/// </summary>
		private bool BeginResize()
		{
			bool allowResize = true;
			if (this.resizeStartRectangle == null)
			{
				this.resizeStartRectangle = this.generatorHeader.CheckMemory.VisualRectangle;
				PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(this.generatorHeader.CheckMemory, this.resizeStartRectangle, this.resizeStartRectangle);
				this.lineList.FindAssistant(resizeArgs);
				this.generatorHeader.OpenDirectory = new bool[2] { resizeArgs.AllowHorizontalResize, resizeArgs.AllowVerticalResize };
				allowResize = resizeArgs.AllowHorizontalResize || resizeArgs.AllowVerticalResize;
			}

			return allowResize;
		}

		/// <summary>
		/// Keeps only annotations allowed to resize along at least one requested axis; for example,
		/// a width-only call skips an annotation whose handlers allow height only.
		/// </summary>
		private bool BeginResizeAll(bool resizeWidth, bool resizeHeight)
		{
			if (this.resizeStartRectangles == null)
			{
				this.resizeStartRectangles = new Dictionary<ContextScope, PdfVisualRectangle>();
				foreach (ContextScope selected in this.selectedAnnotations)
				{
					PdfVisualRectangle startRectangle = selected.CheckMemory.VisualRectangle;
					PdfVisualAnnotationResizeEventArgs resizeArgs = new PdfVisualAnnotationResizeEventArgs(selected.CheckMemory, startRectangle, startRectangle);
					this.lineList.FindAssistant(resizeArgs);
					if ((resizeWidth && resizeArgs.AllowHorizontalResize) || (resizeHeight && resizeArgs.AllowVerticalResize))
					{
						selected.OpenDirectory = new bool[2] { resizeArgs.AllowHorizontalResize, resizeArgs.AllowVerticalResize };
						this.resizeStartRectangles.Add(selected, selected.CheckMemory.Annotation.VisualRectangle);
					}
				}
			}

			return this.resizeStartRectangles.Count != 0;
		}

		/// <summary>
		/// Adds the delta and, when RestrictAnnotationsToVisiblePageArea is set, stops at the
		/// page's left edge in control coordinates; for example, with the page at 40, value 45 and
		/// delta -10, the result is 35 and is clamped to 40.
		/// </summary>
		private int ClampLeft(int value, int delta)
		{
			value += delta;
			if (this.lineList.RestrictAnnotationsToVisiblePageArea)
			{
				if (value < this.windowSet.TestTreeNode)
				{
					value = this.windowSet.TestTreeNode;
				}
			}

			return value;
		}

		/// <summary>
		/// Right limit is the page's left offset plus its width.
		/// </summary>
		private int ClampRight(int value, int delta)
		{
			value += delta;
			if (this.lineList.RestrictAnnotationsToVisiblePageArea)
			{
				if (value > this.windowSet.TestTreeNode + this.windowSet.BuildGroup)
				{
					value = this.windowSet.TestTreeNode + this.windowSet.BuildGroup;
				}
			}

			return value;
		}

		private int ClampTop(int value, int delta)
		{
			value += delta;
			if (this.lineList.RestrictAnnotationsToVisiblePageArea)
			{
				if (value < this.windowSet.BuildMenuItem)
				{
					value = this.windowSet.BuildMenuItem;
				}
			}

			return value;
		}

		/// <summary>
		/// Bottom limit is the page's top offset plus its height.
		/// </summary>
		private int ClampBottom(int value, int delta)
		{
			value += delta;
			if (this.lineList.RestrictAnnotationsToVisiblePageArea)
			{
				if (value > this.windowSet.BuildMenuItem + this.windowSet.TestTeltanex)
				{
					value = this.windowSet.BuildMenuItem + this.windowSet.TestTeltanex;
				}
			}

			return value;
		}

		/// <summary>
		/// Moves all snapshot annotations by one shared, clamped offset, so their layout relative
		/// to each other is kept; on release without a snapshot nothing is done.
		/// </summary>
		private void MoveSelection(int dx, int dy, bool finished)
		{
			if (!finished)
			{
				if (!this.BeginMove())
				{
					return;
				}
			}

			if (this.moveStartRectangles != null)
			{
				// The group's bounds are clamped as a whole; for example, with the page left at
				// 40, bounds.Left 10 and dx -15, the left edge goes to 35, is clamped to 40, and
				// every annotation shifts by -10 instead of -15.
				Rectangle bounds = this.windowSet.CleanDatabase(this.moveStartRectangles.Keys);
				int oldLeft = bounds.Left, oldTop = bounds.Top;
				int x = this.windowSet.TestTreeNode + bounds.Left;
				int y = this.windowSet.BuildMenuItem + bounds.Top;
				// Despite the names, width and height hold the group's right and bottom edges in
				// control coordinates.
				int width = x + bounds.Width;
				int height = y + bounds.Height;
				if (dx < 0)
				{
					x = this.ClampLeft(x, dx);
					bounds.X = x - this.windowSet.TestTreeNode;
				}

				if (dx > 0)
				{
					width = this.ClampRight(width, dx);
					bounds.X = width - bounds.Width - this.windowSet.TestTreeNode;
				}

				if (dy < 0)
				{
					y = this.ClampTop(y, dy);
					bounds.Y = y - this.windowSet.BuildMenuItem;
				}

				if (dy > 0)
				{
					height = this.ClampBottom(height, dy);
					bounds.Y = height - bounds.Height - this.windowSet.BuildMenuItem;
				}

				// The shift is applied only on axes each annotation allows; the pixel bounds are
				// converted back to page space and written to the /Rect entry, and OrderImage is
				// given the old and new rectangles.
				if (oldLeft != bounds.Left || oldTop != bounds.Top)
				{
					foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
					{
						ContextScope annotation = entry.Key;
						bool[] allowMove = (bool[])annotation.OpenDirectory;
						if (allowMove[0])
						{
							annotation.TestTreeNode = annotation.TestTreeNode + (bounds.Left - oldLeft);
						}

						if (allowMove[1])
						{
							annotation.BuildMenuItem = annotation.BuildMenuItem + (bounds.Top - oldTop);
						}

						PdfVisualRectangle oldRectangle = entry.Key.CheckMemory.Annotation.VisualRectangle;
						PdfVisualRectangle newRectangle = this.windowSet.RebuildCommand(new Rectangle(annotation.ViewMenuItem, annotation.DetachWindow, annotation.BuildGroup, annotation.TestTeltanex));
						PdfStandardRectangle standardRectangle = entry.Key.CheckMemory.Annotation.Page.ConvertVisualRectangleToStandardRectangle(newRectangle);
						entry.Key.CheckMemory.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY);
						entry.Key.CheckMemory.OrderImage(oldRectangle, newRectangle);
					}
				}

				// Only the edge on the side of the motion was updated, so this rectangle spans
				// both the old and the new positions.
				this.RedrawArea(x, y, width, height, false);
				// On release a single undo operation records each annotation's index on the page
				// and its start rectangle, and is submitted through the document's OrderImage.
				if (finished)
				{
					Dictionary<PdfVisualAnnotation, int> annotationIndexes = new Dictionary<PdfVisualAnnotation, int>();
					Dictionary<PdfVisualAnnotation, PdfVisualRectangle> originalRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
					foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
					{
						int visualAnnotationsPageIndex = this.windowSet.SortStub.VisualAnnotations.IndexOf(entry.Key.CheckMemory);
						annotationIndexes.Add(entry.Key.CheckMemory, visualAnnotationsPageIndex);
						originalRectangles.Add(entry.Key.CheckMemory, entry.Value);
					}

					TreeNodeLayout undoOperation = new TreeNodeLayout(ViewSettings.nameCollection, annotationIndexes, this.windowSet.SortStub, this.windowSet.SortStub.OrderStub.Pages.IndexOf(this.windowSet.SortStub));
					undoOperation.HideBuilder = originalRectangles;
					this.lineList.Document.OrderImage(undoOperation, this.lineList);
				}
			}
		}

		/// <summary>
		/// Handle drags are passed to handleTracker; on release the tracker is finished before the
		/// undo operation is registered.
		/// </summary>
		private void TrackHandle(int x, int y, bool finished)
		{
			if (!this.BeginResize())
			{
				return;
			}

			this.handleTracker.SelectNode(this.windowSet, new Point(x, y), MouseButtons.Left);
			if (finished)
			{
				this.handleTracker.DisableStub(this.windowSet, new Point(x, y), MouseButtons.Left);
				this.RegisterResizeUndo();
			}
		}

		/// <summary>
		/// Moves the left and top edges by the clamped delta, never past the opposite edge, so the
		/// width or height can shrink to zero but not invert; for example, with left 100, right 160
		/// and dx 80, left stops at 160.
		/// </summary>
		private void ResizeTopLeft(int dx, int dy, bool finished)
		{
			if (!this.BeginResize())
			{
				return;
			}

			this.KeepAspectRatio(ref dx, ref dy, true);
			int left = this.windowSet.TestTreeNode + this.generatorHeader.TestTreeNode;
			int top = this.windowSet.BuildMenuItem + this.generatorHeader.BuildMenuItem;
			int right = left + this.generatorHeader.BuildGroup;
			int bottom = top + this.generatorHeader.TestTeltanex;
			int oldLeft = left;
			int oldTop = top;
			bool[] allowResize = (bool[])this.generatorHeader.OpenDirectory;
			if (allowResize[0])
			{
				left = this.ClampLeft(left, dx);
				if (left > right)
				{
					left = right;
				}
			}

			if (allowResize[1])
			{
				top = this.ClampTop(top, dy);
				if (top > bottom)
				{
					top = bottom;
				}
			}

			// Repaints only on a change, over the union of the old and new rectangles; the undo
			// operation is still registered on release even without a change.
			if (left != oldLeft || top != oldTop)
			{
				this.ApplyBounds(this.generatorHeader, left, top, right, bottom);
				this.generatorHeader.AttachGroup(false);
				this.RedrawArea(left > oldLeft ? oldLeft : left, top > oldTop ? oldTop : top, right, bottom, true);
			}

			if (finished)
			{
				this.RegisterResizeUndo();
			}
		}

		private void ResizeTopRight(int dx, int dy, bool finished)
		{
			if (!this.BeginResize())
			{
				return;
			}

			// The top-right diagonal grows with dx positive and dy negative, so the deltas must
			// differ in sign for the aspect lock.
			this.KeepAspectRatio(ref dx, ref dy, false);
			int left = this.windowSet.TestTreeNode + this.generatorHeader.TestTreeNode;
			int top = this.windowSet.BuildMenuItem + this.generatorHeader.BuildMenuItem;
			int right = left + this.generatorHeader.BuildGroup;
			int bottom = top + this.generatorHeader.TestTeltanex;
			int oldRight = right;
			int oldTop = top;
			bool[] allowResize = (bool[])this.generatorHeader.OpenDirectory;
			if (allowResize[0])
			{
				right = this.ClampRight(right, dx);
				if (right < left)
				{
					right = left;
				}
			}

			if (allowResize[1])
			{
				top = this.ClampTop(top, dy);
				if (top > bottom)
				{
					top = bottom;
				}
			}

			if (right != oldRight || top != oldTop)
			{
				this.ApplyBounds(this.generatorHeader, left, top, right, bottom);
				this.generatorHeader.AttachGroup(false);
				this.RedrawArea(left, top > oldTop ? oldTop : top, right < oldRight ? oldRight : right, bottom, true);
			}

			if (finished)
			{
				this.RegisterResizeUndo();
			}
		}

		private void ResizeBottomRight(int dx, int dy, bool finished)
		{
			if (!this.BeginResize())
			{
				return;
			}

			this.KeepAspectRatio(ref dx, ref dy, true);
			int left = this.windowSet.TestTreeNode + this.generatorHeader.TestTreeNode;
			int top = this.windowSet.BuildMenuItem + this.generatorHeader.BuildMenuItem;
			int right = left + this.generatorHeader.BuildGroup;
			int bottom = top + this.generatorHeader.TestTeltanex;
			int oldRight = right;
			int oldBottom = bottom;
			bool[] allowResize = (bool[])this.generatorHeader.OpenDirectory;
			if (allowResize[0])
			{
				right = this.ClampRight(right, dx);
				if (right < left)
				{
					right = left;
				}
			}

			if (allowResize[1])
			{
				bottom = this.ClampBottom(bottom, dy);
				if (bottom < top)
				{
					bottom = top;
				}
			}

			if (right != oldRight || bottom != oldBottom)
			{
				this.ApplyBounds(this.generatorHeader, left, top, right, bottom);
				this.generatorHeader.AttachGroup(false);
				this.RedrawArea(left, top, right < oldRight ? oldRight : right, bottom < oldBottom ? oldBottom : bottom, true);
			}

			if (finished)
			{
				this.RegisterResizeUndo();
			}
		}

		private void ResizeBottomLeft(int dx, int dy, bool finished)
		{
			if (!this.BeginResize())
			{
				return;
			}

			this.KeepAspectRatio(ref dx, ref dy, false);
			int left = this.windowSet.TestTreeNode + this.generatorHeader.TestTreeNode;
			int top = this.windowSet.BuildMenuItem + this.generatorHeader.BuildMenuItem;
			int right = left + this.generatorHeader.BuildGroup;
			int bottom = top + this.generatorHeader.TestTeltanex;
			int oldLeft = left;
			int oldBottom = bottom;
			bool[] allowResize = (bool[])this.generatorHeader.OpenDirectory;
			if (allowResize[0])
			{
				left = this.ClampLeft(left, dx);
				if (left > right)
				{
					left = right;
				}
			}

			if (allowResize[1])
			{
				bottom = this.ClampBottom(bottom, dy);
				if (bottom < top)
				{
					bottom = top;
				}
			}

			if (left != oldLeft || bottom != oldBottom)
			{
				this.ApplyBounds(this.generatorHeader, left, top, right, bottom);
				this.generatorHeader.AttachGroup(false);
				this.RedrawArea(left > oldLeft ? oldLeft : left, top, right, bottom < oldBottom ? oldBottom : bottom, true);
			}

			if (finished)
			{
				this.RegisterResizeUndo();
			}
		}

		/// <summary>
		/// Applies only when the focused annotation's InsertControl flag is set. The deltas are
		/// cleared unless both are nonzero and their signs follow the corner's diagonal, so
		/// edge-only drags do not resize a locked annotation. The larger delta then sets the other
		/// through the ratio; for example, with ratio 2 and sameSign, dx 10 and dy 3 give absY
		/// (int)(10 / 2 + 0.5) = 5, so dy becomes 5.
		/// </summary>
		private void KeepAspectRatio(ref int dx, ref int dy, bool sameSign)
		{
			if (this.generatorHeader.CheckMemory.InsertControl)
			{
				double aspectRatio = this.generatorHeader.QuoteTreeNode;
				int signX = System.Math.Sign(dx);
				int signY = System.Math.Sign(dy);
				int absX = System.Math.Abs(dx);
				int absY = System.Math.Abs(dy);
				dx = dy = 0;
				bool directionMatches = sameSign ? signX == signY : !(signX == signY);
				if (absX != 0 && absY != 0 && directionMatches)
				{
					if (absX > absY)
					{
						absY = (int)((absX / aspectRatio) + 0.5); // cast causes intentional truncation.
					}
					else
					{
						absX = (int)((absY * aspectRatio) + 0.5); // cast causes intentional truncation.
					}

					dx = signX * absX;
					dy = signY * absY;
				}
			}
		}

		/// <summary>
		/// Converts the control-pixel edges to visual page points, but keeps the exact value from
		/// the current rectangle for every edge or size whose pixel value did not change, so
		/// unchanged edges do not drift through rounding.
		/// </summary>
		private void ApplyBounds(ContextScope annotation, int left, int top, int right, int bottom)
		{
			PdfPoint topLeft = this.windowSet.RegisterReference(left, top);
			PdfPoint bottomRight = this.windowSet.RegisterReference(right, bottom);
			// The current rectangle is read from generatorHeader, which is the annotation every
			// shown caller passes in.
			PdfVisualRectangle r = this.generatorHeader.CheckMemory.Annotation.VisualRectangle;
			if (annotation.TestTreeNode == left - this.windowSet.TestTreeNode)
			{
				topLeft.X = r.Left;
			}

			if (annotation.BuildMenuItem == top - this.windowSet.BuildMenuItem)
			{
				topLeft.Y = r.Top;
			}

			if (annotation.BuildGroup == right - left)
			{
				bottomRight.X = topLeft.X + r.Width;
			}

			if (annotation.TestTeltanex == bottom - top)
			{
				bottomRight.Y = topLeft.Y + r.Height;
			}

			// With a standard appearance and FormatConfig set, the rectangle goes through the
			// VisualRectangle setter; otherwise only the /Rect entry of the dictionary is
			// rewritten.
			annotation.CheckMemory.TogglePartition = true;
			annotation.TestTreeNode = left - this.windowSet.TestTreeNode;
			annotation.BuildMenuItem = top - this.windowSet.BuildMenuItem;
			annotation.BuildGroup = right - left;
			annotation.TestTeltanex = bottom - top;
			PdfVisualRectangle newRectangle = new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
			if (annotation.CheckMemory.Annotation.HasStandardAppearance)
			{
				if (annotation.CheckMemory.FormatConfig)
				{
					annotation.CheckMemory.Annotation.VisualRectangle = newRectangle;
					return;
				}
			}

			PdfStandardRectangle standardRectangle = annotation.CheckMemory.Annotation.Page.ConvertVisualRectangleToStandardRectangle(newRectangle);
			annotation.CheckMemory.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY);
		}

		/// <summary>
		/// Records a one-entry undo operation from resizeStartRectangle, so it must run before
		/// DisableStub resets that field to null.
		/// </summary>
		private void RegisterResizeUndo()
		{
			Dictionary<PdfVisualAnnotation, int> annotationIndexes = new Dictionary<PdfVisualAnnotation, int>()
			{
				{ this.generatorHeader.CheckMemory, this.windowSet.UnregisterConfig.IndexOf(this.generatorHeader) }
			};

			Dictionary<PdfVisualAnnotation, PdfVisualRectangle> originalRectangles = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>()
			{
				{ this.generatorHeader.CheckMemory, this.resizeStartRectangle }
			};

			TreeNodeLayout operation = new TreeNodeLayout(ViewSettings.pathPosition, annotationIndexes, this.windowSet.SortStub, this.windowSet.SortStub.OrderStub.Pages.IndexOf(this.windowSet.SortStub));
			operation.HideBuilder = originalRectangles;
			this.lineList.Document.OrderImage(operation, this.lineList);
		}

		/// <summary>
		/// Repaints the given control rectangle plus margin through an off-screen bitmap, and
		/// passes highlightFocused and the focused annotation so that the painter can mark it.
		/// </summary>
		private void RedrawArea(int left, int top, int right, int bottom, bool highlightFocused)
		{
			int margin = 12; // maximum selection rectangle offset outside annotation (scaled).
			if (this.lineList.AnnotationSelectionRectangleAppearance.Outline != null)
			{
				margin = (int)(this.lineList.AnnotationSelectionRectangleAppearance.Outline.Width + margin);
			}

			using (Bitmap clip = new Bitmap(right - left + (2 * margin), bottom - top + (2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (Graphics tempG = Graphics.FromImage(clip))
				{
					tempG.SmoothingMode = SmoothingMode.AntiAlias;
					tempG.TranslateTransform(-left + margin, -top + margin);
					this.lineList.ToggleActivity(tempG, new Rectangle(left - margin, top - margin, right - left + (2 * margin), bottom - top + (2 * margin)), highlightFocused, this.generatorHeader);
				}

				using (Graphics g = this.lineList.CreateGraphics())
				{
					g.DrawImageUnscaled(clip, left - margin, top - margin);
				}
			}
		}

		private void DeleteSelectedAnnotations()
		{
			// Iterates over a copy, so the loop is unaffected if ToggleStore changes
			// selectedAnnotations.
			ContextScope[] annotations = new ContextScope[this.selectedAnnotations.Count];
			this.selectedAnnotations.CopyTo(annotations, 0);
			foreach (ContextScope annotation in annotations)
			{
				this.lineList.ToggleStore(annotation.CheckMemory);
			}
		}

		protected override void ConnectPath()
		{
			// The repaint in ClearSelection calls CreateGraphics, which throws on a disposed
			// control, so the selection is left as is after disposal.
			if (!this.lineList.IsDisposed)
			{
				this.ClearSelection();
			}
		}

		/// <summary>
		/// Sets Left on each horizontally movable selected annotation; BeginMove only supplies the
		/// permission checks, and the snapshot is then dropped with no move-finished event and no
		/// undo entry.
		/// </summary>
		internal void OpenDirectory(double left)
		{
			if (this.BeginMove())
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Left = left;
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Example: centerX 300 with width 100 gives Left 250.
		/// </summary>
		internal void AttachGroup(double centerX)
		{
			if (this.BeginMove())
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Left = centerX - (rectangle.Width / 2);
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Example: right 500 with width 120 gives Left 380.
		/// </summary>
		internal void RemoveResource(double right)
		{
			if (this.BeginMove())
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Left = right - rectangle.Width;
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Sets Top on each vertically movable annotation, with the same permission and snapshot
		/// handling as the horizontal version.
		/// </summary>
		internal void FormatDevice(double top)
		{
			if (this.BeginMove())
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Top = top;
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Example: centerY 400 with height 60 gives Top 370.
		/// </summary>
		internal void OpenNode(double centerY)
		{
			if (this.BeginMove())
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Top = centerY - (rectangle.Height / 2);
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Example: bottom 700 with height 50 gives Top 650.
		/// </summary>
		internal void DeleteReference(double bottom)
		{
			if (this.BeginMove())
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Top = bottom - rectangle.Height;
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Centers the union of the vertically movable annotations on the page height, keeping
		/// their relative offsets; for example, on a page 792 high with a union top of 100 and
		/// height 200, the new top is 296 and each annotation shifts by 196.
		/// </summary>
		internal void ReduceAction()
		{
			if (this.BeginMove())
			{
				double pageCenterY = this.windowSet.SortStub.Page.Height / 2;
				PdfVisualRectangle bounds = null;
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[1])
					{
						if (bounds == null)
						{
							bounds = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						}
						else
						{
							bounds.Union(annotation.CheckMemory.VisualRectangle);
						}
					}
				}

				if (bounds != null)
				{
					double top = pageCenterY - (bounds.Height / 2);
					foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
					{
						ContextScope annotation = entry.Key;
						if (((bool[])annotation.OpenDirectory)[1])
						{
							PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
							newVisualRectangle.Top = top + (newVisualRectangle.Top - bounds.Top);
							annotation.CheckMemory.VisualRectangle = newVisualRectangle;
						}
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Same as the vertical version but along the page width, with the union built from
		/// horizontally movable annotations.
		/// </summary>
		internal void AttachPane()
		{
			if (this.BeginMove())
			{
				double pageCenterX = this.windowSet.SortStub.Page.Width / 2;
				PdfVisualRectangle bounds = null;
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[0])
					{
						if (bounds == null)
						{
							bounds = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						}
						else
						{
							bounds.Union(annotation.CheckMemory.VisualRectangle);
						}
					}
				}

				if (bounds != null)
				{
					double left = pageCenterX - (bounds.Width / 2);
					foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
					{
						ContextScope annotation = entry.Key;
						if (((bool[])annotation.OpenDirectory)[0])
						{
							PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
							newVisualRectangle.Left = left + (newVisualRectangle.Left - bounds.Left);
							annotation.CheckMemory.VisualRectangle = newVisualRectangle;
						}
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Only annotations movable on both axes take part, and their union is centered on both
		/// axes at once.
		/// </summary>
		internal void ReduceDatabase()
		{
			if (this.BeginMove())
			{
				double pageCenterY = this.windowSet.SortStub.Page.Height / 2;
				double pageCenterX = this.windowSet.SortStub.Page.Width / 2;
				PdfVisualRectangle bounds = null;
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					bool[] allowMove = (bool[])annotation.OpenDirectory;
					if (allowMove[0] && allowMove[1])
					{
						if (bounds == null)
						{
							bounds = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						}
						else
						{
							bounds.Union(annotation.CheckMemory.VisualRectangle);
						}
					}
				}

				if (bounds != null)
				{
					double left = pageCenterX - (bounds.Width / 2);
					double top = pageCenterY - (bounds.Height / 2);
					foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
					{
						ContextScope annotation = entry.Key;
						bool[] allowMove = (bool[])annotation.OpenDirectory;
						if (allowMove[0] && allowMove[1])
						{
							PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
							newVisualRectangle.Left = left + (newVisualRectangle.Left - bounds.Left);
							newVisualRectangle.Top = top + (newVisualRectangle.Top - bounds.Top);
							annotation.CheckMemory.VisualRectangle = newVisualRectangle;
						}
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Spreads annotations evenly between the topmost and the bottom of the last one after
		/// sorting by Top; three or more are needed. For example, tops 0, 50 and 200, each 20 high,
		/// give a span of 220 - 60 = 160 and spacing 80, so the middle one moves to 100 and the
		/// last one stays at 200.
		/// </summary>
		internal void PublishTemplate()
		{
			if (this.BeginMove())
			{
				double totalHeight = 0;
				List<ContextScope> annotations = new List<ContextScope>();
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[1])
					{
						annotations.Add(annotation);
						// Heights come from the snapshot, which BeginMove took from the current
						// rectangles just before.
						totalHeight += entry.Value.Height;
					}
				}

				if (annotations.Count > 2)
				{
					annotations.Sort(new NodeManager.TopComparer());
					ContextScope first = annotations[0];
					ContextScope last = annotations[annotations.Count - 1];
					double spacing = ((last.CheckMemory.VisualRectangle.Top + last.CheckMemory.VisualRectangle.Height) - first.CheckMemory.VisualRectangle.Top - totalHeight) / (annotations.Count - 1);
					double top = first.CheckMemory.VisualRectangle.Top + first.CheckMemory.VisualRectangle.Height + spacing;
					for (int i = 1; i < annotations.Count; i++)
					{
						PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotations[i].CheckMemory.VisualRectangle);
						newVisualRectangle.Top = top;
						annotations[i].CheckMemory.VisualRectangle = newVisualRectangle;
						top += newVisualRectangle.Height + spacing;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Horizontal version: widths are summed, the annotations are sorted by Left, and the gaps
		/// between them are made equal.
		/// </summary>
		internal void ClosePane()
		{
			if (this.BeginMove())
			{
				double totalWidth = 0;
				List<ContextScope> annotations = new List<ContextScope>();
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.moveStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[0])
					{
						annotations.Add(annotation);
						totalWidth += entry.Value.Width;
					}
				}

				if (annotations.Count > 2)
				{
					annotations.Sort(new NodeManager.LeftComparer());
					ContextScope first = annotations[0];
					ContextScope last = annotations[annotations.Count - 1];
					double spacing = ((last.CheckMemory.VisualRectangle.Left + last.CheckMemory.VisualRectangle.Width) - first.CheckMemory.VisualRectangle.Left - totalWidth) / (annotations.Count - 1);
					double left = first.CheckMemory.VisualRectangle.Left + first.CheckMemory.VisualRectangle.Width + spacing;
					for (int i = 1; i < annotations.Count; i++)
					{
						PdfVisualRectangle newVisualRectangle = new PdfVisualRectangle(annotations[i].CheckMemory.VisualRectangle);
						newVisualRectangle.Left = left;
						annotations[i].CheckMemory.VisualRectangle = newVisualRectangle;
						left += newVisualRectangle.Width + spacing;
					}
				}

				this.moveStartRectangles.Clear();
				this.moveStartRectangles = null;
			}
		}

		/// <summary>
		/// Sets the same width on each annotation allowed to resize horizontally, then discards the
		/// snapshot; no resize events or undo are raised here.
		/// </summary>
		internal void EditPackage(double width)
		{
			if (this.BeginResizeAll(true, false))
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.resizeStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[0])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Width = width;
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.resizeStartRectangles.Clear();
				this.resizeStartRectangles = null;
			}
		}

		internal void PublishVector(double height)
		{
			if (this.BeginResizeAll(false, true))
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.resizeStartRectangles)
				{
					ContextScope annotation = entry.Key;
					if (((bool[])annotation.OpenDirectory)[1])
					{
						PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
						rectangle.Height = height;
						annotation.CheckMemory.VisualRectangle = rectangle;
					}
				}

				this.resizeStartRectangles.Clear();
				this.resizeStartRectangles = null;
			}
		}

		/// <summary>
		/// Each annotation gets whichever of the two sizes its flags allow; the rectangle is
		/// written back even when only one axis changed.
		/// </summary>
		internal void SplitStream(double width, double height)
		{
			if (this.BeginResizeAll(true, true))
			{
				foreach (KeyValuePair<ContextScope, PdfVisualRectangle> entry in this.resizeStartRectangles)
				{
					ContextScope annotation = entry.Key;
					bool[] allowResize = (bool[])annotation.OpenDirectory;
					PdfVisualRectangle rectangle = new PdfVisualRectangle(annotation.CheckMemory.VisualRectangle);
					if (allowResize[0])
					{
						rectangle.Width = width;
					}

					if (allowResize[1])
					{
						rectangle.Height = height;
					}

					annotation.CheckMemory.VisualRectangle = rectangle;
				}

				this.resizeStartRectangles.Clear();
				this.resizeStartRectangles = null;
			}
		}

		/// <summary>
		/// Orders by Top, ascending, with equal tops comparing as 0; List.Sort is not stable, so
		/// equal tops may come out in any order.
		/// </summary>
		private class TopComparer : IComparer<ContextScope>
		{
			public int Compare(ContextScope x, ContextScope y)
			{
				if (x.CheckMemory.VisualRectangle.Top < y.CheckMemory.VisualRectangle.Top)
				{
					return -1;
				}
				else if (x.CheckMemory.VisualRectangle.Top > y.CheckMemory.VisualRectangle.Top)
				{
					return 1;
				}

				return 0;
			}
		}

		/// <summary>
		/// Orders by Left, ascending, used to distribute the annotations horizontally.
		/// </summary>
		private class LeftComparer : IComparer<ContextScope>
		{
			public int Compare(ContextScope x, ContextScope y)
			{
				if (x.CheckMemory.VisualRectangle.Left < y.CheckMemory.VisualRectangle.Left)
				{
					return -1;
				}
				else if (x.CheckMemory.VisualRectangle.Left > y.CheckMemory.VisualRectangle.Left)
				{
					return 1;
				}

				return 0;
			}
		}
	}
}
