/*
 * Lets a user select, move, resize, align and space annotations on one page of a document view,
 * turning mouse, keyboard and command input into changes on annotation elements. The selection is
 * a list tied to a single page container. The most recently selected element is the active one,
 * and single-handle resizes act on it. Before each move or group edit, the view raises a
 * before-event per element that decides which axes may change; those flags are stored on the
 * element and start rectangles are snapshotted. Drag moves only shift on-screen canvas positions,
 * and EndMove writes the final rectangle back and submits an undo record, while handle resizes are
 * committed in EndResize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.View.Annotations;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Rubber-band selection is delegated to a helper whose rectangle decides, on mouse up, which
	/// overlays join the selection; all other operations act on the selection list.
	/// </summary>
	internal class AnnotationEditAssistant
		: AnnotationAssistant
	{

		/// <summary>
		/// Rubber-band helper that tracks the mouse and supplies, on mouse up, the page container
		/// and rectangle used to pick annotations.
		/// </summary>
		private RectangleSelectionAssistant selectionRectangle;

		/// <summary>
		/// When true, rubber-band selection picks only form widgets, and only while the view shows
		/// form fields; when false it picks only non-widget annotations while the view shows
		/// annotations.
		/// </summary>
		private bool formDesignerMode;

		/// <summary>
		/// Kept in selection order; the last entry becomes active when the active element is
		/// deselected. All entries belong to the page held in pageContainer.
		/// </summary>
		private List<AnnotationElement> selectedAnnotations;

		/// <summary>
		/// Running sums of the deltas passed to Move during one drag, taken before any clamping;
		/// EndMove commits only when either sum exceeds 0.1 and then resets both to zero.
		/// </summary>
		private double moveOffsetX;
		private double moveOffsetY;
		/// <summary>
		/// Rectangle of the active element at the start of a handle resize. Null means no resize is
		/// under way, which makes BeginResize ask for permissions again; EndResize hands it to the
		/// undo record and then clears it. PrepareResize uses it only as a scratch value.
		/// </summary>
		private PdfVisualRectangle resizeStartLocation;
		/// <summary>
		/// Start rectangles of the elements allowed to move in the current gesture, keyed by
		/// element. It is null or empty between gestures, filled by BeginMove and emptied by
		/// EndMove and by each alignment command.
		/// </summary>
		private Dictionary<AnnotationElement, PdfVisualRectangle> moveStartLocations;
		/// <summary>
		/// Same role as the move snapshot, but for the match-size commands; PrepareResize fills it
		/// with the elements allowed to resize on a requested axis.
		/// </summary>
		private Dictionary<AnnotationElement, PdfVisualRectangle> resizeStartLocations;

		internal AnnotationEditAssistant(PdfDocumentView documentView, bool designerMode)
			: base(documentView)
		{
			selectedAnnotations = new List<AnnotationElement>();
			selectionRectangle = new RectangleSelectionAssistant(documentView, documentView.AnnotationSelectionRectangleAppearance, false);
			selectionRectangle.ExtractTextOnMouse = false;
			moveOffsetX = 0;
			moveOffsetY = 0;
			formDesignerMode = designerMode;
		}

		#region alignment
		/// <summary>
		/// Sets the left edge of each horizontally movable selected element to the given value,
		/// keeping its width and vertical position. Each rectangle is copied, changed and assigned
		/// back as a whole new rectangle.
		/// </summary>
		internal void AlignLeft(double left)
		{
			// BeginMove with an empty point raises the move-starting event once per selected
			// item and records only those allowed to move. It returns false when none may, and
			// then nothing is changed.
			if (BeginMove(new Point()))
			{
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					// Index 0 of the per-item flags is the horizontal permission and index 1 the
					// vertical one, as set in BeginMove and PrepareResize.
					if (((bool[])resource.AllowedDirections)[0])
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Left = left;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				// Clearing and nulling the snapshot makes the next move or alignment raise the
				// before-move event again instead of reusing these permissions.
				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Puts the horizontal middle of each horizontally movable element on the given value; a
		/// center of 300 and a width of 100 give a new left of 300 - 50 = 250.
		/// </summary>
		internal void AlignCenter(double center)
		{
			if (BeginMove(new Point()))
			{
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if (((bool[])resource.AllowedDirections)[0])
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Left = center - location.Width / 2;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Puts the right edge of each horizontally movable element on the given value: a right of
		/// 400 and a width of 120 give a left of 280.
		/// </summary>
		internal void AlignRight(double right)
		{
			if (BeginMove(new Point()))
			{
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if (((bool[])resource.AllowedDirections)[0])
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Left = right - location.Width;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Vertical counterpart of AlignLeft: the top edge of every element allowed to move
		/// vertically is set to the given value.
		/// </summary>
		internal void AlignTop(double top)
		{
			if (BeginMove(new Point()))
			{
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if (((bool[])resource.AllowedDirections)[1])
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Top = top;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Centres each vertically movable element on the given value, using half of its own
		/// height.
		/// </summary>
		internal void AlignMiddle(double middle)
		{
			if (BeginMove(new Point()))
			{
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(1))
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Top = middle - location.Height / 2;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Puts the bottom edge (Top plus Height) of each vertically movable element on the given
		/// value.
		/// </summary>
		internal void AlignBottom(double bottom)
		{
			if (BeginMove(new Point()))
			{
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(1))
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Top = bottom - location.Height;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Moves the vertically movable elements as one block so the block is centred on half the
		/// page height, keeping their distances to each other.
		/// </summary>
		internal void CenterVertically()
		{
			if (BeginMove(new Point()))
			{
				double lXPdfPage2Center = pageContainer.VisualPage.Page.Height / 2;

				// Union of the rectangles of all vertically movable elements; it stays null if
				// none may move vertically.
				PdfVisualRectangle lXSelectionRect = null;
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(1))
					{
						if (lXSelectionRect == null)
						{
							lXSelectionRect = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						}
						else
						{
							lXSelectionRect.Union(resource.VisualAnnotation.VisualRectangle);
						}
					}
				}

				// Example: a page height of 800 and a block 200 high give a block top of 800/2 -
				// 200/2 = 300. The 0 fallback is used only when no element qualified, and then the
				// second loop changes nothing.
				double lXTop = lXSelectionRect != null ? lXPdfPage2Center - lXSelectionRect.Height / 2 : 0;

				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(1))
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						// Each element keeps its offset from the block top: an element at 150 in a
						// block starting at 100 ends at 300 + 50 = 350.
						location.Top = lXTop + (location.Top - lXSelectionRect.Top);
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}

				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Horizontal counterpart of CenterVertically: the block of horizontally movable elements
		/// is centred on half the page width, and their relative left offsets are kept.
		/// </summary>
		internal void CenterHorizontally()
		{
			if (BeginMove(new Point()))
			{
				double lXPdfPage2Center = pageContainer.VisualPage.Page.Width / 2;

				PdfVisualRectangle lXSelectionRect = null;
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(0))
					{
						if (lXSelectionRect == null)
						{
							lXSelectionRect = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						}
						else
						{
							lXSelectionRect.Union(resource.VisualAnnotation.VisualRectangle);
						}
					}
				}

				double lXLeft = lXSelectionRect != null ? lXPdfPage2Center - lXSelectionRect.Width / 2 : 0;

				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(0))
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Left = lXLeft + (location.Left - lXSelectionRect.Left);
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}

				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Centres the block of elements that may move on both axes at once; elements allowed on
		/// only one axis are left in place.
		/// </summary>
		internal void CenterHorizontallyAndVertically()
		{
			if (BeginMove(new Point()))
			{
				// The first value is half the page height and sets the block top; the second is
				// half the page width and sets the block left.
				double lXPdfPage2Center = pageContainer.VisualPage.Page.Height / 2;
				double lYPdfPage2Middle = pageContainer.VisualPage.Page.Width / 2;

				PdfVisualRectangle lXSelectionRect = null;
				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					bool[] lXAxises = (bool[])resource.AllowedDirections;
					if ((bool)((Array)resource.AllowedDirections).GetValue(0))
					{
						if ((bool)((Array)resource.AllowedDirections).GetValue(1))
						{
							if (lXSelectionRect == null)
							{
								lXSelectionRect = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
							}
							else
							{
								lXSelectionRect.Union(resource.VisualAnnotation.VisualRectangle);
							}
						}
					}
				}

				double lXLeft = lXSelectionRect != null ? lYPdfPage2Middle - lXSelectionRect.Width / 2 : 0;
				double lXTop = lXSelectionRect != null ? lXPdfPage2Center - lXSelectionRect.Height / 2 : 0;

				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					bool[] lXAxises = (bool[])resource.AllowedDirections;
					if ((bool)((Array)resource.AllowedDirections).GetValue(0) && (bool)((Array)resource.AllowedDirections).GetValue(1))
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Left = lXLeft + (location.Left - lXSelectionRect.Left);
						location.Top = lXTop + (location.Top - lXSelectionRect.Top);
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}

				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Spreads the vertically movable elements so equal gaps separate them, keeping the topmost
		/// and bottommost in place. With fewer than three such elements nothing moves, since two
		/// elements have only one gap.
		/// </summary>
		internal void SpaceEquallyOnVertical()
		{
			if (BeginMove(new Point()))
			{
				double lXTotalHeight = 0;
				List<AnnotationElement> lXAnnotations = new List<AnnotationElement>();

				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(1))
					{
						lXAnnotations.Add(resource);
						lXTotalHeight += eresource.Value.Height;
					}
				}

				if (lXAnnotations.Count > 2)
				{
					// Sorting by top decides which elements are the fixed ends; elements with
					// equal tops compare as equal and may end up in either order.
					lXAnnotations.Sort(new TopComparer());

					PdfVisualRectangle lXFirstLocation = lXAnnotations[0].VisualAnnotation.VisualRectangle;
					PdfVisualRectangle lXLastLocation = lXAnnotations[lXAnnotations.Count - 1].VisualAnnotation.VisualRectangle;

					// Gap = (span from the first top to the last bottom - the sum of the snapshot
					// heights) / (count - 1). Example: tops 0, 20 and 100 with heights of 10 each
					// give (110 - 30) / 2 = 40.
					double lXSpace = (lXLastLocation.Top + lXLastLocation.Height - lXFirstLocation.Top - lXTotalHeight) / (lXAnnotations.Count - 1);

					// The first element stays put and each following top is the previous bottom
					// plus one gap; in the example the middle element moves to 0 + 10 + 40 = 50
					// and the last lands again at 100.
					double lXTop = lXFirstLocation.Top + lXFirstLocation.Height + lXSpace;

					for (int i = 1; i < lXAnnotations.Count; i++)
					{
						PdfVisualRectangle location = new PdfVisualRectangle(lXAnnotations[i].VisualAnnotation.VisualRectangle);
						location.Top = lXTop;
						lXAnnotations[i].VisualAnnotation.VisualRectangle = location;
						lXTop += location.Height + lXSpace;
					}
				}

				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Horizontal counterpart: left-sorted elements get equal gaps while the leftmost and
		/// rightmost stay where they are; it needs more than two horizontally movable elements.
		/// </summary>
		internal void SpaceEquallyOnHorizontal()
		{
			if (BeginMove(new Point()))
			{
				double lXTotalWidth = 0;

				List<AnnotationElement> lXAnnotations = new List<AnnotationElement>();

				foreach (var eresource in moveStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(0))
					{
						lXAnnotations.Add(resource);
						lXTotalWidth += eresource.Value.Width;
					}
				}

				if (lXAnnotations.Count > 2)
				{
					lXAnnotations.Sort(new LeftComparer());

					PdfVisualRectangle lXFirstLocation = lXAnnotations[0].VisualAnnotation.VisualRectangle;
					PdfVisualRectangle lXLastLocation = lXAnnotations[lXAnnotations.Count - 1].VisualAnnotation.VisualRectangle;

					double lXSpace = (lXLastLocation.Left + lXLastLocation.Width - lXFirstLocation.Left - lXTotalWidth) / (lXAnnotations.Count - 1);
					double lXLeft = lXFirstLocation.Left + lXFirstLocation.Width + lXSpace;

					for (int i = 1; i < lXAnnotations.Count; i++)
					{
						PdfVisualRectangle location = new PdfVisualRectangle(lXAnnotations[i].VisualAnnotation.VisualRectangle);
						location.Left = lXLeft;
						lXAnnotations[i].VisualAnnotation.VisualRectangle = location;
						lXLeft += location.Width + lXSpace;
					}
				}

				moveStartLocations.Clear();
				moveStartLocations = null;
			}
		}

		/// <summary>
		/// Sets the width of each selected element whose horizontal resize is allowed; only the
		/// horizontal axis is requested, so PrepareResize admits only such elements.
		/// </summary>
		internal void MatchWidth(double width)
		{
			if (PrepareResize(true, false))
			{
				foreach (var 	eresource in 	resizeStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if (((bool[])resource.AllowedDirections)[0])
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Width = width;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				resizeStartLocations.Clear();
				resizeStartLocations = null;
			}
		}

		/// <summary>
		/// Height counterpart of MatchWidth; only elements allowed to resize vertically are
		/// admitted and changed.
		/// </summary>
		internal void MatchHeight(double height)
		{
			if (PrepareResize(false, true))
			{
				foreach (var eresource in resizeStartLocations)
				{
					AnnotationElement resource = eresource.Key;
					if ((bool)((Array)resource.AllowedDirections).GetValue(1))
					{
						PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
						location.Height = height;
						resource.VisualAnnotation.VisualRectangle = location;
					}
				}
				resizeStartLocations.Clear();
				resizeStartLocations = null;
			}
		}

		/// <summary>
		/// An element is admitted if either axis may resize, so each axis is applied on its own: an
		/// element allowed only vertical resize gets the new height and keeps its width.
		/// </summary>
		internal void MatchWidthAndHeight(double width, double height)
		{
			if (PrepareResize(true, true))
			{
				foreach (var eresource in resizeStartLocations)
				{
					AnnotationElement resource = eresource.Key;

					bool[] lXAxises = (bool[])resource.AllowedDirections;

					PdfVisualRectangle location = new PdfVisualRectangle(resource.VisualAnnotation.VisualRectangle);
					if (lXAxises[0])
					{
						location.Width = width;
					}

					if (lXAxises[1])
					{
						location.Height = height;
					}

					resource.VisualAnnotation.VisualRectangle = location;
				}
				resizeStartLocations.Clear();
				resizeStartLocations = null;
			}
		}

		#endregion alignment

		#region selection

		/// <summary>
		/// Returns the live selection list itself, so any change a caller makes to it changes the
		/// selection without raising selection events.
		/// </summary>
		internal List<AnnotationElement> InsertDomain
		{
			get { return selectedAnnotations; }
		}

		internal bool HasSelection
		{
			get { return selectedAnnotations.Count > 0; }
		}

		internal bool IsSelected(AnnotationElement annotation)
		{
			
			return selectedAnnotations.Contains(annotation);
		}

		/// <summary>
		/// Deletes the visual annotation of every selected element through the view. The selection
		/// is copied to an array first, so the loop still covers all of them if a deletion changes
		/// the list.
		/// </summary>
		private void DeleteSelectedAnnotations()
		{
			AnnotationElement[] lXAnnotations = new AnnotationElement[selectedAnnotations.Count];
			selectedAnnotations.CopyTo(lXAnnotations, 0);
			foreach (AnnotationElement lXAnnotation in lXAnnotations)
			{
				documentView.DeleteAnnotation(lXAnnotation.VisualAnnotation);
			}
		}

		/// <summary>
		/// Adds or removes one element from the selection. Selection is limited to one page: the
		/// first element sets pageContainer, and an element from another page clears the old
		/// selection before taking over.
		/// </summary>
		internal void SetSelected(AnnotationElement annotation, bool select)
		{
			if (pageContainer == null)
			{
				pageContainer = annotation.Page;
			}
			else if (pageContainer != annotation.Page)
			{
				
				ClearSelection();
				pageContainer = annotation.Page;
			}

			AnnotationView lXParent = annotation.View as AnnotationView;

			if (select)
			{
				// Only a lone selection shows resize handles: the first selected element gets its
				// resizable mask, while an element added to an existing selection gets mask 0.
				int lXConnectorAnnotationIndex = selectedAnnotations.Count > 0 ? 0 : annotation.GetResizableMask();

				lXParent.ShowSelectionAdorner( lXConnectorAnnotationIndex, true);

				// The previously active element, if it showed handles, is redrawn with mask 0, so
				// once two or more elements are selected none keeps its handles.
				if (m_ActiveAnnotation != null)
				{
					if (m_ActiveAnnotation.GetResizableMask() > 0)
					{
						(m_ActiveAnnotation.View as AnnotationView).HideSelectionAdorner();
						(m_ActiveAnnotation.View as AnnotationView).ShowSelectionAdorner(0, false);
					}
				}

				// The newest selection becomes the active element that handle resizes work on.
				selectedAnnotations.Add(annotation);
				m_ActiveAnnotation = annotation;

				documentView.RaiseAnnotationSelected(annotation.VisualAnnotation);
			}
			else
			{
				// The adorner is hidden even if the element was not selected; the deselected event
				// fires only when the element was actually in the list.
				lXParent.HideSelectionAdorner();

				if (selectedAnnotations.Remove(annotation))
				{
					documentView.RaiseAnnotationDeselected(annotation.VisualAnnotation);
				}

				if (selectedAnnotations.Count == 0)
				{
					m_ActiveAnnotation = null;
				}
				else
				{
					// When the active element is removed, the most recently selected remaining
					// element takes over.
					if (m_ActiveAnnotation == annotation)
					{
						m_ActiveAnnotation = selectedAnnotations[selectedAnnotations.Count - 1];
					}

					// When the selection is back to one element, that element gets its resize
					// handles again.
					if (selectedAnnotations.Count == 1)
					{
						(m_ActiveAnnotation.View as AnnotationView).HideSelectionAdorner();
						(m_ActiveAnnotation.View as AnnotationView).ShowSelectionAdorner(m_ActiveAnnotation.GetResizableMask(), false);
					}
				}
			}
		}

		/// <summary>
		/// Hides each adorner and raises one deselected event per element before emptying the list,
		/// so the list still holds the element while it is being reported.
		/// </summary>
		internal void ClearSelection()
		{
			int lXCount = 0;
			while (lXCount < selectedAnnotations.Count)
			{

				(selectedAnnotations[lXCount].View as AnnotationView).HideSelectionAdorner();
				documentView.RaiseAnnotationDeselected(selectedAnnotations[lXCount].VisualAnnotation);

				lXCount++;
			}
			selectedAnnotations.Clear();
			m_ActiveAnnotation = null;
		}

		/// <summary>
		/// Starts a move of the selection. Each selected element gets a before-move event carrying
		/// the mouse point in view, visual page and standard page coordinates, with its current
		/// rectangle as both old and new; handlers set the allow flags. Elements with neither axis
		/// allowed are left out.
		/// </summary>
		internal bool BeginMove(Point position)
		{
			// The snapshot is built once per gesture, or again while it is empty; later calls only
			// report whether any item may move.
			if (moveStartLocations == null || moveStartLocations.Count == 0)
			{
				moveStartLocations = new Dictionary<AnnotationElement, PdfVisualRectangle>();

				foreach (var lXSelectedAnnotation in selectedAnnotations)
				{
					// The page and the mouse conversion do not depend on the loop element, so
					// every element's event gets the same points.
					PdfPage lXPdfPage = pageContainer.VisualPage.Page;
					PdfPoint lXMouse2VisualPage = pageContainer.ToPagePoint(position.X, position.Y);

					PdfPoint lXMouse2StandardPage = lXPdfPage.ConvertVisualPointToStandardPoint(lXMouse2VisualPage);
					PdfVisualAnnotationMoveEventArgs lXMoveEventArgs = new PdfVisualAnnotationMoveEventArgs(lXSelectedAnnotation.VisualAnnotation,
								position, lXMouse2VisualPage, lXMouse2StandardPage,
								lXSelectedAnnotation.VisualAnnotation.Annotation.VisualRectangle, lXSelectedAnnotation.VisualAnnotation.Annotation.VisualRectangle);

					documentView.RaiseBeforeAnnotationMove(lXMoveEventArgs);

					if (lXMoveEventArgs.AllowHorizontalMove || lXMoveEventArgs.AllowVerticalMove)
					{
						// Flags are stored on the element as [horizontal, vertical] and read back
						// by Move, EndMove and the alignment commands.
						lXSelectedAnnotation.AllowedDirections = new bool[] {lXMoveEventArgs.AllowHorizontalMove, lXMoveEventArgs.AllowVerticalMove};
						moveStartLocations.Add(lXSelectedAnnotation, lXSelectedAnnotation.VisualAnnotation.Annotation.VisualRectangle);
					}
				}
			}

			return moveStartLocations.Count != 0;
		}

		/// <summary>
		/// Shifts the canvas position of each element in the move snapshot; the annotation
		/// rectangles are updated only in EndMove. BeginMove must have filled the snapshot first.
		/// </summary>
		internal void Move(double deltaX, double deltaY)
		{
			moveOffsetX += deltaX;
			moveOffsetY += deltaY;

			// With page restriction on, each element may shrink the deltas so that it stays inside
			// the page view, and the clamped deltas are then used for all elements, so the group
			// moves together. Example: an element at left 5 and a delta of -8 limit the delta to
			// -5 for every element.
			if (documentView.RestrictAnnotationsToVisiblePageArea)
			{
				foreach (var lXData in moveStartLocations)
				{
					double lXLeft = Canvas.GetLeft(lXData.Key.View);
					if (lXLeft + deltaX < 0)
					{
						deltaX = -lXLeft;
					}
					else if (lXLeft + lXData.Key.View.ActualWidth + deltaX > pageContainer.View.ActualWidth)
					{
						deltaX = pageContainer.View.ActualWidth - lXLeft - lXData.Key.View.ActualWidth;
					}

					double lXTop = Canvas.GetTop(lXData.Key.View);
					if (lXTop + deltaY < 0)
					{
						deltaY = -lXTop;
					}
					else if (lXTop + lXData.Key.View.ActualHeight + deltaY > pageContainer.View.ActualHeight)
					{
						deltaY = pageContainer.View.ActualHeight - lXTop - lXData.Key.View.ActualHeight;
					}
				}
			}

			foreach (var lXData in moveStartLocations)
			{
				// Each axis moves only if the before-move event allowed it, so part of a group may
				// move along one axis only.
				bool[] lXAxises = (bool[])lXData.Key.AllowedDirections;
				if (lXAxises[0])
				{
					Canvas.SetLeft(lXData.Key.View, Canvas.GetLeft(lXData.Key.View) + deltaX);
				}

				if (lXAxises[1])
				{
					Canvas.SetTop(lXData.Key.View, Canvas.GetTop(lXData.Key.View) + deltaY);
				}
			}
		}

		/// <summary>
		/// Commits a drag. If the summed movement on either axis exceeds 0.1, each moved element's
		/// canvas position is converted to page units, its Rect entry is rewritten and an
		/// after-move event reports its old and new rectangles. One undo record covering all moved
		/// elements is then submitted, while smaller drags commit nothing. The snapshot and offsets
		/// are reset at the end.
		/// </summary>
		internal void EndMove(Point position)
		{
			if (moveStartLocations != null)
			{
				if (Math.Abs(moveOffsetX) > 0.1 || Math.Abs(moveOffsetY) > 0.1)
				{
					foreach (var 	lXData in 	moveStartLocations)
					{
						PdfVisualRectangle lXOldLocation = lXData.Key.VisualAnnotation.Annotation.VisualRectangle;
						double lXLeft = Canvas.GetLeft(lXData.Key.View);
						double lXTop = Canvas.GetTop(lXData.Key.View);
						Point lXNewPosition = pageContainer.View.ToPageUnits(lXLeft, lXTop);

						// Only the position changes; width and height are kept from the rectangle
						// as it was before the move.
						PdfVisualRectangle lXNewLocation = new PdfVisualRectangle(lXNewPosition.X, lXNewPosition.Y, lXOldLocation.Width, lXOldLocation.Height);
						// Left and Top on the element are stored as the canvas values passed
						// through the view's AdjustSizeWithScreenDpi.
						lXData.Key.Left = documentView.AdjustSizeWithScreenDpi(lXLeft);
						lXData.Key.Top = documentView.AdjustSizeWithScreenDpi(lXTop);

						PdfStandardRectangle lXRectangle = lXData.Key.VisualAnnotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(lXNewLocation);

						// The Rect entry is written as [LLX, LLY, URX, URY] from the
						// standard-space rectangle converted from the new visual one.
						lXData.Key.VisualAnnotation.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] {lXRectangle.LLX, lXRectangle.LLY, lXRectangle.URX, lXRectangle.URY});
						lXData.Key.VisualAnnotation.ApplyMove(lXOldLocation, lXNewLocation);

						PdfPage lXPdfPage = pageContainer.VisualPage.Page;
						PdfPoint lXMouse2VisualPage = pageContainer.ToPagePoint(position.X, position.Y);

						PdfPoint lXMouse2StandardPage = lXPdfPage.ConvertVisualPointToStandardPoint(lXMouse2VisualPage);
						// The old rectangle in the after-move event is the snapshot from
						// BeginMove; the new one is the annotation's rectangle after ApplyMove.
						PdfVisualAnnotationMoveEventArgs lXMoveEventArgs = new PdfVisualAnnotationMoveEventArgs(lXData.Key.VisualAnnotation,
									position, lXMouse2VisualPage, lXMouse2StandardPage,
									lXData.Value, lXData.Key.VisualAnnotation.Annotation.VisualRectangle);

						documentView.RaiseAfterAnnotationMove(lXMoveEventArgs);
						// Clearing the flags marks the element as no longer taking part in a move.
						lXData.Key.AllowedDirections = null;
					}

					// The undo record needs each moved annotation's index in the page's visual
					// annotation list and its start rectangle; the rectangles are passed as the
					// change's Data.
					Dictionary<PdfVisualAnnotation, int> lXSelectedAnnotations = new Dictionary<PdfVisualAnnotation, int>();
					Dictionary<PdfVisualAnnotation, PdfVisualRectangle> lXSelectedAnnotationsRectMap = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
					foreach (var lXData in moveStartLocations)
					{
						int lXAnnotationIndex = pageContainer.VisualPage.VisualAnnotations.IndexOf(lXData.Key.VisualAnnotation);
						lXSelectedAnnotations.Add(lXData.Key.VisualAnnotation, lXAnnotationIndex);
						lXSelectedAnnotationsRectMap.Add(lXData.Key.VisualAnnotation, lXData.Value);
					}

					AnnotationChange lXTool = new AnnotationChange(DocumentChangeType.AnnotationsMoved, lXSelectedAnnotations, pageContainer.VisualPage,
						pageContainer.VisualPage.Document.Pages.IndexOf(pageContainer.VisualPage));

					lXTool.Data = lXSelectedAnnotationsRectMap;
					documentView.Document.ProcessDocumentChange(lXTool, documentView);
				}
			}
			moveStartLocations.Clear();
			moveStartLocations = null;
			moveOffsetX = 0;
			moveOffsetY = 0;
		}

		/// <summary>
		/// Submits one resize undo record for the active element, holding its index among the page
		/// container's overlays and its rectangle from before the resize. It must run before
		/// resizeStartLocation is cleared.
		/// </summary>
		private void RegisterResizeUndo()
		{
			Dictionary<PdfVisualAnnotation, int> lXAnnotationIndexMap = new Dictionary<PdfVisualAnnotation, int>()
			{
				{m_ActiveAnnotation.VisualAnnotation, pageContainer.Overlays.IndexOf(m_ActiveAnnotation)}
			};

			Dictionary<PdfVisualAnnotation, PdfVisualRectangle> lXAnnotationLocationMap = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>()
			{
				{m_ActiveAnnotation.VisualAnnotation, resizeStartLocation}
			};

			AnnotationChange lXTool = new AnnotationChange(DocumentChangeType.AnnotationsResized, lXAnnotationIndexMap, pageContainer.VisualPage,
				pageContainer.VisualPage.Document.Pages.IndexOf(pageContainer.VisualPage));

			lXTool.Data = lXAnnotationLocationMap;
			documentView.Document.ProcessDocumentChange(lXTool, documentView);
		}

		/// <summary>
		/// Adjusts a corner-drag delta to the element's aspect ratio when its visual annotation
		/// supports proportional resize; otherwise the deltas pass through unchanged. Both deltas
		/// are zeroed unless both are non-zero and their signs fit the corner: equal signs when
		/// sameDirection is true, opposite signs otherwise.
		/// </summary>
		private void KeepAspectRatio(ref double deltaX, ref double deltaY, bool sameDirection)
		{
			if (m_ActiveAnnotation.VisualAnnotation.SupportsProportionalResize)
			{
				double lXRatio = m_ActiveAnnotation.AspectRatio;

				int lXDirectionX = Math.Sign(deltaX);
				int lXDirectionY = Math.Sign(deltaY);

				double lXAbsX = Math.Abs(deltaX);
				double lXAbsY = Math.Abs(deltaY);


				deltaX = deltaY = 0;
				if (lXAbsX != 0 && lXAbsY != 0 && (sameDirection ? lXDirectionX == lXDirectionY : lXDirectionX != lXDirectionY))
				{
					// The larger movement wins, and the other is derived from the ratio taken as
					// width over height. Example: ratio 2 and equal-signed deltas (10, 3) give
					// (10, 5); deltas (4, 6) give (12, 6).
					if (lXAbsX > lXAbsY)
					{
						lXAbsY = lXAbsX / lXRatio;
					}
					else
					{
						lXAbsX = lXAbsY * lXRatio;
					}
					deltaX = lXDirectionX * lXAbsX;
					deltaY = lXDirectionY * lXAbsY;
				}
			}
		}

		#endregion selection

		#region resize

		/// <summary>
		/// Asks every selected element, through a before-resize event, whether it may resize, and
		/// keeps those allowed on a requested axis together with their start rectangles. Like
		/// BeginMove, it rebuilds only when the snapshot is null or empty, and it returns whether
		/// any element qualified.
		/// </summary>
		private bool PrepareResize(bool horizontal, bool vertical)
		{
			if (resizeStartLocations == null || resizeStartLocations.Count == 0)
			{
				resizeStartLocations = new Dictionary<AnnotationElement, PdfVisualRectangle>();

				foreach (var lXSelectedAnnotation in selectedAnnotations)
				{
					// This field is overwritten on each loop pass and cleared after the loop, so a
					// later single resize asks for its permissions again.
					resizeStartLocation = lXSelectedAnnotation.VisualAnnotation.VisualRectangle;
					PdfVisualAnnotationResizeEventArgs lXResizeEventArgs = new PdfVisualAnnotationResizeEventArgs(lXSelectedAnnotation.VisualAnnotation, resizeStartLocation, resizeStartLocation);

					documentView.RaiseBeforeAnnotationResize(lXResizeEventArgs);

					if ( (horizontal && lXResizeEventArgs.AllowHorizontalResize) ||
						(vertical && lXResizeEventArgs.AllowVerticalResize))
					{
						lXSelectedAnnotation.AllowedDirections = new bool[] {lXResizeEventArgs.AllowHorizontalResize, lXResizeEventArgs.AllowVerticalResize};
						resizeStartLocations.Add(lXSelectedAnnotation, lXSelectedAnnotation.VisualAnnotation.Annotation.VisualRectangle);
					}
				}
				resizeStartLocation = null;
			}

			return resizeStartLocations.Count != 0;
		}

		/// <summary>
		/// Starts a handle resize of the active element. The before-resize event is raised only
		/// when no resize is recorded as started, and later calls return true without asking. The
		/// result is true when either axis may resize.
		/// </summary>
		private bool BeginResize()
		{
			bool lXResult = true;
			if (resizeStartLocation == null)
			{
				resizeStartLocation = m_ActiveAnnotation.VisualAnnotation.VisualRectangle;
				PdfVisualAnnotationResizeEventArgs lXResizeEventArgs = new PdfVisualAnnotationResizeEventArgs(m_ActiveAnnotation.VisualAnnotation, resizeStartLocation, resizeStartLocation);
				documentView.RaiseBeforeAnnotationResize(lXResizeEventArgs);
				m_ActiveAnnotation.AllowedDirections = new bool[] {lXResizeEventArgs.AllowHorizontalResize, lXResizeEventArgs.AllowVerticalResize};
				lXResult = lXResizeEventArgs.AllowHorizontalResize || lXResizeEventArgs.AllowVerticalResize;
			}

			return lXResult;
		}

		/// <summary>
		/// Finishes a handle resize: the element's bounds are updated from its canvas position, its
		/// tiles are cleared and each layer is refreshed. An after-resize event then reports the
		/// start rectangle and the annotation's current rectangle.
		/// </summary>
		private void EndResize(Point position, ResizeHandle border)
		{
			double lXLeft = Canvas.GetLeft(m_ActiveAnnotation.View);
			double lXTop = Canvas.GetTop(m_ActiveAnnotation.View);
			m_ActiveAnnotation.UpdateBounds(lXLeft, lXTop);
			m_ActiveAnnotation.View.ClearTiles();

			for (int i = 0; i < m_ActiveAnnotation.LayerCount; i++)
			{
				m_ActiveAnnotation.Refresh(i);
			}

			PdfVisualAnnotationResizeEventArgs lXResizeEventArgs = new PdfVisualAnnotationResizeEventArgs(m_ActiveAnnotation.VisualAnnotation, resizeStartLocation, m_ActiveAnnotation.VisualAnnotation.Annotation.VisualRectangle);

			documentView.RaiseAfterAnnotationResize(lXResizeEventArgs);
			// The start rectangle is cleared after the undo step is recorded, since
			// RegisterResizeUndo reads this field.
			RegisterResizeUndo();
			resizeStartLocation = null;
		}

		/// <summary>
		/// Moves the left edge by delta while the right edge stays fixed, so a positive delta
		/// narrows the element. With page restriction on, the left edge cannot go below 0 and the
		/// width cannot drop under 1. Example: left 5, width 50 and delta -8 clamp to -5, giving
		/// left 0 and width 55.
		/// </summary>
		private void ResizeLeft(double delta)
		{
			double lXLeft = Canvas.GetLeft(m_ActiveAnnotation.View);

			if (documentView.RestrictAnnotationsToVisiblePageArea)
			{
				if (lXLeft + delta < 0)
				{
					delta = -lXLeft;
				}
				else if (delta > m_ActiveAnnotation.View.ActualWidth - 1)
				{
					delta = m_ActiveAnnotation.View.ActualWidth - 1;
				}
			}

			Canvas.SetLeft(m_ActiveAnnotation.View, lXLeft + delta);
			m_ActiveAnnotation.View.Width -= delta;
		}

		/// <summary>
		/// Moves the right edge by delta. With page restriction on, the width stays at least 1 and
		/// the right edge cannot pass the page view's width: left 10, width 50, page 100 and delta
		/// 60 clamp to 40.
		/// </summary>
		private void ResizeRight(double delta)
		{
			double lXLeft = Canvas.GetLeft(m_ActiveAnnotation.View);

			if (documentView.RestrictAnnotationsToVisiblePageArea)
			{
				if (m_ActiveAnnotation.View.ActualWidth + delta < 1)
				{
					delta = 1 - m_ActiveAnnotation.View.ActualWidth;
				}
				else if (lXLeft + m_ActiveAnnotation.View.ActualWidth + delta > pageContainer.View.ActualWidth)
				{
					delta = pageContainer.View.ActualWidth - lXLeft - m_ActiveAnnotation.View.ActualWidth;
				}
			}

			m_ActiveAnnotation.View.Width += delta;
		}

		/// <summary>
		/// Vertical counterpart of ResizeLeft: moves the top edge while the bottom stays fixed,
		/// clamped to top 0 and a height of at least 1 under page restriction.
		/// </summary>
		private void ResizeTop(double delta)
		{
			double lXTop = Canvas.GetTop(m_ActiveAnnotation.View);

			if (documentView.RestrictAnnotationsToVisiblePageArea)
			{
				if (lXTop + delta < 0)
				{
					delta = -lXTop;
				}
				else if (delta > m_ActiveAnnotation.View.ActualHeight - 1)
				{
					delta = m_ActiveAnnotation.View.ActualHeight - 1;
				}
			}

			Canvas.SetTop(m_ActiveAnnotation.View, lXTop + delta);
			m_ActiveAnnotation.View.Height -= delta;
		}

		/// <summary>
		/// Vertical counterpart of ResizeRight: moves the bottom edge, keeping the height at least
		/// 1 and the bottom inside the page view under page restriction.
		/// </summary>
		private void ResizeBottom(double delta)
		{
			double lXTop = Canvas.GetTop(m_ActiveAnnotation.View);

			if (documentView.RestrictAnnotationsToVisiblePageArea)
			{
				if (m_ActiveAnnotation.View.ActualHeight + delta < 1)
				{
					delta = 1 - m_ActiveAnnotation.View.ActualHeight;
				}
				else if (lXTop + m_ActiveAnnotation.View.ActualHeight + delta > pageContainer.View.ActualHeight)
				{
					delta = pageContainer.View.ActualHeight - lXTop - m_ActiveAnnotation.View.ActualHeight;
				}
			}

			m_ActiveAnnotation.View.Height += delta;
		}

		/// <summary>
		/// Each Begin...Drag must run before its Drag calls, since those read the flags that
		/// BeginResize stores on the active element.
		/// </summary>
		internal void BeginTopLeftDrag(Point position)
		{
			bool lXCanResizeObject = BeginResize();
		}

		/// <summary>
		/// Growing from the top-left handle moves both edges toward negative values, so
		/// proportional resize keeps deltas of equal sign.
		/// </summary>
		internal void DragTopLeft(double deltaX, double deltaY)
		{
			KeepAspectRatio(ref deltaX, ref deltaY, true);
			bool[] lXAxises = (bool[])m_ActiveAnnotation.AllowedDirections;
			if (lXAxises[0])
			{
				ResizeLeft(deltaX);
			}

			if (lXAxises[1])
			{
				ResizeTop(deltaY);
			}
		}

		internal void EndTopLeftDrag(Point position)
		{
			EndResize(position, ResizeHandle.TopLeft);
		}

		internal void BeginTopCenterDrag(Point position)
		{
			BeginResize();
		}

		/// <summary>
		/// Edge handles skip aspect handling and change one axis only, and only if that axis is
		/// allowed.
		/// </summary>
		internal void DragTopCenter(double deltaX, double deltaY)
		{
			if (((bool[])m_ActiveAnnotation.AllowedDirections)[1])
			{
				ResizeTop(deltaY);
			}
		}

		internal void EndTopCenterDrag(Point position)
		{
			EndResize(position, ResizeHandle.TopCenter);
		}

		internal void BeginTopRightDrag(Point position)
		{
			BeginResize();
		}

		/// <summary>
		/// At the top-right corner growing means +x and -y, hence opposite signs for proportional
		/// resize.
		/// </summary>
		internal void DragTopRight(double deltaX, double deltaY)
		{
			KeepAspectRatio(ref deltaX, ref deltaY, false);
			bool[] lXAxises = (bool[])m_ActiveAnnotation.AllowedDirections;
			if (lXAxises[0])
			{
				ResizeRight(deltaX);
			}

			if (lXAxises[1])
			{
				ResizeTop(deltaY);
			}
		}

		internal void EndTopRightDrag(Point position)
		{
			EndResize(position, ResizeHandle.TopRight);
		}

		internal void BeginRightCenterDrag(Point position)
		{
			BeginResize();
		}

		internal void DragRightCenter(double deltaX, double deltaY)
		{
			if (((bool[])m_ActiveAnnotation.AllowedDirections)[0])
			{
				ResizeRight(deltaX);
			}
		}

		internal void EndRightCenterDrag(Point position)
		{
			EndResize(position, ResizeHandle.RightCenter);
		}

		internal void BeginBottomRightDrag(Point position)
		{
			bool lXCanResizeObject = BeginResize();
		}

		/// <summary>
		/// At the bottom-right corner growing means +x and +y, so the signs must match.
		/// </summary>
		internal void DragBottomRight(double deltaX, double deltaY)
		{
			KeepAspectRatio(ref deltaX, ref deltaY, true);
			bool[] lXAxises = (bool[])m_ActiveAnnotation.AllowedDirections;
			if (lXAxises[0])
			{
				ResizeRight(deltaX);
			}

			if (lXAxises[1])
			{
				ResizeBottom(deltaY);
			}
		}

		internal void EndBottomRightDrag(Point position)
		{
			EndResize(position, ResizeHandle.BottomRight);
		}

		internal void BeginBottomCenterDrag(Point position)
		{
			bool lXCanResizeObject = BeginResize();
		}

		internal void DragBottomCenter(double deltaX, double deltaY)
		{
			if (((bool[])m_ActiveAnnotation.AllowedDirections)[1])
			{
				ResizeBottom(deltaY);
			}
		}

		internal void EndBottomCenterDrag(Point position)
		{
			EndResize(position, ResizeHandle.BottomCenter);
		}

		internal void BeginBottomLeftDrag(Point position)
		{
			bool lXCanResizeObject = BeginResize();
		}

		/// <summary>
		/// At the bottom-left corner growing means -x and +y, so proportional resize expects
		/// opposite signs.
		/// </summary>
		internal void DragBottomLeft(double deltaX, double deltaY)
		{
			KeepAspectRatio(ref deltaX, ref deltaY, false);
			bool[] lXAxises = (bool[])m_ActiveAnnotation.AllowedDirections;
			if (lXAxises[0])
			{
				ResizeLeft(deltaX);
			}

			if (lXAxises[1])
			{
				ResizeBottom(deltaY);
			}
		}

		internal void EndBottomLeftDrag(Point position)
		{
			EndResize(position, ResizeHandle.BottomLeft);
		}

		internal void BeginLeftCenterDrag(Point position)
		{
			bool lXCanResizeObject = BeginResize();
		}

		internal void DragLeftCenter(double deltaX, double deltaY)
		{
			if (((bool[])m_ActiveAnnotation.AllowedDirections)[0])
			{
				ResizeLeft(deltaX);
			}
		}

		internal void EndLeftCenterDrag(Point position)
		{
			EndResize(position, ResizeHandle.LeftCenter);
		}

		/// <summary>
		/// A line endpoint drag starts the usual resize and, if either axis is allowed, hides every
		/// child element of the annotation's panel.
		/// </summary>
		internal void BeginLineStartDrag(Point position)
		{
			if (BeginResize())
			{
				AnnotationView lXPanel = m_ActiveAnnotation.View as AnnotationView;

				for (int i = 0; i < lXPanel.Children.Count; i++)
				{
					lXPanel.Children[i].Visibility = Visibility.Hidden;
				}
			}
		}

		/// <summary>
		/// Zeroes the delta of each axis that the before-resize event did not allow for the active
		/// element.
		/// </summary>
		internal void LimitToAllowedDirections(ref double deltaX, ref double deltaY)
		{
			bool[] lXAxises = (bool[])m_ActiveAnnotation.AllowedDirections;
			if (!lXAxises[0])
			{
				deltaX = 0;
			}

			if (!lXAxises[1])
			{
				deltaY = 0;
			}
		}

		/// <summary>
		/// Line endpoint drags end like handle resizes, passing ResizeHandle.uriMap as the handle.
		/// </summary>
		internal void EndLineStartDrag(Point position)
		{
			EndResize(position, ResizeHandle.uriMap);
		}

		internal void BeginLineEndDrag(Point position)
		{
			if (BeginResize())
			{
				AnnotationView lXPanel = m_ActiveAnnotation.View as AnnotationView;

				for (int i = 0; i < lXPanel.Children.Count; i++)
				{
					lXPanel.Children[i].Visibility = Visibility.Hidden;
				}
			}
		}

		internal void EndLineEndDrag(Point position)
		{
			EndResize(position, ResizeHandle.uriMap);
		}

		/// <summary>
		/// Page navigation keys are reported as handled while doing nothing here; Delete removes
		/// the selection but still returns false.
		/// </summary>
		internal override bool OnKeyDown(KeyEventArgs e)
		{
			bool lXHandled = false;

			switch (e.Key)
			{
				case Key.PageUp:
				case Key.PageDown:
				case Key.End:
				case Key.Home:
					lXHandled = true;
					break;
				case Key.Delete:
					DeleteSelectedAnnotations();
					break;
			}
			return lXHandled;
		}

		/// <summary>
		/// Whether the mouse is handled is decided entirely by the rubber-band helper.
		/// </summary>
		internal override bool CanHandleMouse(Point position, MouseButton button)
		{
			return selectionRectangle.CanHandleMouse(position, button);
		}

		internal override void OnMouseDown(PageContainer pageView, Point viewPosition, Point pagePosition, MouseButton button)
		{
			base.OnMouseDown(pageView, viewPosition, pagePosition, button);
			selectionRectangle.OnMouseDown(pageView, viewPosition, pagePosition, button);
		}

		internal override void OnMouseMove(PageContainer pageView, Point viewPosition, Point pagePosition, MouseButton button)
		{
			base.OnMouseMove(pageView, viewPosition, pagePosition, button);
			selectionRectangle.OnMouseMove(pageView, viewPosition, pagePosition, button);
		}

		/// <summary>
		/// A mouse up replaces the selection with the overlays hit by the rubber band. The helper's
		/// page container is read before the helper handles the mouse up, so the page used is the
		/// one the band was drawn on even if that call changes it.
		/// </summary>
		internal override void OnMouseUp(PageContainer pageView, Point viewPosition, Point pagePosition, MouseButton button)
		{
			base.OnMouseUp(pageView, viewPosition, pagePosition, button);
			ClearSelection();

			var lXSelectedAnnotationIndex = selectionRectangle.PageContainer;

			selectionRectangle.OnMouseUp(pageView, viewPosition, pagePosition, button);

			if (lXSelectedAnnotationIndex != null)
			{
				Rect lXLocation = selectionRectangle.SelectionRectangle;
				for (int i = 0; i < lXSelectedAnnotationIndex.Overlays.Count; i++)
				{
					// An overlay joins only if it intersects the band, is shown, is not a reply
					// and matches the mode: widgets in designer mode with form fields shown, other
					// annotations outside designer mode with annotations shown.
					if (lXSelectedAnnotationIndex.Overlays[i].Intersects(lXLocation))
					{
						if (lXSelectedAnnotationIndex.Overlays[i].IsShown)
						{
							if (!lXSelectedAnnotationIndex.Overlays[i].IsReply)
							{
								if ((lXSelectedAnnotationIndex.Overlays[i].VisualAnnotation.Annotation.Type == PdfAnnotationType.Widget && formDesignerMode && documentView.ShowFormFields) ||
									(lXSelectedAnnotationIndex.Overlays[i].VisualAnnotation.Annotation.Type != PdfAnnotationType.Widget && !formDesignerMode && documentView.ShowAnnotations))
								{
									SetSelected(lXSelectedAnnotationIndex.Overlays[i], true);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Leaving this assistant deselects everything, raising a deselected event for each
		/// element.
		/// </summary>
		internal override void Deactivate()
		{
			base.Deactivate();
			ClearSelection();
		}

		#endregion resize

		#region TopComparer

		/// <summary>
		/// Orders elements by the ascending top of their visual rectangle for equal spacing; equal
		/// tops compare as 0.
		/// </summary>
		private class TopComparer
			: IComparer<AnnotationElement>
		{
			public int Compare(AnnotationElement x, AnnotationElement y)
			{
				if (x.VisualAnnotation.VisualRectangle.Top < y.VisualAnnotation.VisualRectangle.Top)
				{
					return -1;
				}
				else
				{
					if (x.VisualAnnotation.VisualRectangle.Top > y.VisualAnnotation.VisualRectangle.Top)
					{
						return 1;
					}
					return 0;
				}
			}
		}

		#endregion TopComparer

		#region LeftComparer

		/// <summary>
		/// Orders elements by ascending left edge, the horizontal counterpart of TopComparer.
		/// </summary>
		private class LeftComparer
			: IComparer<AnnotationElement>
		{
			public int Compare(AnnotationElement x, AnnotationElement y)
			{
				if (x.VisualAnnotation.VisualRectangle.Left < y.VisualAnnotation.VisualRectangle.Left)
				{
					return -1;
				}
				else
				{
					if (x.VisualAnnotation.VisualRectangle.Left > y.VisualAnnotation.VisualRectangle.Left)
					{
						return 1;
					}
					return 0;
				}
			}
		}

		#endregion LeftComparer
	}
}
