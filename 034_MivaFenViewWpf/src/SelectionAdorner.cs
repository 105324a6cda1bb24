/*
 * Overlays a selected annotation view with a move thumb and up to eight resize handles. The move
 * thumb covers the annotation plus a margin, and each handle appears only when its bit is set in a
 * mask. Dragging any thumb sends begin, delta and end calls to the viewer's active interaction
 * handler, used as an AnnotationEditAssistant. Start and end points are taken from screen
 * coordinates back into viewer coordinates with PointFromScreenEx. Hovering shows a tooltip made
 * by the annotation view, and a right click may show the default context menu and then raises the
 * viewer's annotation context menu event. DetachHandlers removes the event wiring that
 * CreateThumbs adds.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents annotation selection visual.
	/// </summary>
	internal class SelectionAdorner : Adorner
	{
		#region Constructors & Destructor.

		/// <summary>
		/// Initializes instance of the SelectionAdorner class.
		/// </summary>
		/// <param name="annotationView">PdfAnnotationView object.</param>
		/// <param name="resizableMask">Mask of the handles that can be used for resizing.</param>
		/// <param name="skipFirstMouseUp">Set when the adorner is made by a mouse press whose release must not count as a click.</param>
		internal SelectionAdorner(AnnotationView annotationView, int resizableMask, bool skipFirstMouseUp)
			: base(annotationView)
		{
			// The mask must be set before CreateThumbs runs, because it decides which handles are
			// created. A margin of 6 is half of ThumbSize; ArrangeOverride relies on this to
			// center the edge handles.
			m_isArrangeValid = true;
			m_resizableMask = resizableMask;
			m_margin = 6;

			m_visuals = new VisualCollection(this);

			// The viewer must be a PdfDocumentView: otherwise the as-cast gives null and reading
			// the appearance throws. CreateThumbs and CreateHandleThumb are virtual and run here,
			// before any subclass constructor body.
			CreateThumbs((annotationView.Item.Viewer as PdfDocumentView).AnnotationSelectionRectangleAppearance, skipFirstMouseUp);
			// With a zero delay, the tooltip assigned in OnMouseEnter appears as soon as the
			// pointer rests on the adorner.
			ToolTipService.SetInitialShowDelay(this, 0);
		}

		#endregion

		#region Properties.

		internal int ResizableMask
		{
			get
			{
				return m_resizableMask;
			}

			// Thumbs are created only in the constructor, so a new mask does not add or remove
			// any. ArrangeOverride reads the current mask and arranges the thumb for each bit that
			// is set.
			set
			{
				m_resizableMask = value;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized from the left top corner.
		/// </summary>
		internal bool HasLeftTopHandle
		{
			get
			{
				// Each Has property tests one bit of the mask. With AllResizableMask (255) all
				// eight are true; with 136 (128 + 8) only the left-top and right-bottom handles
				// exist.
				return (m_resizableMask & IsMovableMask) == IsMovableMask;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized.
		/// </summary>
		internal bool HasTopHandle
		{
			get
			{
				return (m_resizableMask & IsResizableHeightMask) == IsResizableHeightMask;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized.
		/// </summary>
		internal bool HasRightTopHandle
		{
			get
			{
				return (m_resizableMask & IsResizableHeightTopMask) == IsResizableHeightTopMask;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized.
		/// </summary>
		internal bool HasRightHandle
		{
			get
			{
				return (m_resizableMask & IsResizableWidthMask) == IsResizableWidthMask;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized.
		/// </summary>
		internal bool HasRightBottomHandle
		{
			get
			{
				return (m_resizableMask & IsResizableRightMask) == IsResizableRightMask;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized.
		/// </summary>
		internal bool HasBottomHandle
		{
			get
			{
				return (m_resizableMask & IsResizableBottomMask) == IsResizableBottomMask;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized.
		/// </summary>
		internal bool HasLeftBottomHandle
		{
			get
			{
				return (m_resizableMask & IsResizableLeftBottomMask) == IsResizableLeftBottomMask;
			}
		}

		/// <summary>
		/// Gets value that indicates that it can be resized.
		/// </summary>
		internal bool HasLeftHandle
		{
			get
			{
				return (m_resizableMask & IsResizableLeftMask) == IsResizableLeftMask;
			}
		}

		internal int Margin
		{
			get
			{
				return m_margin;
			}
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return m_visuals.Count;
			}
		}

		#endregion

		#region Methods.

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);

			// The tooltip is built anew from the annotation element on each entry, and
			// OnMouseLeave clears it.
			AnnotationView annotationView = this.AdornedElement as AnnotationView;
			this.ToolTip = annotationView.CreateToolTip(annotationView.Item as AnnotationElement);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			this.ToolTip = null;
		}

		internal virtual Thumb CreateHandleThumb(PathVisualAppearance annotationSelectionRectangleAppearance)
		{
			// The base class uses a plain Thumb, while RoundHandlesSelectionAdorner returns a
			// RoundHandleThumb. CreateThumbs calls this during construction, once per handle whose
			// bit is set.
			return new Thumb();
		}

		protected virtual void CreateThumbs(PathVisualAppearance annotationSelectionRectangleAppearance, bool skipFirstMouseUp)
		{
			// Visual order follows the Add calls. The move thumb goes first, so each handle added
			// after it draws above it and is hit-tested before it where the two overlap.
			m_visuals.Clear();

			AnnotationView annotationView = this.AdornedElement as AnnotationView;

			// The move thumb is created whatever the mask holds; only the handles depend on it.
			m_moveThumb = new SelectionMoveThumb(annotationView, annotationSelectionRectangleAppearance, skipFirstMouseUp);
			m_moveThumb.Cursor = Cursors.SizeAll;
			m_moveThumb.DragStarted += new DragStartedEventHandler(MoveThumb_DragStarted);
			m_moveThumb.DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
			m_moveThumb.DragCompleted += new DragCompletedEventHandler(MoveThumb_DragCompleted);

			int moveThumbIndex = m_visuals.Add(m_moveThumb);

			if (HasLeftTopHandle)
			{
				m_leftTopThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_leftTopThumb.Cursor = Cursors.SizeNWSE;
				// The Tag carries the ResizeHandle value that the three shared ResizeHandle
				// handlers switch on, which lets every handle use the same handlers.
				m_leftTopThumb.Tag = ResizeHandle.TopLeft;
				m_leftTopThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_leftTopThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_leftTopThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int leftTopThumbIndex = m_visuals.Add(m_leftTopThumb);
			}

			if (HasTopHandle)
			{
				m_topThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_topThumb.Cursor = Cursors.SizeNS;
				m_topThumb.Tag = ResizeHandle.TopCenter;
				m_topThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_topThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_topThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int topThumbIndex = m_visuals.Add(m_topThumb);
			}

			if (HasRightTopHandle)
			{
				m_rightTopThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_rightTopThumb.Cursor = Cursors.SizeNESW;
				m_rightTopThumb.Tag = ResizeHandle.TopRight;
				m_rightTopThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_rightTopThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_rightTopThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int rightTopThumbIndex = m_visuals.Add(m_rightTopThumb);
			}

			if (HasRightHandle)
			{
				m_rightThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_rightThumb.Cursor = Cursors.SizeWE;
				m_rightThumb.Tag = ResizeHandle.RightCenter;
				m_rightThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_rightThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_rightThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int rightThumbIndex = m_visuals.Add(m_rightThumb);
			}

			if (HasRightBottomHandle)
			{
				m_rightBottomThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_rightBottomThumb.Cursor = Cursors.SizeNWSE;
				m_rightBottomThumb.Tag = ResizeHandle.BottomRight;
				m_rightBottomThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_rightBottomThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_rightBottomThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int rightBottomThumbIndex = m_visuals.Add(m_rightBottomThumb);
			}

			if (HasBottomHandle)
			{
				m_bottomThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_bottomThumb.Cursor = Cursors.SizeNS;
				m_bottomThumb.Tag = ResizeHandle.BottomCenter;
				m_bottomThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_bottomThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_bottomThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int bottomThumbIndex = m_visuals.Add(m_bottomThumb);
			}

			if (HasLeftBottomHandle)
			{
				m_leftBottomThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_leftBottomThumb.Cursor = Cursors.SizeNESW;
				m_leftBottomThumb.Tag = ResizeHandle.BottomLeft;
				m_leftBottomThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_leftBottomThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_leftBottomThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int leftBottomThumbIndex = m_visuals.Add(m_leftBottomThumb);
			}

			if (HasLeftHandle)
			{
				m_leftThumb = CreateHandleThumb(annotationSelectionRectangleAppearance);
				m_leftThumb.Cursor = Cursors.SizeWE;
				m_leftThumb.Tag = ResizeHandle.LeftCenter;
				m_leftThumb.DragStarted += new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_leftThumb.DragDelta += new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_leftThumb.DragCompleted += new DragCompletedEventHandler(ResizeHandle_DragCompleted);

				int leftThumbIndex = m_visuals.Add(m_leftThumb);
			}
		}

		/// <summary>
		/// Indices follow the order of the Add calls in CreateThumbs.
		/// </summary>
		protected override Visual GetVisualChild(int index) 
		{
			return m_visuals[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (m_isArrangeValid)
			{
				// Positions come from the annotation's DesiredSize. For a 100 by 40 annotation,
				// the move thumb spans (-6, -6) to (106, 46). Each 12-pixel corner handle sits
				// just outside its corner: left-top at (-12, -12), right-bottom at (100, 40).
				Rect adornedElementRect = new Rect(AdornedElement.DesiredSize);

				m_moveThumb.Arrange(new Rect(-m_margin, -m_margin, adornedElementRect.Width + (2 * m_margin), adornedElementRect.Height + (2 * m_margin)));

				if (HasLeftTopHandle)
				{
					m_leftTopThumb.Arrange(new Rect(-ThumbSize, -ThumbSize, ThumbSize, ThumbSize));
				}

				if (HasTopHandle)
				{

					// Subtracting m_margin, which is half of ThumbSize, centers the handle on the
					// edge. For width 100 the top handle starts at x 44 and spans 44 to 56, around
					// the middle at 50.
					m_topThumb.Arrange(new Rect((adornedElementRect.Width / 2) - m_margin, -ThumbSize, ThumbSize, ThumbSize));
				}

				if (HasRightTopHandle)
				{

					m_rightTopThumb.Arrange(new Rect(adornedElementRect.Width, -ThumbSize, ThumbSize, ThumbSize));
				}

				if (HasRightHandle)
				{

					// For height 40 the right handle spans y 14 to 26, centered on 20.
					m_rightThumb.Arrange(new Rect(adornedElementRect.Width, (adornedElementRect.Height / 2) - m_margin, ThumbSize, ThumbSize));
				}

				if (HasRightBottomHandle)
				{
					m_rightBottomThumb.Arrange(new Rect(adornedElementRect.Width, adornedElementRect.Height, ThumbSize, ThumbSize));
				}

				if (HasBottomHandle)
				{
					m_bottomThumb.Arrange(new Rect((adornedElementRect.Width / 2) - m_margin, adornedElementRect.Height, ThumbSize, ThumbSize));
				}

				if (HasLeftBottomHandle)
				{
					m_leftBottomThumb.Arrange(new Rect(-ThumbSize, adornedElementRect.Height, ThumbSize, ThumbSize));
				}

				if (HasLeftHandle)
				{
					m_leftThumb.Arrange(new Rect(-ThumbSize, (adornedElementRect.Height / 2) - m_margin, ThumbSize, ThumbSize));
				}
			}

			return base.ArrangeOverride(finalSize);
		}

		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			AnnotationView annotationView = this.AdornedElement as AnnotationView;
			// The active interaction handler must be an AnnotationEditAssistant: otherwise the
			// as-cast gives null and the call below throws.
			AnnotationEditAssistant annotationEditPanel = annotationView.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			// The move thumb's top-left corner goes to screen coordinates and back into viewer
			// coordinates, and then the press offset inside the thumb is added. For example, a
			// corner at viewer point (50, 80) with a press offset of (10, 4) gives a start point
			// of (60, 84).
			Point startOffsetPoint = m_moveThumb.PointToScreen(new Point(0, 0));
			startOffsetPoint = annotationView.Item.Viewer.PointFromScreenEx(startOffsetPoint);
			startOffsetPoint.X = startOffsetPoint.X + e.HorizontalOffset;
			startOffsetPoint.Y = startOffsetPoint.Y + e.VerticalOffset;
			bool startMove = annotationEditPanel.BeginMove(startOffsetPoint);
		}

		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			AnnotationView annotationView = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant annotationEditPanel = (annotationView.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant);

			// The Thumb's drag change is passed on as reported, with no coordinate conversion,
			// unlike the start and end points.
			annotationEditPanel.Move(e.HorizontalChange, e.VerticalChange);
		}

		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			AnnotationView annotationView = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant annotationEditPanel = annotationView.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			// The end point is the move thumb's own top-left corner in viewer coordinates, with no
			// press offset added.
			Point startOffsetPoint = m_moveThumb.PointToScreen(new Point(0, 0));
			startOffsetPoint = annotationView.Item.Viewer.PointFromScreenEx(startOffsetPoint);
			annotationEditPanel.EndMove(startOffsetPoint);
		}

		private void ResizeHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			AnnotationView annotationView = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant annotationEditPanel = annotationView.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			// The start point is built from the move thumb's corner, not the corner of the pressed
			// handle. The offset added to it is the press offset that the pressed handle reports.
			Point startOffsetPoint = m_moveThumb.PointToScreen(new Point(0, 0));
			startOffsetPoint = annotationView.Item.Viewer.PointFromScreenEx(startOffsetPoint);
			startOffsetPoint.X = startOffsetPoint.X + e.HorizontalOffset;
			startOffsetPoint.Y = startOffsetPoint.Y + e.VerticalOffset;

			// A handle whose Tag is not a ResizeHandle value would throw on this unboxing. A value
			// not listed below is ignored.
			switch ((ResizeHandle)(sender as Thumb).Tag)
			{
				case ResizeHandle.TopLeft:
					{
						annotationEditPanel.BeginTopLeftDrag(startOffsetPoint);
						break;
					}
				case ResizeHandle.TopCenter:
					{
						annotationEditPanel.BeginTopCenterDrag(startOffsetPoint);
						break;
					}
				case ResizeHandle.TopRight:
					{
						annotationEditPanel.BeginTopRightDrag(startOffsetPoint);
						break;
					}
				case ResizeHandle.RightCenter:
					{
						annotationEditPanel.BeginRightCenterDrag(startOffsetPoint);
						break;
					}
				case ResizeHandle.BottomRight:
					{
						annotationEditPanel.BeginBottomRightDrag(startOffsetPoint);
						break;
					}
				case ResizeHandle.BottomCenter:
					{
						annotationEditPanel.BeginBottomCenterDrag(startOffsetPoint);
						break;
					}
				case ResizeHandle.BottomLeft:
					{
						annotationEditPanel.BeginBottomLeftDrag(startOffsetPoint);
						break;
					}
				case ResizeHandle.LeftCenter:
					{
						annotationEditPanel.BeginLeftCenterDrag(startOffsetPoint);
						break;
					}
			}
		}

		private void ResizeHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			AnnotationView annotationView = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant annotationEditPanel = annotationView.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			// Each drag step goes to the edit method that matches the handle's Tag. The change is
			// passed on as the Thumb reports it.
			switch ((ResizeHandle)(sender as Thumb).Tag)
			{
				case ResizeHandle.TopLeft:
					{
						annotationEditPanel.DragTopLeft(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ResizeHandle.TopCenter:
					{
						annotationEditPanel.DragTopCenter(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ResizeHandle.TopRight:
					{
						annotationEditPanel.DragTopRight(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ResizeHandle.RightCenter:
					{
						annotationEditPanel.DragRightCenter(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ResizeHandle.BottomRight:
					{
						annotationEditPanel.DragBottomRight(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ResizeHandle.BottomCenter:
					{
						annotationEditPanel.DragBottomCenter(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ResizeHandle.BottomLeft:
					{
						annotationEditPanel.DragBottomLeft(e.HorizontalChange, e.VerticalChange);
						break;
					}
				case ResizeHandle.LeftCenter:
					{
						annotationEditPanel.DragLeftCenter(e.HorizontalChange, e.VerticalChange);
						break;
					}
			}
		}

		private void ResizeHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			AnnotationView annotationView = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant annotationEditPanel = annotationView.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			// As in MoveThumb_DragCompleted, the end point is the move thumb's corner, with no
			// press offset.
			Point endOffsetPoint = m_moveThumb.PointToScreen(new Point(0, 0));
			// The end point is converted with PointFromScreenEx, like the start point.
			endOffsetPoint = annotationView.Item.Viewer.PointFromScreenEx(endOffsetPoint);

			switch ((ResizeHandle)(sender as Thumb).Tag)
			{
				case ResizeHandle.TopLeft:
					{
						annotationEditPanel.EndTopLeftDrag(endOffsetPoint);
						break;
					}
				case ResizeHandle.TopCenter:
					{
						annotationEditPanel.EndTopCenterDrag(endOffsetPoint);
						break;
					}
				case ResizeHandle.TopRight:
					{
						annotationEditPanel.EndTopRightDrag(endOffsetPoint);
						break;
					}
				case ResizeHandle.RightCenter:
					{
						annotationEditPanel.EndRightCenterDrag(endOffsetPoint);
						break;
					}
				case ResizeHandle.BottomRight:
					{
						annotationEditPanel.EndBottomRightDrag(endOffsetPoint);
						break;
					}
				case ResizeHandle.BottomCenter:
					{
						annotationEditPanel.EndBottomCenterDrag(endOffsetPoint);
						break;
					}
				case ResizeHandle.BottomLeft:
					{
						annotationEditPanel.EndBottomLeftDrag(endOffsetPoint);
						break;
					}
				case ResizeHandle.LeftCenter:
					{
						annotationEditPanel.EndLeftCenterDrag(endOffsetPoint);
						break;
					}
			}
		}

		internal virtual void DetachHandlers()
		{
			// Removing with new delegate instances works, because delegates for the same method
			// and target compare equal. The move thumb always exists, so it needs no check. The
			// handles are checked for null because only those whose bits were set were created.
			m_moveThumb.DragStarted -= new DragStartedEventHandler(MoveThumb_DragStarted);
			m_moveThumb.DragDelta -= new DragDeltaEventHandler(MoveThumb_DragDelta);
			m_moveThumb.DragCompleted -= new DragCompletedEventHandler(MoveThumb_DragCompleted);

			if (m_leftTopThumb != null)
			{
				m_leftTopThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_leftTopThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_leftTopThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}

			if (m_topThumb != null)
			{
				m_topThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_topThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_topThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}

			if (m_rightTopThumb != null)
			{
				m_rightTopThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_rightTopThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_rightTopThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}

			if (m_rightThumb != null)
			{
				m_rightThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_rightThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_rightThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}

			if (m_rightBottomThumb != null)
			{
				m_rightBottomThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_rightBottomThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_rightBottomThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}

			if (m_bottomThumb != null)
			{
				m_bottomThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_bottomThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_bottomThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}

			if (m_leftBottomThumb != null)
			{
				m_leftBottomThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_leftBottomThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_leftBottomThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}

			if (m_leftThumb != null)
			{
				m_leftThumb.DragStarted -= new DragStartedEventHandler(ResizeHandle_DragStarted);
				m_leftThumb.DragDelta -= new DragDeltaEventHandler(ResizeHandle_DragDelta);
				m_leftThumb.DragCompleted -= new DragCompletedEventHandler(ResizeHandle_DragCompleted);
			}
		}

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			// The adorned element must be an AnnotationView whose Item is an AnnotationElement.
			// The only check made is whether the viewer is a PdfDocumentView.
			AnnotationView sender = this.AdornedElement as AnnotationView;
			AnnotationElement annotationView = sender.Item as AnnotationElement;
			PdfDocumentView documentView = annotationView.Viewer as PdfDocumentView;

			if (documentView != null)
			{
				// If the default menu is enabled it is shown first, and the event below is raised
				// whether or not it was shown.
				if (documentView.ShowDefaultAnnotationContextMenu)
				{
					documentView.ShowAnnotationContextMenu(annotationView.VisualAnnotation);
				}

				// The click position is taken relative to PagesView and adjusted for screen DPI.
				// ToPagePoint turns it into a page visual point, which is then converted to the
				// page's standard point. The event carries all three points and the mouse button.
				Point mouseEventPosition = e.GetPosition(documentView.PagesView);

				PdfPage page = annotationView.Page.VisualPage.Page;

				MivaFen.Graphics.PdfPoint pageVisualPoint = annotationView.Page.ToPagePoint(documentView.AdjustSizeWithScreenDpi(mouseEventPosition.X), documentView.AdjustSizeWithScreenDpi(mouseEventPosition.Y));
				MivaFen.Graphics.PdfPoint pageStandardPoint = page.ConvertVisualPointToStandardPoint(pageVisualPoint);

				PdfVisualAnnotationClickEventArgs clickArgs = new PdfVisualAnnotationClickEventArgs(annotationView.VisualAnnotation, mouseEventPosition, pageVisualPoint, pageStandardPoint, e.ChangedButton);
				documentView.RaiseAnnotationContextMenu(clickArgs);
			}
		}

		#endregion

		#region Fields.

		/// <summary>
		/// One bit per handle. The move bit 128 also enables the left-top corner handle, as
		/// HasLeftTopHandle shows.
		/// </summary>
		internal const int IsMovableMask = 128;
		internal const int IsResizableHeightMask = 64;
		internal const int IsResizableHeightTopMask = 32;
		internal const int IsResizableWidthMask = 16;
		internal const int IsResizableRightMask = 8;
		internal const int IsResizableBottomMask = 4;
		internal const int IsResizableLeftBottomMask = 2;
		internal const int IsResizableLeftMask = 1;
		/// <summary>
		/// ThumbSize is twice m_margin, which ArrangeOverride uses to center the edge handles.
		/// </summary>
		internal const int ThumbSize = 12;
		/// <summary>
		/// All eight handle bits together: 128 + 64 + 32 + 16 + 8 + 4 + 2 + 1.
		/// </summary>
		internal const int AllResizableMask = 255;
		protected VisualCollection m_visuals;
		protected Thumb m_moveThumb;
		protected Thumb m_leftTopThumb;
		protected Thumb m_topThumb;
		protected Thumb m_rightTopThumb;
		protected Thumb m_rightThumb;
		protected Thumb m_rightBottomThumb;
		protected Thumb m_bottomThumb;
		protected Thumb m_leftBottomThumb;
		protected Thumb m_leftThumb;
		/// <summary>
		/// Set to true in the constructor; ArrangeOverride places thumbs only while it is true.
		/// </summary>
		protected bool m_isArrangeValid;
		protected int m_resizableMask;
		protected int m_margin;


		#endregion
	}
}
