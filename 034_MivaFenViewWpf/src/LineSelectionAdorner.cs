using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
	// Manages creating thumbs and placing them in the adorner layer.
	internal class LineSelectionAdorner : SelectionAdorner
	{
		/// <summary>
		/// The base constructor runs before this body, so m_isArrangeValid is set to false only after
		/// the base has finished its own setup.
		/// </summary>
		internal LineSelectionAdorner(AnnotationView annotationView, int resizableMask, bool skipFirstMouseUp)

			// Invoke the base class constructor.
		: base(annotationView, resizableMask, skipFirstMouseUp)
		{
			m_isArrangeValid = false;
		}
		// Create a collection of Thumb controls to be placed in the adorner layer.
		// Creates and initializes the thumbs.
		protected override void CreateThumbs(PathVisualAppearance appearance, bool skipFirstMouseUp)
		{
			// Clear the collection of visual objects.
			this.m_visuals.Clear();

			// Get FrameworkElement that is under the adorner.
			// It is needed to bind thumb data context to it
			AnnotationView childAsFE = this.AdornedElement as AnnotationView;

			// Creates a Thumb to move
            this.m_moveThumb = new LineMoveThumb(childAsFE, appearance, skipFirstMouseUp);

			this.m_moveThumb.Cursor = Cursors.SizeAll;
			m_moveThumb.DragStarted += new DragStartedEventHandler(this.MoveThumb_DragStarted);
			m_moveThumb.DragDelta += new DragDeltaEventHandler(this.MoveThumb_DragDelta);
			m_moveThumb.DragCompleted += new DragCompletedEventHandler(this.MoveThumb_DragCompleted);
			// The move thumb is added first, so the resize handles added after it sit above it and
			// take the hit test at the corners.
			int ndxLogThumb = this.m_visuals.Add(this.m_moveThumb);

			// Creates thumb on top left adorner
            if (base.HasLeftTopHandle)
			{
                // The handle shape comes from the subclass through CreateHandleThumb, so this class
                // never needs to know whether it is drawn as an ellipse or a rectangle.
                m_leftTopThumb = CreateHandleThumb(appearance);				

				this.m_leftTopThumb.Cursor = Cursors.SizeNWSE;
				// The Tag records which end of the item the handle drives, start here and end
				// below.
				this.m_leftTopThumb.Tag = ResizeHandle.TopLeft;
				m_leftTopThumb.DragStarted += new DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
				m_leftTopThumb.DragDelta += new DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
				m_leftTopThumb.DragCompleted += new DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
				int generatedStartThumbNdx = this.m_visuals.Add(this.m_leftTopThumb);
			}

			// Creates thumb on bottom right adorner
			if (base.HasRightBottomHandle)
			{
                m_rightBottomThumb = CreateHandleThumb(appearance);				

				this.m_rightBottomThumb.Cursor = Cursors.SizeNWSE;
                this.m_rightBottomThumb.Tag = ResizeHandle.BottomRight;
                m_rightBottomThumb.DragStarted += new DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
                m_rightBottomThumb.DragDelta += new DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
                m_rightBottomThumb.DragCompleted += new DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
                int generatedEndThumbNdx = this.m_visuals.Add(this.m_rightBottomThumb);
			}
		}

		// Overriden Arrange method.
		protected override Size ArrangeOverride(Size finalSize)
		{
			// The move thumb takes its size from the element's DesiredSize, not from finalSize.
			Rect size = new Rect(this.AdornedElement.DesiredSize);

			// This cast is not checked, so the adorned element must be a LineAnnotationView or the
			// next line fails.
			LineAnnotationView indice = this.AdornedElement as LineAnnotationView;

			Point startPoint = indice.LocalStartPoint;
			Point endPoint = indice.LocalEndPoint;

			// Arrange move thumb
			LineMoveThumb moveImageLoader = this.m_moveThumb as LineMoveThumb;
			moveImageLoader.SetEndPoints(startPoint, endPoint);
			this.m_moveThumb.Arrange(new Rect(0, 0, size.Width, size.Height));

			// Both handles are arranged only when both flags are set; with only one flag set, that
			// handle is created but never arranged here.
			if (base.HasLeftTopHandle)
			{
				if (base.HasRightBottomHandle)
				{
					// Arrange adorner start thumb on the top-left corner
                    this.m_leftTopThumb.Arrange(new Rect(startPoint.X - 6, startPoint.Y - 6, 12, 12));
					// Arrange adorner end thumb on the bottom-right corner
                    this.m_rightBottomThumb.Arrange(new Rect(endPoint.X - 6, endPoint.Y - 6, 12, 12));
				}
			}

			// The base arrange still runs, so anything the base class lays out keeps its own
			// placement.
			return base.ArrangeOverride(finalSize);
		}

		// Event raised when the move thumb's drag operation is started.
		private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
			AnnotationView designerItem = this.AdornedElement as AnnotationView;

			// The position is always measured from the move thumb's origin, even in the resize
			// handlers, so every drag uses one reference point.
			Point position = this.m_moveThumb.PointToScreen(new Point(0.0, 0.0));
			// This converts the screen point back into view space with PointFromScreenEx before it
			// goes to the interaction handler.
			position = designerItem.Item.Viewer.PointFromScreenEx(position);

			// Adding the offset within the thumb gives the point where the press landed, not the
			// thumb's corner.
			position.X = position.X + e.HorizontalOffset;
			position.Y = position.Y + e.VerticalOffset;

			// The cast gives null if the active handler is some other kind, and the call below
			// would then throw.
			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			bool target = viewModel.BeginMove(position);
		}

		// Event raised while the move thumb's drag operation is ocuuring.
		private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			AnnotationEditAssistant viewModel = (this.AdornedElement as AnnotationView).Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;
			viewModel.Move(e.HorizontalChange, e.VerticalChange);
		}

		// Event raised when the move thumb's drag operation has completed.
		private void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			// UpdateCanvasEndPoints runs before the final position is read, so the handler sees the element in
			// its finished state.
			LineAnnotationView designerItem = (this.AdornedElement as LineAnnotationView);

			designerItem.UpdateCanvasEndPoints();

			Point position = this.m_moveThumb.PointToScreen(new Point(0.0, 0.0));
			position = designerItem.Item.Viewer.PointFromScreenEx(position);

			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;
			viewModel.EndMove(position);
		}

		// Event raised when the adorner's top-left resize thumb's drag operation is started.
		private void ResizeStartHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			LineAnnotationView designerItem = this.AdornedElement as LineAnnotationView;
			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			// AttachAssembly runs before the start position is worked out and passed on.
			designerItem.AttachAssembly();

			Point position = this.m_moveThumb.PointToScreen(new Point(0.0, 0.0));
			position = designerItem.Item.Viewer.PointFromScreenEx(position);

			position.X = position.X + e.HorizontalOffset;
			position.Y = position.Y + e.VerticalOffset;

			viewModel.BeginLineStartDrag(position);
		}

		// Event raised while the adorner's top-left resize thumb's drag operation is occuring.
		private void ResizeStartHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			LineAnnotationView designerItem = this.AdornedElement as LineAnnotationView;
			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			double horizontalChange = e.HorizontalChange;
			double verticalChange = e.VerticalChange;
			// The handler may change both deltas through ref before they are applied, so the item
			// moves by the changed amounts and not the raw ones.
			viewModel.LimitToAllowedDirections(ref horizontalChange, ref verticalChange);

			designerItem.MoveStartPoint(horizontalChange, verticalChange);
		}

		// Event raised when the adorner's top-left resize thumb's drag operation has completed.
		private void ResizeStartHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			AnnotationView designerItem = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			Point position = this.m_moveThumb.PointToScreen(new Point(0.0, 0.0));
			position = designerItem.Item.Viewer.PointFromScreenEx(position);
			viewModel.EndLineStartDrag(position);
		}


		// Event raised when the adorner's bottom-right resize thumb's drag operation is started.
		private void ResizeEndHandle_DragStarted(object sender, DragStartedEventArgs e)
		{
			AnnotationView designerItem = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			Point position = this.m_moveThumb.PointToScreen(new Point(0.0, 0.0));
			position = designerItem.Item.Viewer.PointFromScreenEx(position);

			position.X = position.X + e.HorizontalOffset;
			position.Y = position.Y + e.VerticalOffset;

			viewModel.BeginLineEndDrag(position);
		}

		// Event raised while the adorner's bottom-right resize thumb's drag operation is occuring.
		// Resizes the designer item.
		private void ResizeEndHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			LineAnnotationView designerItem = this.AdornedElement as LineAnnotationView;
			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			double horizontalChange = e.HorizontalChange;
			double verticalChange = e.VerticalChange;
			viewModel.LimitToAllowedDirections(ref horizontalChange, ref verticalChange);

			// The bottom-right handle applies its deltas with MoveEndPoint, where the top-left
			// handle uses MoveStartPoint.
			designerItem.MoveEndPoint(horizontalChange, verticalChange);
		}

		// Event raised when the adorner's bottom-right resize thumb's drag operation has completed.
		private void ResizeEndHandle_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			AnnotationView designerItem = this.AdornedElement as AnnotationView;
			AnnotationEditAssistant viewModel = designerItem.Item.Viewer.ActiveInteractionHandler as AnnotationEditAssistant;

			Point position = this.m_moveThumb.PointToScreen(new Point(0.0, 0.0));
			position = designerItem.Item.Viewer.PointFromScreenEx(position);
			viewModel.EndLineEndDrag(position);
		}

		/// <summary>
		/// This removes every handler added when the thumbs were built; the null checks cover
		/// resize handles whose flag was off.
		/// </summary>
		internal override void DetachHandlers()
		{
			// Removing with a new delegate works because delegates to the same method on the same
			// instance compare equal.
			this.m_moveThumb.DragStarted -= new DragStartedEventHandler(this.MoveThumb_DragStarted);
			this.m_moveThumb.DragDelta -= new DragDeltaEventHandler(this.MoveThumb_DragDelta);
			this.m_moveThumb.DragCompleted -= new DragCompletedEventHandler(this.MoveThumb_DragCompleted);

            if (this.m_leftTopThumb != null)
			{
                m_leftTopThumb.DragStarted -= new DragStartedEventHandler(this.ResizeStartHandle_DragStarted);
                m_leftTopThumb.DragDelta -= new DragDeltaEventHandler(this.ResizeStartHandle_DragDelta);
                m_leftTopThumb.DragCompleted -= new DragCompletedEventHandler(this.ResizeStartHandle_DragCompleted);
			}
            if (this.m_rightBottomThumb != null)
			{
                m_rightBottomThumb.DragStarted -= new DragStartedEventHandler(this.ResizeEndHandle_DragStarted);
                m_rightBottomThumb.DragDelta -= new DragDeltaEventHandler(this.ResizeEndHandle_DragDelta);
                m_rightBottomThumb.DragCompleted -= new DragCompletedEventHandler(this.ResizeEndHandle_DragCompleted);
			}
		}
	}
}
