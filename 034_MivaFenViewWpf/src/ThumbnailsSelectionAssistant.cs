using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen;

namespace MivaFen.View.Wpf
{
	/// ThumbnailsSelectionAssistant class
	///
	/// WPF PdfThumbnailsView selection bounds editor.

	internal class ThumbnailsSelectionAssistant : InteractionAssistant
	{
		/// PdfThumbnailsView
		private PdfThumbnailsView thumbnailsView;

		/// Selection start point.
		private Point startPoint;

		private Point endPoint;

		private Rect cropBounds;

		private bool enabled;

		/// UIElement like rectangle within wich use can change crop edges zoom or scroll.
		protected Shape selectionShape;

		/// Indicates thet selection is caprured by mouse.
		protected bool isSelecting;

		/// ThumbnailsSelectionAssistant constructor
		/// 
		/// param: thumbnailsView
		///		PdfThumbnailsView.
		/// 
		/// param: appearance
		///		Appearance of the crop box.
		internal ThumbnailsSelectionAssistant(PdfThumbnailsView thumbnailsView, PathVisualAppearance appearance) :
			base(null)
		{
			this.thumbnailsView = thumbnailsView;

			selectionShape = new Rectangle();

			if (appearance.Outline != null)
			{
				selectionShape.Stroke = appearance.Outline.Brush;

				selectionShape.StrokeThickness = appearance.Outline.Thickness;

				selectionShape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;

				selectionShape.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
			}

			selectionShape.Fill = (Brush)appearance.Fill;

			cropBounds = new Rect();

			enabled = true;
		}

		internal Rect CropBounds { get { return cropBounds; } }

		internal bool Enabled
		{
			get
			{
				return enabled;
			}

			set
			{
				enabled = value;
			}
		}

		private void AddShape(Shape shape)
		{
			thumbnailsView.ThumbnailsView.Children.Add(shape);
		}

		private void RemoveShape(Shape shape)
		{
			thumbnailsView.ThumbnailsView.Children.Remove(shape);
		}

		internal override void OnMouseDown(PageContainer view, Point position, Point viewPosition, MouseButton button)
		{
			base.OnMouseDown(view, position, viewPosition, button);

			pageContainer = view;

			if (button == MouseButton.Left)
			{
				isSelecting = true;

				// Capturing the mouse keeps move and release events coming while the pointer is
				// outside the thumbnails panel, so the drag can always finish.
				thumbnailsView.ThumbnailsView.CaptureMouse();

				
				/// Starting point
				startPoint = ToContentPoint(position);

				endPoint = startPoint;


				// The rectangle is added only for the length of one drag and is removed on release
				// or in Deactivate.
				AddShape(selectionShape);

				// This starts with a zero-size selection, so a click without movement still
				// reports a selection to the manager.
				SetCropBounds(startPoint, startPoint);

				thumbnailsView.SelectionManager.SetSelectionRectangle(startPoint, endPoint);
			}
		}

		internal override void OnMouseMove(PageContainer view, Point position, Point viewPosition, MouseButton button)
		{
			base.OnMouseMove(view, position, viewPosition, button);

			if (isSelecting)
			{
				endPoint = ToContentPoint(position);

				SetCropBounds(startPoint, endPoint);

				thumbnailsView.SelectionManager.SetSelectionRectangle(startPoint, endPoint);
			}
		}

		internal override void OnMouseUp(PageContainer view, Point position, Point viewPosition, MouseButton button)
		{
			base.OnMouseUp(view, position, viewPosition, button);

			// A release with no drag in progress, such as a non-left button press or a second
			// release, is ignored.
			if (!isSelecting)
			{
				return;
			}

			// Capture is released before the state is cleared, so the panel gets mouse input
			// normally again.
			thumbnailsView.ThumbnailsView.ReleaseMouseCapture();

			isSelecting = false;
			/// Ending point
			endPoint = ToContentPoint(position);

			SetCropBounds(startPoint, endPoint);

			// The rectangle is hidden once the drag ends. The selection manager still receives the
			// final bounds.
			RemoveShape(selectionShape);

			thumbnailsView.SelectionManager.SetSelectionRectangle(startPoint, endPoint);
		}

		internal override void Deactivate()
		{
			/// Remove crop rectangle from the view.
			RemoveShape(selectionShape);
		}

		/// Set selection crop area.
		private void SetCropBounds(Point start, Point end)
		{
			// The shape is placed at the content point shifted back by a negative content offset,
			// so it lines up under the cursor. With ContentBounds.X = -30 and a click at x 100,
			// the stored point is 130 and the shape's left edge is 100 again.
			var contentBounds = thumbnailsView.ContentBounds;

			/// Set point.
			cropBounds.X = startPoint.X;

			/// Calculate distance
			double width = endPoint.X - startPoint.X;

			// Dragging left or up gives a negative extent. The corner moves to the end point so
			// the width stays positive, for example start 50 and end 20 give X 20 and width 30.
			if (width < 0)
			{
				cropBounds.X = endPoint.X;

				width = -width;
			}

			if (contentBounds.X < 0)
			{
				cropBounds.X += contentBounds.X;
			}


			/// Set crop area width.
			cropBounds.Width = width;

			/// Set point.
			cropBounds.Y = startPoint.Y;


			/// Calculate distance.
			double height = endPoint.Y - startPoint.Y;

			// Same normalization as for the width, applied to the vertical extent.
			if (height < 0)
			{
				cropBounds.Y = endPoint.Y;

				height = -height;
			}

			if (contentBounds.Y < 0)
			{
				cropBounds.Y += contentBounds.Y;
			}


			/// Set crop area height.
			cropBounds.Height = height;


			/// Set UIElement position to top left corner.
			Canvas.SetLeft(selectionShape, cropBounds.X);

			Canvas.SetTop(selectionShape, cropBounds.Y);

			/// Set UIElement size to crop bounds.
			selectionShape.Width = cropBounds.Width;

			selectionShape.Height = cropBounds.Height;
		}

		/// <summary>
		/// Only a negative content offset, meaning the content has scrolled past the origin, is
		/// removed. A positive offset leaves the point unchanged.
		/// </summary>
		private Point ToContentPoint(Point point)
		{
			double x = point.X;

			if (thumbnailsView.ContentBounds.X < 0)
			{
				x -= thumbnailsView.ContentBounds.X;
			}


			double y = point.Y;

			if (thumbnailsView.ContentBounds.Y < 0)
			{
				y -= thumbnailsView.ContentBounds.Y;
			}


			point = new Point(x, y);

			return point;
		}
	}
}
