/*
 * Draws a rubber-band selection rectangle on the thumbnails canvas while the left mouse button is
 * dragged, and reports each drag to the view's selection manager. A left press captures the mouse,
 * records the start point and adds the rectangle to the canvas. Each move updates the end point,
 * and the release finishes the selection and takes the rectangle away. Points are held in content
 * coordinates and shifted back to view coordinates when the rectangle is placed. The shared
 * _start, _end and _selecting fields carry the drag from one event to the next.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Shapes;

	internal class ClientStack : ClientToken
	{
		private PdfThumbnailsView _view;

		/// <summary>
		/// Drag ends in content coordinates, as produced by ToContentPoint.
		/// </summary>
		private Point _start;

		private Point _end;

		/// <summary>
		/// Normalized drag rectangle, with non-negative width and height, in view coordinates; read
		/// through DeletePane.
		/// </summary>
		private Rect _bounds;

		private bool _autoPan;

		protected Shape _rect;

		protected bool _selecting;

		internal ClientStack(PdfThumbnailsView view, PathVisualAppearance appearance)
			: base(null)
		{
            _view = view;
            _rect = new Rectangle();
            if (appearance.Outline != null)
			{
                _rect.Stroke = appearance.Outline.Brush;
                _rect.StrokeThickness = appearance.Outline.Thickness;
                _rect.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                _rect.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
			}
            _rect.Fill = (System.Windows.Media.Brush)appearance.Fill;
            _bounds = default(Rect);
            _autoPan = true;
		}

		internal Rect DeletePane
		{
			get
			{
				return _bounds;
			}
		}

		internal bool GenerateCommand
		{
			get
			{
				return _autoPan;
			}
			set
			{
                _autoPan = value;
			}
		}

		private void AddShape(Shape rect)
		{
			_view.ThumbnailsView.Children.Add(rect);
		}

		private void RemoveShape(Shape rect)
		{
            _view.ThumbnailsView.Children.Remove(rect);
		}

        internal override void SplitSelection(ConnectionEditor target, Point mousePosition, Point initialPosition, System.Windows.Input.MouseButton button)
		{
			base.SplitSelection(target, mousePosition, initialPosition, button);
            dataAvailable = target;
			if (button == System.Windows.Input.MouseButton.Left)
			{
                _selecting = true;
                // Capturing keeps move and release events arriving even when the pointer leaves
                // the canvas mid-drag.
                _view.ThumbnailsView.CaptureMouse();
                _start = ToContentPoint(mousePosition);
                _end = _start;
                AddShape(_rect);
                // Starts as a zero-size rectangle at the press point, so nothing visible appears
                // until the mouse moves.
                UpdateBounds(_start, _start);
                _view.SelectionManager.PublishComponent(_start, _end);
			}
		}

        internal override void DeployBuilder(ConnectionEditor target, Point mousePosition, Point initialPosition, System.Windows.Input.MouseButton button)
		{
			base.DeployBuilder(target, mousePosition, initialPosition, button);
			// Only a drag begun with the left button has _selecting set, so other buttons do
			// nothing here.
			if (_selecting)
			{
                _end = ToContentPoint(mousePosition);
                UpdateBounds(_start, _end);
				_view.SelectionManager.PublishComponent(_start, _end);
			}
		}

        internal override void OpenEmulator(ConnectionEditor target, Point mousePosition, Point initialPosition, System.Windows.Input.MouseButton button)
		{
			base.OpenEmulator(target, mousePosition, initialPosition, button);
			if (!_selecting)
			{
				return;
			}
            _view.ThumbnailsView.ReleaseMouseCapture();
            _selecting = false;
            // Capture is released and the shape removed before the final publish, so the selection
            // still receives the last point.
            _end = ToContentPoint(mousePosition);
            UpdateBounds(_start, _end);
            RemoveShape(_rect);
            _view.SelectionManager.PublishComponent(_start, _end);
		}

        internal override void AllocateBuilder()
		{
            // Releases the capture and removes the rectangle if the tool is torn down mid-drag.
			if (_selecting)
			{
                _view.ThumbnailsView.ReleaseMouseCapture();
                _selecting = false;
			}
            RemoveShape(_rect);
		}

		/// <summary>
		/// Reads the _start and _end fields rather than its parameters, so callers set _end first.
		/// Example: content X offset -20, start 25, end 10 gives X 10, width 15, then X -10.
		/// </summary>
		private void UpdateBounds(Point start, Point end)
		{
            Rect contentBounds = _view.ContentBounds;
            _bounds.X = _start.X;
			double width = _end.X - _start.X;
			if (width < 0.0)
			{
                _bounds.X = _end.X;
				width = 0.0 - width;
			}
			if (contentBounds.X < 0.0)
			{
                _bounds.X += contentBounds.X;
			}
            _bounds.Width = width;
            _bounds.Y = _start.Y;
			double height = _end.Y - _start.Y;
			if (height < 0.0)
			{
                _bounds.Y = _end.Y;
				height = 0.0 - height;
			}
			if (contentBounds.Y < 0.0)
			{
                _bounds.Y += contentBounds.Y;
			}
            _bounds.Height = height;
            System.Windows.Controls.Canvas.SetLeft(_rect, _bounds.X);
            System.Windows.Controls.Canvas.SetTop(_rect, _bounds.Y);
            _rect.Width = _bounds.Width;
            _rect.Height = _bounds.Height;
		}

		/// <summary>
		/// Undoes a negative content offset. Example: ContentBounds.X of -20 turns view x 5 into
		/// content x 25; positive offsets are left unchanged.
		/// </summary>
		private Point ToContentPoint(Point point)
		{
			double x = point.X;
            if (_view.ContentBounds.X < 0.0)
			{
                x -= _view.ContentBounds.X;
			}
			double y = point.Y;
            if (_view.ContentBounds.Y < 0.0)
			{
                y -= _view.ContentBounds.Y;
			}
			point = new Point(x, y);
			return point;
		}
	}
}
