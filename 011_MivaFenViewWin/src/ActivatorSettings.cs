using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	using Graphics = System.Drawing.Graphics;

	// Supports actions with mouse (move and resize annotations)
	internal class ActivatorSettings : ComponentQueue
	{
		// Operation arguments
		private AssistantEditor _operation = null;
		/// <summary>
		/// Selection set shared by the gesture and alignment code; while it is non-empty the
		/// selection code keeps currentReason pointing at one member, the one whose handles are
		/// shown. ClearTemplate returns this same live set, not a copy.
		/// </summary>
		private HashSet<XmlFileSerializer> _annotations = new HashSet<XmlFileSerializer>();
		// Rectangle selection gesture.
		private CommandLoader _command;
		/// <summary>
		/// When true, only Popup-type annotations can be clicked or rubber-band selected; when
		/// false, Popup annotations are filtered out. UnregisterDomain and ClonePackage both apply
		/// this rule.
		/// </summary>
		private bool _popup = false;
		// Holds list of annotations to be realigned
		private Dictionary<XmlFileSerializer, PdfVisualRectangle> _visualRealign = null;
		// Holds list of annotations to be resized.
		private Dictionary<XmlFileSerializer, PdfVisualRectangle> _visualResize = null;
		// Holds previously used bounding rectangle for multiple annotations selection.
		private PdfVisualRectangle _boundingRectangle = null;
		// Holds previous mouse position.
		private Point _mousePosition;
		// Indicated that mouse move has been started.
		private bool _mouseMoveStarted = false;
		// Action type.
		private RegistryContext _action = RegistryContext.lastFont;
		// Holds size of current annotation.
		private int _previousHandleX = 0;
		/// <summary>
		/// Together with _previousHandleX, this receives the current control's OpenStore and
		/// ToggleOptions at the end of UnregisterDomain.
		/// </summary>
		private int _previousHandleY = 0;

		/// <summary>
		/// The popup flag sets the annotation filter for the object's whole lifetime. The
		/// rubber-band helper is built with the view's AnnotationSelectionRectangleAppearance, the
		/// same appearance whose outline width widens every repaint margin below.
		/// </summary>
		internal ActivatorSettings(PdfDocumentView documentView, bool popup)
			: base(documentView)
		{
			_popup = popup;
			_command = new CommandLoader(documentView, documentView.AnnotationSelectionRectangleAppearance, false);
			_action = RegistryContext.lastFont;
		}

		// Holds list of currently selected annotations.
		internal HashSet<XmlFileSerializer> ClearTemplate { get { return _annotations; } }

		// Mouse hover action.
		internal override bool ExtractCommand(Point position, MouseButtons button)
		{
			// Returns true for every button except the left one. The gesture methods in this class
			// also ignore non-left buttons.
			return button != MouseButtons.Left;
		}

		// Keyboard key down.
		internal override bool ShowActivity(KeyEventArgs e)
		{
			// Delete removes the selection through FreeTextFile but still returns false. Only
			// Prior, Next, End and Home make the result true.
			bool res = false;

			switch (e.KeyCode)
			{
				case Keys.Delete:
					FreeTextFile();
					break;

				case Keys.Prior:
				case Keys.Next:
				case Keys.End:
				case Keys.Home:
					res = true;
					break;
			}

			return res;
		}

		// Mouse up action.
		internal override void UnregisterDomain(DeviceDesigner canvas, Point position, MouseButtons button)
		{
			// Other buttons leave the selection, _action and _mousePosition untouched.
			if (button != MouseButtons.Left)
			{
				return;
			}

			// Is anything under mouse position ?
			XmlFileSerializer annotationControl = messageSet.ExtractView(position.X, position.Y);

			// Narrow to popup
			if (_popup && annotationControl?.GenerateBuilder.Annotation.Type != PdfAnnotationType.Popup)
			{
				// With _popup set, a hit on a non-Popup annotation counts as a click on empty
				// space. When the action is idle or move, that clears the selection and starts a
				// rubber band.
				annotationControl = null;
			}

			if (!_popup && annotationControl?.GenerateBuilder.Annotation.Type == PdfAnnotationType.Popup)
			{
				annotationControl = null;
			}

			// Annotations under mouse ?
			if (annotationControl != null)
			{
				// A hit replaces the canvas argument with the page canvas that owns the
				// annotation, so the rest of the method works on that page.
				canvas = annotationControl.SplitAssistant;
			}

			// Prevent multiple page selection.
			if ((object)versionHandle != canvas && _action == RegistryContext.lastFont)
			{
				// This runs before versionHandle is reassigned below, so the erase repaint in
				// ToggleAssembly still draws on the canvas where the old selection lives. It only
				// happens when idle; if hovering already chose a move or resize, the selection is
				// kept.
				ToggleAssembly();
			}

			if (canvas == null && _action != RegistryContext.lastFont)
			{
				// When the press hits no canvas but hovering already chose a move or resize, the
				// gesture stays on the current annotation's page.
				canvas = currentReason.SplitAssistant;
			}

			// From here versionHandle is the canvas for the whole gesture; AllocateEmulator and
			// GenerateDialog skip their gesture work when it is null.
			versionHandle = canvas;

			if (canvas != null)
			{
				// The selection changes only when idle or in move mode. A press with a handle
				// resize in _action keeps the current selection untouched.
				if (_action == RegistryContext.lastFont || _action == RegistryContext.lastPath)
				{
					if (annotationControl != null)
					{
						// Control+click toggles membership without disturbing the rest of the
						// selection. A plain click on an unselected annotation replaces the whole
						// selection. A plain click on an already selected one keeps the selection,
						// so a multi-selection can be dragged.
						if (Control.ModifierKeys.HasFlag(Keys.Control))
						{
							// Toggle annotation selection.
							if (_annotations.Contains(annotationControl))
							{
								// Remove annotation.
								_annotations.Remove(annotationControl);
								// Called with fill false, this repaints the removed annotation
								// without its frame and handles.
								ReduceToolbar(annotationControl, false, false);

								currentReason = null;

								// The handle owner becomes whichever member the HashSet enumerates
								// first, which need not be the earliest selected because HashSet
								// gives no order guarantee. Its flags are set here without a
								// repaint.
								foreach (XmlFileSerializer ctrl in _annotations)
								{
									currentReason = ctrl;
									currentReason.GenerateMenuItem = true;
									currentReason.NavigateClient = true;

									break;
								}
							}
							else
							{
								// Holds annotation that are modified by user gesture.
								if (currentReason != null)
								{
									// The previous handle owner stays selected. It is already in
									// the set, so ReduceToolbar skips BuildGroup, but its handles
									// are turned off and repainted.
									ReduceToolbar(currentReason, true, false);
								}

								// ReduceToolbar runs before Add, so its Contains check sees the
								// annotation as new and calls BuildGroup once for it.
								ReduceToolbar(annotationControl, true, true);

								bool isAdded = _annotations.Add(annotationControl);

								currentReason = annotationControl;
							}
						}
						else
						{
							// Select only one annotation.
							if (!_annotations.Contains(annotationControl))
							{
								// The old selection is erased first. The new annotation then gets
								// its frame and handles, with Add after ReduceToolbar for the same
								// Contains reason as in the Control branch.
								ToggleAssembly();

								ReduceToolbar(annotationControl, true, true);

								bool isAdded = _annotations.Add(annotationControl);

								currentReason = annotationControl;
							}
						}

						// Cursor change action if current annotation is under mouse
						if (ReferenceEquals(currentReason, annotationControl))
						{
							// This chooses move or a specific handle from the exact press point.
							// It can set _action to wrapperCount, which the operation branch below
							// tests in this same call.
							bool setActionCursorType = SetCursorType(position.X, position.Y);
						}
					}
					else
					{
						// Reset selected annotation.
						ToggleAssembly();

						// Rectangle selection or set cursor outside of move or resize area.
						_command.UnregisterDomain(versionHandle, position, button);
					}
				}

				// Resize or move operation.
				if (_action == RegistryContext.wrapperCount)
				{
					// _operation is created lazily from the current annotation at the press point.
					// It then receives the gesture's events until GenerateDialog resets it to
					// null; ChangeCommand forwards moves to it.
					if (_operation == null)
					{
						_operation = currentReason.FormatCondition(position);
					}
					_operation.UnregisterDomain(versionHandle, position, button);
				}
				// Invocation.
				_mouseMoveStarted = true;
			}

			// Save the values for cursor change if the mouse is not pressed.
			if (currentReason != null)
			{
				_previousHandleX = currentReason.OpenStore;
				_previousHandleY = currentReason.ToggleOptions;
			}

			// This is the baseline for the first delta computed by NavigateConfig.
			_mousePosition = position;
		}

		// Mouse move action.
		internal override void AllocateEmulator(DeviceDesigner canvas, Point position, MouseButtons button)
		{
			// Mouse gesture in progress.
			if (_mouseMoveStarted && versionHandle != null)
			{
				// Nothing to do if position hasn't changed.
				if (_mousePosition.Equals(position))
				{
					// A move event with an unchanged position is ignored, so no zero-delta work or
					// repaint happens.
					return;
				}

				// Do resize, move or selection and redraw canvas.
				if (_annotations.Count > 0)
				{
					// Move selected annotations.
					NavigateConfig(position, false);
				}
				else
				{
					// With nothing selected, the drag belongs to the rubber-band helper.
					_command.AllocateEmulator(versionHandle, position, button);
				}

				// Deltas are incremental because NavigateConfig subtracts this stored position. A
				// press at (100, 50), then moves to (104, 53) and (110, 53), produce shifts of (4,
				// 3) and then (6, 0).
				_mousePosition = position;

				return;
			}

			// Update cursor if inside move or resize area.
			XmlFileSerializer annotationControl = IncreaseCommand(position.X, position.Y);

			// Outside a gesture, only the cursor and _action change, ready for the next press.
			if (annotationControl != null)
			{
				if (!ReferenceEquals(annotationControl, currentReason))
				{
					// Hovering a selected annotation other than the handle owner can only move the
					// group, because handles are tested only on currentReason.
					messageSet.Cursor = Cursors.SizeAll;
					_action = RegistryContext.lastPath;

					return;
				}

				// On the handle owner, SetCursorType decides between move and a specific handle.
				bool setActionCursorType = SetCursorType(position.X, position.Y);
			}
			else
			{
				// No selected body is under the pointer, but SetCursorType still tests
				// currentReason, including its handles. The default cursor is restored only when
				// that test also finds nothing.
				if (!SetCursorType(position.X, position.Y))
				{
					messageSet.Cursor = Cursors.Default;
				}
			}
		}

		// Mouse drag action.
		internal override void GenerateDialog(DeviceDesigner canvas, Point position, MouseButtons button)
		{
			// Do move, resize or selection
			if (_mouseMoveStarted)
			{
				// Do several additional steps.
				if (versionHandle != null)
				{
					// With finished true, NavigateConfig skips its zero-delta shortcut. The final
					// commit and notifications therefore run even if the pointer did not move
					// since the last event.
					if (_annotations.Count > 0)
					{
						NavigateConfig(position, true);

						// Restore and notify annotation resize finished
						if (_action != RegistryContext.lastPath && _action != RegistryContext.lastFont)
						{
							// For handle resizes only, GenerateDockingPane is called on the
							// current control for each index below its CleanDialog count.
							for (int i = 0; i < currentReason.CleanDialog; i++)
							{
								currentReason.GenerateDockingPane(i);
							}
						}

						// Notify user for annotations moved finished
						if (_visualRealign != null)
						{
							// _visualRealign exists only if a move step ran in this gesture. Each
							// stored value is the rectangle from before the move, so DeployBitmap
							// gets both the old and the new rectangle.
							foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
							{
								PdfPage page = versionHandle.UpdatePane.Page;
								PdfPoint startPagePoint = versionHandle.ClonePackage(_mousePosition.X, _mousePosition.Y);
								PdfPoint startStandardPoint = page.ConvertVisualPointToStandardPoint(startPagePoint);
								PdfVisualAnnotationMoveEventArgs eventArgs = new PdfVisualAnnotationMoveEventArgs(item.Key.GenerateBuilder, _mousePosition, startPagePoint, startStandardPoint, item.Value, item.Key.GenerateBuilder.Annotation.VisualRectangle);
								messageSet.DeployBitmap(eventArgs);

								// The per-annotation permission flags are dropped, so the next
								// gesture asks the handlers again through PrintAspect.
								item.Key.HideMethod = null;
							}


							// Nulling the cache makes the next PrintAspect call rebuild it and
							// raise OrderRegistry again.
							_visualRealign.Clear();
							_visualRealign = null;
						}

						// Notify user for annotations resize finished
						if (_boundingRectangle != null)
						{
							// LoadResource captured _boundingRectangle at the first resize step,
							// so this event pairs the start rectangle with the final one.
							// AttachFunction has already read it inside NavigateConfig, before it
							// is cleared below.
							PdfVisualAnnotationResizeEventArgs eventArgs = new PdfVisualAnnotationResizeEventArgs(currentReason.GenerateBuilder, _boundingRectangle, currentReason.GenerateBuilder.Annotation.VisualRectangle);
							messageSet.DisableToolbar(eventArgs);
							_boundingRectangle = null;
						}
					}
					else
					{
						// With an empty selection the drag was a rubber band. ClonePackage then
						// fills the still empty set with the annotations it encloses.
						_command.GenerateDialog(versionHandle, position, button);

						Rectangle selectionRectangle = _command.DeployWindow();
						ClonePackage(selectionRectangle);
					}

					// _operation is dropped even if it was never used, so the next wrapperCount
					// press builds a new one.
					_operation = null;
				}

				// Clearing this flag returns AllocateEmulator to hover mode.
				_mouseMoveStarted = false;
			}
		}

		// Draw event
		internal override void RemoveNetwork(Graphics graphics)
		{
		}

		// Resize or move annotations depending on action (resize is default).
		private void NavigateConfig(Point newPosition, bool finished)
		{
			int moveX = newPosition.X - _mousePosition.X;
			int moveY = newPosition.Y - _mousePosition.Y;

			// With finished true this shortcut is skipped, so a final call with zero delta still
			// commits.
			if (moveX == 0 && moveY == 0 && !finished)
			{
				return;
			}

			switch (_action)
			{
				// lastPath moves the whole movable selection by the deltas.
				case RegistryContext.lastPath:
					UnregisterFunction(moveX, moveY, finished);
					break;

				// Move selected annotations.
				case RegistryContext.wrapperCount:
					// Unlike the other cases, this one receives the absolute pointer position, not
					// the delta.
					ChangeCommand(newPosition.X, newPosition.Y, finished);
					break;

				// Resize handler.
				case RegistryContext.propStoreHeader:
					// The three ViewNetwork cases move the left edge, the top-left corner and the
					// top edge. Zeroing one delta keeps the other edge where it is.
					ViewNetwork(moveX, 0, finished);
					break;

				case RegistryContext.urlHandle:
					ViewNetwork(moveX, moveY, finished);
					break;

				case RegistryContext.wrapperMap:
					ViewNetwork(0, moveY, finished);
					break;

				case RegistryContext.previousNode:
					// previousNode drags the top-right corner.
					ReduceProject(moveX, moveY, finished);
					break;

				case RegistryContext.handlerHandle:
					// The three QuoteCondition cases move the right edge, the bottom-right corner
					// and the bottom edge.
					QuoteCondition(moveX, 0, finished);
					break;

				case RegistryContext.nameHandle:
					QuoteCondition(moveX, moveY, finished);
					break;

				case RegistryContext.rootUrl:
					QuoteCondition(0, moveY, finished);
					break;

				case RegistryContext.handlerInstance:
					// handlerInstance drags the bottom-left corner.
					ReduceAssembly(moveX, moveY, finished);
					break;
			}
		}

		// Clear selection
		private void ToggleAssembly()
		{
			// Holds selected annotations.
			if (_annotations.Count > 0)
			{
				// Hide handles.
				foreach (XmlFileSerializer controlItem in _annotations)
				{
					// Both flags are cleared and ShowXmlFile undoes each annotation's selection
					// state before the shared repaint below.
					controlItem.GenerateMenuItem = false;
					controlItem.NavigateClient = false;

					// Remove selection rectangle.
					messageSet.ShowXmlFile(controlItem.GenerateBuilder);
				}

				// Draw and apply erase drawing.

				// Get drawing bounding rectangle in visual coordinates.
				Rectangle drawingRectangle = versionHandle.FreeOptions(_annotations);

				// increase drawing rectangle for maximum selection rectangle width.
				int delta = 12;

				// The margin must cover the frame and handles drawn around annotations: 12 pixels
				// plus the outline width truncated to int. An outline width of 2.5 gives delta 14,
				// so the bitmap is 28 pixels wider and taller than the bounding rectangle.
				if (messageSet.AnnotationSelectionRectangleAppearance.Outline != null)
				{
					delta = (int)messageSet.AnnotationSelectionRectangleAppearance.Outline.Width + delta;
				}

				// Create bitmap.
				using (Bitmap bitmap = new Bitmap(drawingRectangle.Width + 2 * delta, drawingRectangle.Height + 2 * delta, PixelFormat.Format32bppArgb))
				{
					// Adding the canvas offset turns the canvas-relative bounding rectangle into
					// view coordinates.
					int selectionX = versionHandle.PrintOptions + drawingRectangle.Left;
					int selectionY = versionHandle.ShowActivity + drawingRectangle.Top;

					// Draw on bitmap.
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						// Shifting the origin lets SortTemplate draw in view coordinates while the
						// pixels land in the bitmap from (delta, delta). The bitmap is then drawn
						// to the view in a single DrawImageUnscaled call.
						graphics.TranslateTransform(-selectionX + delta, -selectionY + delta);

						messageSet.SortTemplate(graphics, new Rectangle(selectionX - delta, selectionY - delta, drawingRectangle.Width + 2 * delta, drawingRectangle.Height + 2 * delta), false, null);
					}

					// Draw to screen.
					using (Graphics graphics = messageSet.CreateGraphics())
					{
						graphics.DrawImageUnscaled(bitmap, selectionX - delta, selectionY - delta);
					}
				}

				// The set is cleared only after the repaint, because FreeOptions needed the
				// members to work out the area to erase.
				_annotations.Clear();
				// This relies on currentReason being set whenever the set was non-empty.
				currentReason.NavigateClient = false;
				currentReason = null;
			}
		}

		// Add annotation to selection.
		private void ReduceToolbar(XmlFileSerializer annotationControl, bool fill, bool v)
		{
			// Draw on screen
			if (fill)
			{
				// BuildGroup is called only for annotations not yet in the set, so re-marking an
				// existing member, such as the previous handle owner, does not repeat it. Callers
				// add the annotation after this call.
				if (!_annotations.Contains(annotationControl))
				{
					messageSet.BuildGroup(annotationControl.GenerateBuilder);
				}
			}
			else
			{
				// With fill false, ShowXmlFile undoes the annotation's selection display.
				messageSet.ShowXmlFile(annotationControl.GenerateBuilder);
			}

			// fill marks membership and v marks the handle owner. SetCursorType tests handles only
			// when NavigateClient is true.
			annotationControl.GenerateMenuItem = fill;
			annotationControl.NavigateClient = v;

			int delta = 12;

			if (messageSet.AnnotationSelectionRectangleAppearance.Outline != null)
			{
				delta = (int)messageSet.AnnotationSelectionRectangleAppearance.Outline.Width + delta;
			}

			// The repaint covers only this annotation's own pixel rectangle plus the margin. Its
			// view position is the page canvas offset plus the annotation offset.
			using (Bitmap bitmap = new Bitmap(annotationControl.OpenStore + 2 * delta, annotationControl.ToggleOptions + 2 * delta, PixelFormat.Format32bppArgb))
			{
				int x = annotationControl.SplitAssistant.PrintOptions + annotationControl.PrintOptions;
				int y = annotationControl.SplitAssistant.ShowActivity + annotationControl.ShowActivity;

				// Draw on bitmap.
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

					graphics.TranslateTransform(-x + delta, -y + delta);
					messageSet.SortTemplate(graphics, new Rectangle(x - delta, y - delta, annotationControl.OpenStore + 2 * delta, annotationControl.ToggleOptions + 2 * delta), false, null);
				}

				// Draw to screen.
				using (Graphics graphics = messageSet.CreateGraphics())
				{
					graphics.DrawImageUnscaled(bitmap, x - delta, y - delta);
				}
			}
		}

		// Seletects annotations enclosed into rectangle,
		private void ClonePackage(Rectangle selectionRectangle)
		{
			// The canvas returns the controls enclosed by the rubber-band rectangle.
			List<XmlFileSerializer> selectedAnnotations = versionHandle.UnregisterOutline(selectionRectangle);

			// reduce to popup or not popup annotations
			for (int i = selectedAnnotations.Count - 1; i >= 0; i--)
			{
				// Walking backwards keeps the indices of unvisited items valid after RemoveAt.
				if (_popup && selectedAnnotations[i].GenerateBuilder.Annotation.Type != PdfAnnotationType.Popup)
				{
					selectedAnnotations.RemoveAt(i);
					continue;
				}

				if (!_popup && selectedAnnotations[i].GenerateBuilder.Annotation.Type == PdfAnnotationType.Popup)
				{
					selectedAnnotations.RemoveAt(i);
				}
			}

			// If nothing is left after filtering, nothing changes, not even a repaint.
			if (selectedAnnotations.Count > 0)
			{
				// The first enclosed annotation becomes the handle owner; the others are only
				// marked as selected.
				currentReason = selectedAnnotations[0];
				selectedAnnotations[0].NavigateClient = true;

				for (int i = 0; i < selectedAnnotations.Count; i++)
				{
					selectedAnnotations[i].GenerateMenuItem = true;
					// The set is empty on entry, because GenerateDialog calls this only when no
					// annotation was selected.
					bool res = _annotations.Add(selectedAnnotations[i]);
					messageSet.BuildGroup(selectedAnnotations[i].GenerateBuilder);
				}

				// Get drawing bounding rectangle in visual coordinates.
				Rectangle selectionBounding = versionHandle.FreeOptions(selectedAnnotations);

				// Increase selection rectangle for maximum selection rectangle width.
				int delta = 12;

				if (messageSet.AnnotationSelectionRectangleAppearance.Outline != null)
				{
					delta = (int)messageSet.AnnotationSelectionRectangleAppearance.Outline.Width + delta;
				}

				// Create bitmap.
				using (Bitmap bitmap = new Bitmap(selectionBounding.Width + 2 * delta, selectionBounding.Height + 2 * delta, PixelFormat.Format32bppArgb))
				{
					int selectionX = versionHandle.PrintOptions + selectionBounding.Left;
					int selectionY = versionHandle.ShowActivity + selectionBounding.Top;

					// Draw on bitmap.
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.TranslateTransform(-selectionX + delta, -selectionY + delta);

						messageSet.SortTemplate(graphics, new Rectangle(selectionX - delta, selectionY - delta, selectionBounding.Width + 2 * delta, selectionBounding.Height + 2 * delta), false, null);
					}

					// Draw to screen.
					using (Graphics graphics = messageSet.CreateGraphics())
					{
						graphics.DrawImageUnscaled(bitmap, selectionX - delta, selectionY - delta);
					}
				}
			}
		}

		// Searches annotation within handler areas under current point
		private XmlFileSerializer IncreaseCommand(int pointerX, int pointerY)
		{
			// Returns the first selected control whose PrintAddin test hits the point. Set
			// enumeration order decides among overlapping ones, and an empty set gives null.
			foreach (XmlFileSerializer annotationControl in _annotations)
			{
				if (annotationControl.PrintAddin(pointerX, pointerY))
				{
					return annotationControl;
				}
			}

			return null;
		}

		// Sets cursor if it is over resize or move area. 
		private bool SetCursorType(int pointerX, int pointerY)
		{
			// Without a handle owner, the cursor and _action are left untouched and the result is
			// false.
			if (currentReason == null)
			{
				return false;
			}

			// lastFont serves as the nothing-hit value. A body hit upgrades it to move, and a
			// handle hit overrides both.
			RegistryContext action = RegistryContext.lastFont;

			if (currentReason.PrintAddin(pointerX, pointerY))
			{
				action = RegistryContext.lastPath;
			}

			if (currentReason.NavigateClient)
			{
				// Handles are tested only on the handle owner. The test uses a rectangle built
				// from its UnregisterDatabase, FreeTextFile, OpenStore and ToggleOptions values.
				RegistryContext handler = currentReason.SelectProcess(pointerX, pointerY, new Rectangle(currentReason.UnregisterDatabase, currentReason.FreeTextFile, currentReason.OpenStore, currentReason.ToggleOptions));

				if (handler != RegistryContext.lastFont)
				{
					action = handler;
				}
			}

			// _action is written even when nothing is hit, which clears a stale move or resize
			// choice.
			_action = action;

			switch (action)
			{
				// The cursor shapes follow the routing in NavigateConfig: edge handles get
				// single-axis arrows, and each pair of opposite corners shares a diagonal one,
				// e.g. urlHandle and nameHandle both get SizeNWSE.
				case RegistryContext.lastPath:
					messageSet.Cursor = Cursors.SizeAll;
					break;
				case RegistryContext.wrapperCount:
					messageSet.Cursor = Cursors.Arrow;
					break;
				case RegistryContext.wrapperMap:
				case RegistryContext.rootUrl:
					messageSet.Cursor = Cursors.SizeNS;
					break;
				case RegistryContext.propStoreHeader:
				case RegistryContext.handlerHandle:
					messageSet.Cursor = Cursors.SizeWE;
					break;
				case RegistryContext.urlHandle:
				case RegistryContext.nameHandle:
					messageSet.Cursor = Cursors.SizeNWSE;
					break;
				case RegistryContext.previousNode:
				case RegistryContext.handlerInstance:
					messageSet.Cursor = Cursors.SizeNESW;
					break;
			}

			// For lastFont the switch leaves the cursor unchanged; callers set the default cursor
			// themselves when this returns false.
			return action != RegistryContext.lastFont;
		}

		// Fills list of selected annotations that are allowed to move.
		private bool PrintAspect()
		{
			// The cache is built once and reused until something nulls it, so during a drag the
			// handlers are asked only at the first move step.
			if (_visualRealign == null)
			{
				_visualRealign = new Dictionary<XmlFileSerializer, PdfVisualRectangle>();

				// Initialize realign only for selected annotations.
				foreach (XmlFileSerializer item in _annotations)
				{
					PdfPage page = versionHandle.UpdatePane.Page;
					PdfPoint pagePoint = versionHandle.ClonePackage(_mousePosition.X, _mousePosition.Y);
					PdfPoint startStandardPoint = page.ConvertVisualPointToStandardPoint(pagePoint);
					// The old and new rectangles are the same here. The event is a query, and the
					// handler answers through AllowHorizontalMove and AllowVerticalMove.
					PdfVisualAnnotationMoveEventArgs eventArgs = new PdfVisualAnnotationMoveEventArgs(item.GenerateBuilder, _mousePosition, pagePoint, startStandardPoint, item.GenerateBuilder.Annotation.VisualRectangle, item.GenerateBuilder.Annotation.VisualRectangle);
					messageSet.OrderRegistry(eventArgs);

					if (eventArgs.AllowHorizontalMove || eventArgs.AllowVerticalMove)
					{
						// HideMethod stores the answer as {horizontal, vertical}. The move, align
						// and distribute code reads index 0 for left changes and index 1 for top
						// changes.
						item.HideMethod = new bool[] { eventArgs.AllowHorizontalMove, eventArgs.AllowVerticalMove };
						// The stored value is the rectangle before any change; it is later
						// reported as the old rectangle.
						_visualRealign.Add(item, item.GenerateBuilder.Annotation.VisualRectangle);
					}
				}
			}

			// Returns false when the selection is empty or every handler refused both directions.
			return _visualRealign.Count != 0;
		}

		// Calculates averall rectangle for selected annotation.
		private bool LoadResource()
		{
			bool res = true;

			if (_boundingRectangle == null)
			{
				// The first resize step records the start rectangle and asks the SearchPage
				// handlers whether width and height may change.
				_boundingRectangle = currentReason.GenerateBuilder.VisualRectangle;
				PdfVisualAnnotationResizeEventArgs eventArgs = new PdfVisualAnnotationResizeEventArgs(currentReason.GenerateBuilder, _boundingRectangle, _boundingRectangle);
				messageSet.SearchPage(eventArgs);
				currentReason.HideMethod = new bool[] { eventArgs.AllowHorizontalResize, eventArgs.AllowVerticalResize };
				// Later calls return true without asking again. If the first answer refused both
				// axes, both HideMethod flags are false, so the resize methods leave the rectangle
				// unchanged.
				res = eventArgs.AllowHorizontalResize || eventArgs.AllowVerticalResize;
			}

			return res;
		}

		// Fills list of annotations to be resized and bounding rectangle of all selected annotations.
		private bool UnregisterOutline(bool left, bool top)
		{
			// This follows the same caching pattern as PrintAspect, but for size. left requests
			// width changes and top requests height changes. An annotation is kept when its
			// handler allows at least one requested dimension.
			if (_visualResize == null)
			{
				_visualResize = new Dictionary<XmlFileSerializer, PdfVisualRectangle>();

				// Initialize realign only for selected annotations.
				foreach (XmlFileSerializer item in _annotations)
				{
					// The size shouldn't be based on annotation visual rectangle. 
					// Annotations form fields may have border etc different from annotation rectangle.
					PdfVisualRectangle boundingRectangle = item.GenerateBuilder.VisualRectangle;
					// The old and new rectangles are equal; the event only collects permissions.
					PdfVisualAnnotationResizeEventArgs eventArgs = new PdfVisualAnnotationResizeEventArgs(item.GenerateBuilder, boundingRectangle, boundingRectangle);
					messageSet.SearchPage(eventArgs);

					if (left && eventArgs.AllowHorizontalResize || top && eventArgs.AllowVerticalResize)
					{
						item.HideMethod = new bool[] { eventArgs.AllowHorizontalResize, eventArgs.AllowVerticalResize };
						_visualResize.Add(item, item.GenerateBuilder.Annotation.VisualRectangle);
					}
				}
			}

			return _visualResize.Count != 0;
		}

		// Restrict move, resize if visible area limitation is present
		private int FreeOptions(int x, int moveX)
		{
			// Adds the shift, and when the view restricts annotations to the visible page area,
			// stops at the canvas left edge. With the canvas at 40, x 45 and moveX -10, the result
			// is 40, not 35.
			x += moveX;

			if (messageSet.RestrictAnnotationsToVisiblePageArea)
			{
				if (x < versionHandle.PrintOptions)
				{
					x = versionHandle.PrintOptions;
				}
			}

			return x;
		}

		// Restrict move, resize if visible area limitation is present
		private int ExitAction(int width, int moveX)
		{
			// Every caller passes a right edge here. When restricted, it is capped at canvas left
			// plus canvas width (OpenStore).
			width += moveX;

			if (messageSet.RestrictAnnotationsToVisiblePageArea)
			{
				if (width > versionHandle.PrintOptions + versionHandle.OpenStore)
				{
					width = versionHandle.PrintOptions + versionHandle.OpenStore;
				}
			}

			return width;
		}

		// Restrict move, resize if visible area limitation is present
		private int JoinFile(int y, int moveY)
		{
			// This is the top-edge counterpart of FreeOptions, clamped to the canvas top.
			y += moveY;

			if (messageSet.RestrictAnnotationsToVisiblePageArea && (y < versionHandle.ShowActivity))
			{
				y = versionHandle.ShowActivity;
			}

			return y;
		}

		// Restrict move, resize if visible area limitation is present
		private int ToggleXmlFile(int height, int moveY)
		{
			// Every caller passes a bottom edge here. When restricted, it is capped at canvas top
			// plus canvas height (ToggleOptions).
			height += moveY;

			if (messageSet.RestrictAnnotationsToVisiblePageArea)
			{
				if (height > (versionHandle.ShowActivity + versionHandle.ToggleOptions))
				{
					height = versionHandle.ShowActivity + versionHandle.ToggleOptions;
				}
			}

			return height;
		}

		// Move annotations.
		private void UnregisterFunction(int moveX, int moveY, bool finished)
		{
			// Only non-final steps build the movable set. On the final call, a null _visualRealign
			// means no move step ran, so nothing is committed or reported.
			if (!finished)
			{
				// Calculate move rectangle.
				if (!PrintAspect())
				{
					return;
				}
			}

			if (_visualRealign != null)
			{
				// This is the bounding box of the movable annotations only, relative to the
				// canvas. x, y, right and bottom are its edges in view coordinates.
				Rectangle move = versionHandle.FreeOptions(_visualRealign.Keys);
				int originalLeft = move.Left;
				int originalTop = move.Top;
				int x = versionHandle.PrintOptions + move.Left;
				int y = versionHandle.ShowActivity + move.Top;
				int right = x + move.Width;
				int bottom = y + move.Height;

				// Limit move to page size if required
				if (moveX < 0)
				{
					// Moving left clamps the new left edge, and the box X is derived from it.
					x = FreeOptions(x, moveX);
					move.X = x - versionHandle.PrintOptions;
				}

				if (moveX > 0)
				{
					// Moving right clamps the leading right edge, then derives X. With the canvas
					// at 40 and width 600, a box with left 10 and width 100 gives x 50 and right
					// 150. moveX +500 makes right 650, capped at 640, so move.X becomes 640 - 100
					// - 40 = 500 and the real shift is 490.
					right = ExitAction(right, moveX);
					move.X = right - move.Width - versionHandle.PrintOptions;
				}

				if (moveY < 0)
				{
					y = JoinFile(y, moveY);
					move.Y = y - versionHandle.ShowActivity;
				}

				if (moveY > 0)
				{
					bottom = ToggleXmlFile(bottom, moveY);
					move.Y = bottom - move.Height - versionHandle.ShowActivity;
				}

				// Move annotations in PDF.
				if (originalLeft != move.Left || originalTop != move.Top)
				{
					// Each annotation moves by the clamped shift, not the raw mouse delta, and
					// only along the axes its handler allowed.
					foreach (var item in _visualRealign)
					{
						XmlFileSerializer annotation = (XmlFileSerializer)item.Key;
						var hideMethod = (bool[])annotation.HideMethod;

						if (hideMethod[0])
						{
							annotation.PrintOptions = annotation.PrintOptions + (move.Left - originalLeft);
						}

						if (hideMethod[1])
						{
							annotation.ShowActivity = annotation.ShowActivity + (move.Top - originalTop);
						}

						PdfVisualRectangle oldRect = item.Key.GenerateBuilder.Annotation.VisualRectangle;
						// The pixel rectangle is converted to a page visual rectangle, then to
						// standard coordinates, and written straight into the /Rect entry.
						// FindSolution is then given the old and new visual rectangles.
						PdfVisualRectangle visual = versionHandle.IncreaseCommand(new Rectangle(annotation.UnregisterDatabase, annotation.FreeTextFile, annotation.OpenStore, annotation.ToggleOptions));
						PdfStandardRectangle standard = item.Key.GenerateBuilder.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visual);
						item.Key.GenerateBuilder.Annotation.CosDictionary[Core.PdfNames.Rect] = new Core.Cos.PdfCosArray(new double[] { standard.LLX, standard.LLY, standard.URX, standard.URY });
						item.Key.GenerateBuilder.FindSolution(oldRect, visual);
					}
				}

				// Per axis, x, y, right and bottom still hold one pre-move edge and one post-move
				// edge. This repaint therefore covers the union of the old and new positions,
				// which also erases the old image.
				UnregisterDatabase(x, y, right, bottom, false);

				if (finished)
				{
					// Indicate to user that annotation is moved.
					Dictionary<PdfVisualAnnotation, int> indexes = new Dictionary<PdfVisualAnnotation, int>();
					// The final step records each moved annotation's index in the page's
					// VisualAnnotations list and its pre-move rectangle. It hands both to the
					// document's FindSolution, tagged PartitionDesigner.handlerInstance.
					Dictionary<PdfVisualAnnotation, PdfVisualRectangle> annotationsArray = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();

					foreach (var item in _visualRealign)
					{
						int index = versionHandle.UpdatePane.VisualAnnotations.IndexOf(item.Key.GenerateBuilder);
						indexes.Add(item.Key.GenerateBuilder, index);
						annotationsArray.Add(item.Key.GenerateBuilder, item.Value);
					}

					// The page index comes from the pane's position in GenerateToolbar.Pages.
					PartitionLoader args = new PartitionLoader(PartitionDesigner.handlerInstance, indexes, versionHandle.UpdatePane, versionHandle.UpdatePane.GenerateToolbar.Pages.IndexOf(versionHandle.UpdatePane)) { ReduceGroup = annotationsArray };
					messageSet.Document.FindSolution(args, messageSet);
				}
			}
		}

		// Resize annotations.
		private void ChangeCommand(int shiftX, int shiftY, bool finished)
		{
			// The first step also records _boundingRectangle, later reported as the start
			// rectangle. On the final step the operation also gets GenerateDialog, and
			// AttachFunction reports the resize.
			if (!LoadResource())
			{
				return;
			}

			_operation.AllocateEmulator(versionHandle, new Point(shiftX, shiftY), MouseButtons.Left);

			if (finished)
			{
				_operation.GenerateDialog(versionHandle, new Point(shiftX, shiftY), MouseButtons.Left);
				AttachFunction();
			}
		}

		// Resize annotations using left or top resizer.
		private void ViewNetwork(int shiftX, int shiftY, bool finished)
		{
			if (!LoadResource())
			{
				return;
			}

			// With sameSign true, a left or top handle keeps the aspect ratio only when both
			// deltas share a sign (up-left or down-right).
			SplitAssistant(ref shiftX, ref shiftY, true);

			// These are the current annotation's edges in view coordinates.
			int left = versionHandle.PrintOptions + currentReason.PrintOptions;
			int top = versionHandle.ShowActivity + currentReason.ShowActivity;
			int right = left + currentReason.OpenStore;
			int bottom = top + currentReason.ToggleOptions;

			int currentLeft = left;
			int currentTop = top;

			// Limit resize to page size if required
			var hideMethod = (bool[])currentReason.HideMethod;

			if (hideMethod[0])
			{
				// When restricted, left stops at the canvas edge, and it never passes the right
				// edge, so the width cannot go negative.
				left = FreeOptions(left, shiftX);

				if (left > right)
				{
					left = right;
				}
			}

			if (hideMethod[1])
			{
				top = JoinFile(top, shiftY);

				if (top > bottom)
				{
					top = bottom;
				}
			}

			// GenerateBuilder compares against the old pixel geometry before it updates it, so it
			// must run before SaveNetwork and the repaint.
			if (left != currentLeft || top != currentTop)
			{
				GenerateBuilder(currentReason, left, top, right, bottom);
				currentReason.SaveNetwork(false);
				// The repaint uses the smaller of the old and new left and top, covering both the
				// vacated area and the newly covered one. Left moving from 200 to 180 repaints
				// from 180; moving from 200 to 220 still repaints from 200.
				UnregisterDatabase(left > currentLeft ? currentLeft : left, top > currentTop ? currentTop : top, right, bottom, true);
			}

			if (finished)
			{
				// AttachFunction reports the resize only once, on the final step.
				AttachFunction();
			}
		}

		// Resize annotations using top right resizer.
		private void ReduceProject(int shiftX, int shiftY, bool finished)
		{
			if (!LoadResource())
			{
				return;
			}

			// With sameSign false, the top-right handle keeps the aspect ratio only when the
			// deltas have opposite signs (up-right or down-left).
			SplitAssistant(ref shiftX, ref shiftY, false);

			int left = versionHandle.PrintOptions + currentReason.PrintOptions;
			int top = versionHandle.ShowActivity + currentReason.ShowActivity;
			int right = left + currentReason.OpenStore;
			int bottom = top + currentReason.ToggleOptions;

			int currentRight = right;
			int currentTop = top;

			var hideMethod = (bool[])currentReason.HideMethod;

			if (hideMethod[0])
			{
				// When restricted, right stops at the canvas right edge, and it never falls below
				// left.
				right = ExitAction(right, shiftX);

				if (right < left)
				{
					right = left;
				}
			}

			if (hideMethod[1])
			{
				top = JoinFile(top, shiftY);

				if (top > bottom)
				{
					top = bottom;
				}
			}

			if (right != currentRight || top != currentTop)
			{
				GenerateBuilder(currentReason, left, top, right, bottom);
				currentReason.SaveNetwork(false);
				// This uses the same union rule: the larger of the old and new right, and the
				// smaller of the old and new top.
				UnregisterDatabase(left, top > currentTop ? currentTop : top, right < currentRight ? currentRight : right, bottom, true);
			}

			if (finished)
			{
				AttachFunction();
			}
		}

		// Resize annotations using right or bottom resizer.
		private void QuoteCondition(int shiftX, int shiftY, bool finished)
		{
			if (!LoadResource())
			{
				return;
			}

			// sameSign is true here, because the right and bottom edges grow together when
			// dragging down-right.
			SplitAssistant(ref shiftX, ref shiftY, true);

			int left = versionHandle.PrintOptions + currentReason.PrintOptions;
			int top = versionHandle.ShowActivity + currentReason.ShowActivity;
			int right = left + currentReason.OpenStore;
			int bottom = top + currentReason.ToggleOptions;

			int currentRight = right;
			int currentBottom = bottom;

			var hideMethod = (bool[])currentReason.HideMethod;

			if (hideMethod[0])
			{
				right = ExitAction(right, shiftX);

				if (right < left)
				{
					right = left;
				}
			}

			if (hideMethod[1])
			{
				bottom = ToggleXmlFile(bottom, shiftY);

				if (bottom < top)
				{
					bottom = top;
				}
			}

			if (right != currentRight || bottom != currentBottom)
			{
				GenerateBuilder(currentReason, left, top, right, bottom);
				currentReason.SaveNetwork(false);
				// The repaint takes the larger of the old and new right and bottom, so a shrink
				// still erases the old area.
				UnregisterDatabase(left, top, right < currentRight ? currentRight : right, bottom < currentBottom ? currentBottom : bottom, true);
			}

			if (finished)
			{
				AttachFunction();
			}
		}

		// Resize annotation using bottom left resizer.
		private void ReduceAssembly(int shiftX, int shiftY, bool finished)
		{
			if (!LoadResource())
			{
				return;
			}

			// sameSign is false for the bottom-left handle.
			SplitAssistant(ref shiftX, ref shiftY, false);

			int left = versionHandle.PrintOptions + currentReason.PrintOptions;
			int top = versionHandle.ShowActivity + currentReason.ShowActivity;
			int right = left + currentReason.OpenStore;
			int bottom = top + currentReason.ToggleOptions;

			int currentLeft = left;
			int currentBottom = bottom;

			var hideMethod = (bool[])currentReason.HideMethod;

			if (hideMethod[0])
			{
				left = FreeOptions(left, shiftX);

				if (left > right)
				{
					left = right;
				}
			}

			if (hideMethod[1])
			{
				bottom = ToggleXmlFile(bottom, shiftY);

				if (bottom < top)
				{
					bottom = top;
				}
			}

			if (left != currentLeft || bottom != currentBottom)
			{
				GenerateBuilder(currentReason, left, top, right, bottom);
				currentReason.SaveNetwork(false);
				// The union here is the smaller left and the larger bottom.
				UnregisterDatabase(left > currentLeft ? currentLeft : left, top, right, bottom < currentBottom ? currentBottom : bottom, true);
			}

			if (finished)
			{
				AttachFunction();
			}
		}

		// Calculates drawing shift in case aspect ratio is preserved
		private void SplitAssistant(ref int shiftX, ref int shiftY, bool sameSign)
		{
			// Only annotations with AttachSolution set are adjusted; for all others the shifts
			// pass through unchanged.
			if (currentReason.GenerateBuilder.AttachSolution)
			{
				// Preserve aspect ratio.
				double aspectRatio = currentReason.AttachFunction;

				int signX = Math.Sign(shiftX);
				int signY = Math.Sign(shiftY);

				int moveX = Math.Abs(shiftX);
				int moveY = Math.Abs(shiftY);

				// Both shifts start at zero. A step whose signs do not fit the handle, or whose
				// deltas include a zero, therefore resizes nothing. Edge handles always pass one
				// zero delta, so they cannot resize such an annotation.
				shiftX = shiftY = 0;

				bool move = sameSign ? signX == signY : signX != signY;

				if (moveX != 0 && moveY != 0 && move)
				{
					// The larger delta drives and the other is derived with rounding. With ratio
					// 2.0, shift (10, 3) gives moveY = (int)(10 / 2.0 + 0.5) = 5, so (10, 5);
					// shift (3, 10) gives moveX = (int)(10 * 2.0 + 0.5) = 20, so (20, 10).
					if (moveX > moveY)
					{
						moveY = (int)((double)moveX / aspectRatio + 0.5);
					}
					else
					{
						moveX = (int)((double)moveY * aspectRatio + 0.5);
					}

					// The original signs are restored.
					shiftX = signX * moveX;
					shiftY = signY * moveY;
				}
			}
		}

		// Sets new location and notifies annotation about location change.
		private void GenerateBuilder(XmlFileSerializer annotationControl, int left, int top, int right, int bottom)
		{
			// Map to page.
			PdfPoint location = versionHandle.ClonePackage(left, top);
			// Both corners are mapped from view pixels to page points.
			PdfPoint size = versionHandle.ClonePackage(right, bottom);

			// keep first left or top.
			PdfVisualRectangle visual = currentReason.GenerateBuilder.Annotation.VisualRectangle;

			// Where an edge or size did not change in pixels, the exact value from the current
			// visual rectangle is kept, so the pixel-to-page round trip cannot shift the unchanged
			// side. Every caller passes currentReason, which is whose rectangle this reads.
			if (annotationControl.PrintOptions == left - versionHandle.PrintOptions)
			{
				location.X = visual.Left;
			}

			if (annotationControl.ShowActivity == top - versionHandle.ShowActivity)
			{
				location.Y = visual.Top;
			}

			// keep first width or height.
			if (annotationControl.OpenStore == right - left)
			{
				// size holds the lower-right corner, so a kept width is added to the possibly
				// adjusted location.
				size.X = location.X + visual.Width;
			}

			if (annotationControl.ToggleOptions == bottom - top)
			{
				size.Y = location.Y + visual.Height;
			}

			// Notify annotation.
			annotationControl.GenerateBuilder.SortControl = true;

			// The pixel geometry is updated only after the comparisons above, which need the old
			// values.
			annotationControl.PrintOptions = left - versionHandle.PrintOptions;
			annotationControl.ShowActivity = top - versionHandle.ShowActivity;
			annotationControl.OpenStore = right - left;
			annotationControl.ToggleOptions = bottom - top;

			PdfVisualRectangle visualRect = new PdfVisualRectangle(location.X, location.Y, size.X - location.X, size.Y - location.Y);

			// An annotation with a standard appearance and ListComponent set takes the new
			// rectangle through its VisualRectangle property. Every other annotation gets its
			// /Rect entry written directly in standard coordinates.
			if (annotationControl.GenerateBuilder.Annotation.HasStandardAppearance)
			{
				if (annotationControl.GenerateBuilder.ListComponent)
				{
					annotationControl.GenerateBuilder.Annotation.VisualRectangle = visualRect;
					return;
				}
			}

			PdfStandardRectangle standardRect = annotationControl.GenerateBuilder.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualRect);
			annotationControl.GenerateBuilder.Annotation.CosDictionary[Core.PdfNames.Rect] = new Core.Cos.PdfCosArray(new double[] { standardRect.LLX, standardRect.LLY, standardRect.URX, standardRect.URY });
		}

		// Indicate to user that annotation is moved.
		private void AttachFunction()
		{
			// Reports a finished resize to the document's FindSolution, tagged
			// PartitionDesigner.nameHandle. It passes the current annotation's index in the canvas
			// ListCondition and _boundingRectangle, the rectangle from the start of the resize.
			Dictionary<PdfVisualAnnotation, int> indexes = new Dictionary<PdfVisualAnnotation, int>()
			{
				{ currentReason.GenerateBuilder, versionHandle.ListCondition.IndexOf(currentReason) }
			};

			Dictionary<PdfVisualAnnotation, PdfVisualRectangle> annotationsArray = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>()
			{
				{ currentReason.GenerateBuilder, _boundingRectangle }
			};

			PartitionLoader args = new PartitionLoader(PartitionDesigner.nameHandle, indexes, versionHandle.UpdatePane, versionHandle.UpdatePane.GenerateToolbar.Pages.IndexOf(versionHandle.UpdatePane)) { ReduceGroup = annotationsArray };
			messageSet.Document.FindSolution(args, messageSet);
		}

		// Draw handles.
		private void UnregisterDatabase(int left, int top, int right, int bottom, bool hideRectangle)
		{
			// This is the shared repaint for move and resize. It renders the region plus a margin
			// into an off-screen bitmap, then copies the bitmap to the view in one call.
			int delta = 12;

			if (messageSet.AnnotationSelectionRectangleAppearance.Outline != null)
			{
				delta = (int)messageSet.AnnotationSelectionRectangleAppearance.Outline.Width + delta;
			}

			// Callers keep right >= left and bottom >= top, so the bitmap is at least 2 * delta
			// pixels, 24 or more, in each direction.
			using (Bitmap bitmap = new Bitmap(right - left + 2 * delta, bottom - top + 2 * delta, PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

					graphics.TranslateTransform(-left + delta, -top + delta);

					// hideRectangle and currentReason are passed on to SortTemplate; moves pass
					// false and resizes pass true.
					messageSet.SortTemplate(graphics, new Rectangle(left - delta, top - delta, right - left + 2 * delta, bottom - top + 2 * delta), hideRectangle, currentReason);
				}

				using (Graphics graphics = messageSet.CreateGraphics())
				{
					graphics.DrawImageUnscaled(bitmap, left - delta, top - delta);
				}
			}
		}

		// Delete selected annotations.
		private void FreeTextFile()
		{
			// The selection is copied first so the loop keeps working if PublishView changes
			// _annotations; changing a HashSet while enumerating it throws.
			XmlFileSerializer[] annotations = new XmlFileSerializer[_annotations.Count];
			_annotations.CopyTo(annotations, 0);

			// Remove selected annotations from page.
			foreach (var item in annotations)
			{
				messageSet.PublishView(item.GenerateBuilder);
			}
		}

		// Clean up.
		protected override void TestEditor()
		{
			// ToggleAssembly's erase repaint draws on the view, so it is skipped once the view is
			// disposed.
			if (!messageSet.IsDisposed)
			{
				ToggleAssembly();
			}
		}

		internal void GenerateMenuItem(double x)
		{
			// Like every align method below, this builds the move permission cache, changes only
			// the permitted axis, then discards the cache so the next command asks the handlers
			// again. Here every horizontally movable annotation gets x as its left edge.
			if (PrintAspect())
			{
				// Update visual rectangle left for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[0])
					{
						// The rectangle is copied, edited and assigned back through the
						// VisualRectangle setter.
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						rect.Left = x;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void NavigateClient(double newLeft)
		{
			if (PrintAspect())
			{
				// Update visual rectangle left for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[0])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						// This centers each annotation horizontally on newLeft: width 80 and
						// newLeft 300 give left 260.
						rect.Left = newLeft - rect.Width / 2.0;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void HideMethod(double left)
		{
			if (PrintAspect())
			{
				// Update visual rectangle left for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[0])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						// This aligns right edges at left: width 80 and left 300 give left 220.
						rect.Left = left - rect.Width;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void SaveNetwork(double y)
		{
			// This sets the top edge to y for every vertically movable annotation.
			if (PrintAspect())
			{
				// Update visual rectangle top for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[1])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						rect.Top = y;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void CheckOutline(double newTop)
		{
			if (PrintAspect())
			{
				// Update visual rectangle top for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[1])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						// This centers each annotation vertically on newTop: height 40 and newTop
						// 300 give top 280.
						rect.Top = newTop - rect.Height / 2.0;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void ChangePackage(double newTop)
		{
			if (PrintAspect())
			{
				// Update visual rectangle top for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[1])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						// This aligns bottom edges at newTop: height 40 and newTop 300 give top
						// 260.
						rect.Top = newTop - rect.Height;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void ChangeDrive()
		{
			if (PrintAspect())
			{
				// Find central point.
				double docMiddle = versionHandle.UpdatePane.Page.Height / 2.0;

				// Find selection rectangle.
				PdfVisualRectangle union = null;

				// The union covers only vertically movable annotations, so fixed ones do not
				// affect the centering.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[1])
					{
						if (union == null)
						{
							union = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						}
						else
						{
							union.Union(annotation.GenerateBuilder.VisualRectangle);
						}
					}
				}

				// With no vertically movable annotation, the cache is discarded and nothing moves.
				if (union == null)
				{
					_visualRealign.Clear();
					_visualRealign = null;
					return;
				}

				// Find top offset.
				double top = docMiddle - union.Height / 2.0;

				// Update visual rectangle top for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[1])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						// The group moves as one block and keeps its internal offsets. Page height
						// 800 and a union with top 100 and height 200 give top 300, so an
						// annotation at 150 ends at 350.
						rect.Top = top + (rect.Top - union.Top);
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void GenerateDockingPane()
		{
			if (PrintAspect())
			{
				// Find central point.
				double docMiddle = versionHandle.UpdatePane.Page.Width / 2.0;

				// Find selection rectangle.
				PdfVisualRectangle union = null;

				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[0])
					{
						if (union == null)
						{
							union = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						}
						else
						{
							union.Union(annotation.GenerateBuilder.VisualRectangle);
						}
					}
				}

				if (union == null)
				{
					_visualRealign.Clear();
					_visualRealign = null;
					return;
				}

				// Find left offset.
				double left = docMiddle - union.Width / 2.0;

				// Update visual rectangle left for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[0])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						// This is the horizontal counterpart, using the page width. Page width 600
						// and a union with left 50 and width 100 give left 250, so an annotation
						// at 80 ends at 280.
						rect.Left = left + (rect.Left - union.Left);
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void PrintBuilder()
		{
			if (PrintAspect())
			{
				// Find central point.
				double docMiddleHeight = versionHandle.UpdatePane.Page.Height / 2.0;
				double docMiddleWidth = versionHandle.UpdatePane.Page.Width / 2.0;

				// Find selection rectangle.
				PdfVisualRectangle union = null;

				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					// Only annotations movable on both axes take part, both in the union and in
					// the move.
					if (moveArray[0] && moveArray[1])
					{
						if (union == null)
						{
							union = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						}
						else
						{
							union.Union(annotation.GenerateBuilder.VisualRectangle);
						}
					}
				}

				if (union == null)
				{
					_visualRealign.Clear();
					_visualRealign = null;
					return;
				}

				// Find left and top offset.
				double left = docMiddleWidth - union.Width / 2.0;
				double top = docMiddleHeight - union.Height / 2.0;

				// Update visual rectangle top and left for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[0] && moveArray[1])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						rect.Left = left + (rect.Left - union.Left);
						rect.Top = top + (rect.Top - union.Top);
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void CheckToolbox()
		{
			if (PrintAspect())
			{
				// Find grand height.
				double grandHeight = 0;
				List<XmlFileSerializer> annotations = new List<XmlFileSerializer>();

				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[1])
					{
						annotations.Add(annotation);
						// Heights are summed from the start rectangles stored in _visualRealign.
						grandHeight += item.Value.Height;
					}
				}

				// With two or fewer annotations there is nothing between the end ones, so nothing
				// moves.
				if (annotations.Count > 2)
				{
					// Sorting by top (MenuInfo) decides which annotations are the ends.
					annotations.Sort(new MenuInfo());

					XmlFileSerializer first = annotations[0];
					XmlFileSerializer last = annotations[annotations.Count - 1];
					// The first annotation stays and the free space between the ends is split into
					// equal gaps. Tops 0, 100 and 300 with heights of 50 give a span of 350, a
					// total height of 150 and a step of (350 - 150) / 2 = 100. The middle
					// annotation moves to 150, and the last is set to 300, where it already was.
					double step = ((last.GenerateBuilder.VisualRectangle.Top + last.GenerateBuilder.VisualRectangle.Height) - first.GenerateBuilder.VisualRectangle.Top - grandHeight) / (annotations.Count - 1);
					double maxTop = first.GenerateBuilder.VisualRectangle.Top + first.GenerateBuilder.VisualRectangle.Height + step;

					for (int i = 1; i < annotations.Count; i++)
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotations[i].GenerateBuilder.VisualRectangle);
						rect.Top = maxTop;
						annotations[i].GenerateBuilder.VisualRectangle = rect;
						maxTop = maxTop + rect.Height + step;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void SplitXmlFile()
		{
			if (PrintAspect())
			{
				// Find grand height.
				double grandHeight = 0;
				List<XmlFileSerializer> annotations = new List<XmlFileSerializer>();

				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualRealign)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] moveArray = (bool[])annotation.HideMethod;

					if (moveArray[0])
					{
						annotations.Add(annotation);
						// Here grandHeight sums widths, making this the horizontal counterpart of
						// CheckToolbox.
						grandHeight += item.Value.Width;
					}
				}

				if (annotations.Count > 2)
				{
					// Sorting by left (TextFileStack) decides which annotations are the ends.
					annotations.Sort(new TextFileStack());

					XmlFileSerializer first = annotations[0];
					XmlFileSerializer last = annotations[annotations.Count - 1];
					double step = ((last.GenerateBuilder.VisualRectangle.Left + last.GenerateBuilder.VisualRectangle.Width) - first.GenerateBuilder.VisualRectangle.Left - grandHeight) / (annotations.Count - 1);
					double maxLeft = first.GenerateBuilder.VisualRectangle.Left + first.GenerateBuilder.VisualRectangle.Width + step;

					for (int i = 1; i < annotations.Count; i++)
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotations[i].GenerateBuilder.VisualRectangle);
						rect.Left = maxLeft;
						annotations[i].GenerateBuilder.VisualRectangle = rect;
						maxLeft = maxLeft + rect.Width + step;
					}
				}

				_visualRealign.Clear();
				_visualRealign = null;
			}
		}

		internal void FreeConfig(double width)
		{
			// This sets the width of every annotation whose handler allows horizontal resizing.
			// Only Width changes on the copy, and the cache is discarded afterwards.
			if (UnregisterOutline(true, false))
			{
				// Update visual rectangle width for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualResize)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] resizeArray = (bool[])annotation.HideMethod;

					if (resizeArray[0])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						rect.Width = width;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualResize.Clear();
				_visualResize = null;
			}
		}

		internal void ExitEditor(double height)
		{
			// This sets the height of every annotation whose handler allows vertical resizing,
			// then discards the cache.
			if (UnregisterOutline(false, true))
			{
				// Update visual rectangle height for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualResize)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] resizeArray = (bool[])annotation.HideMethod;

					if (resizeArray[1])
					{
						PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);
						rect.Height = height;
						annotation.GenerateBuilder.VisualRectangle = rect;
					}
				}

				_visualResize.Clear();
				_visualResize = null;
			}
		}

		internal void HideAction(double width, double height)
		{
			// An annotation allowed on only one axis keeps its other dimension, but the copy is
			// still assigned back.
			if (UnregisterOutline(true, true))
			{
				// Update visual rectangle width for all selected annotations.
				foreach (KeyValuePair<XmlFileSerializer, PdfVisualRectangle> item in _visualResize)
				{
					XmlFileSerializer annotation = item.Key;

					bool[] resizeArray = (bool[])annotation.HideMethod;
					PdfVisualRectangle rect = new PdfVisualRectangle(annotation.GenerateBuilder.VisualRectangle);

					if (resizeArray[0])
					{
						rect.Width = width;
					}

					if (resizeArray[1])
					{
						rect.Height = height;
					}

					annotation.GenerateBuilder.VisualRectangle = rect;
				}

				_visualResize.Clear();
				_visualResize = null;
			}
		}

		// Sorter for annotations based on top location.
		private class MenuInfo : IComparer<XmlFileSerializer>
		{
			public MenuInfo()
			{
			}

			public int Compare(XmlFileSerializer x, XmlFileSerializer y)
			{
				// Sorts ascending by top. Equal tops compare as 0, and List.Sort is not stable, so
				// their relative order is not guaranteed.
				if (x.GenerateBuilder.VisualRectangle.Top < y.GenerateBuilder.VisualRectangle.Top)
				{
					return -1;
				}

				if (x.GenerateBuilder.VisualRectangle.Top > y.GenerateBuilder.VisualRectangle.Top)
				{
					return 1;
				}

				return 0;
			}
		}

		// Sorter for annotations based on left location.
		private class TextFileStack : IComparer<XmlFileSerializer>
		{
			public TextFileStack()
			{
			}

			public int Compare(XmlFileSerializer x, XmlFileSerializer y)
			{
				// Sorts ascending by left, with the same tie rule as MenuInfo.
				if (x.GenerateBuilder.VisualRectangle.Left < y.GenerateBuilder.VisualRectangle.Left)
				{
					return -1;
				}

				if (x.GenerateBuilder.VisualRectangle.Left > y.GenerateBuilder.VisualRectangle.Left)
				{
					return 1;
				}

				return 0;
			}
		}
	}
}
