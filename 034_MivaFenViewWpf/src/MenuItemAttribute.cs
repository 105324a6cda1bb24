/*
 * Draws a rubber-band rectangle on the thumbnails canvas during a left-button drag and passes the
 * start and current corners to the view's SelectionManager at each step. ReplaceComponent handles
 * the press: it captures the mouse, stores the start point and adds the shape. NavigateTeltanex
 * moves the end point while syncObjectList is set. SelectNetwork releases capture, clears the flag
 * and removes the shape. ToContentPoint shifts points by the view's negative content offsets and
 * UpdateBounds shifts them back, so the stored corners are in content space while the shape is
 * placed in canvas space.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using MivaFen.Annotations;
	using MivaFen.View.Annotations;
	using Geom = System.Windows.Point;
	
	/// <summary>
	/// Represents the rectangle selection tool of the thumbnails view.
	/// </summary>
	internal class MenuItemAttribute : SymbolLoader
	{
		private PdfThumbnailsView view;

		/// <summary>
		/// Drag start corner, in content coordinates produced by ToContentPoint.
		/// </summary>
		private Geom startPoint;

		private Geom endPoint;

		/// <summary>
		/// Normalised rectangle in canvas coordinates, matching where the shape is drawn.
		/// </summary>
		private Rect selectionBounds;

		/// <summary>
		/// Set true by the constructor and exposed through IncreaseAspect.
		/// </summary>
		private bool isActive;

		/// <summary>
		/// The selection rectangle shape.
		/// </summary>
		protected Shape nodeInstance;

		/// <summary>
		/// Track block.
		/// </summary>
		protected bool syncObjectList;

		/// <summary>
		/// The stroke settings are copied only when the appearance has an Outline; Fill is cast to
		/// Brush in every case.
		/// </summary>
		internal MenuItemAttribute(PdfThumbnailsView view, PathVisualAppearance appearance)
			: base(null)
		{
			this.view = view;

			this.nodeInstance = new Rectangle();

			if (appearance.Outline != null)
			{
				this.nodeInstance.Stroke = appearance.Outline.Brush;
				this.nodeInstance.StrokeThickness = appearance.Outline.Thickness;
				this.nodeInstance.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
				this.nodeInstance.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
			}

			this.nodeInstance.Fill = (Brush)appearance.Fill;
			
			this.selectionBounds = new Rect();

			this.isActive = true;
		}

		internal Rect EnableReference
		{
			get
			{
				return this.selectionBounds;
			}
		}

		internal bool IncreaseAspect
		{
			get
			{
				return this.isActive;
			}

			set
			{
				this.isActive = value;
			}
		}

		private void AddShape(Shape shape)
		{
			int unusedIndex = this.view.ThumbnailsView.Children.Add(shape);
		}

		private void RemoveShape(Shape shape)
		{
			this.view.ThumbnailsView.Children.Remove(shape);
		}

		/// <summary>
		/// Only a left press starts a drag; other buttons run just the base handling.
		/// </summary>
		internal override void ReplaceComponent(FormManager manager, Geom position, Geom offset, MouseButton button)
		{
			base.ReplaceComponent(manager, position, offset, button);

			this.dataDisposed = manager;

			if (button == MouseButton.Left)
			{
				this.syncObjectList = true;

				// Capture keeps move and release events arriving while the pointer is outside the
				// canvas.
				bool unusedCaptured = this.view.ThumbnailsView.CaptureMouse();

				this.startPoint = ToContentPoint(position);

				this.endPoint = this.startPoint;

				this.AddShape(this.nodeInstance);

				// The first bounds are a zero-size rectangle at the start point.
				this.UpdateBounds(this.startPoint, this.startPoint);
				this.view.SelectionManager.RemoveStream(this.startPoint, this.endPoint);
			}
		}

		internal override void NavigateTeltanex(FormManager manager, Geom position, Geom offset, MouseButton button)
		{
			base.NavigateTeltanex(manager, position, offset, button);

			if (this.syncObjectList)
			{
				this.endPoint = ToContentPoint(position);

				this.UpdateBounds(this.startPoint, this.endPoint);
				this.view.SelectionManager.RemoveStream(this.startPoint, this.endPoint);
			}
		}

		internal override void SelectNetwork(FormManager manager, Geom position, Geom offset, MouseButton button)
		{
			base.SelectNetwork(manager, position, offset, button);

			// A release without a preceding left press is ignored.
			if (!this.syncObjectList)
			{
				return;
			}

			this.view.ThumbnailsView.ReleaseMouseCapture();

			this.syncObjectList = false;

			this.endPoint = ToContentPoint(position);

			this.UpdateBounds(this.startPoint, this.endPoint);

			this.RemoveShape(this.nodeInstance);

			this.view.SelectionManager.RemoveStream(this.startPoint, this.endPoint);
		}

		internal override void UncheckControl()
		{
			this.RemoveShape(this.nodeInstance);
		}

		/// <summary>
		/// Uses the startPoint and endPoint fields, so callers set them first. It swaps the corners
		/// when the drag goes left or up. Example: start (100,50), end (40,80) and ContentBounds.X
		/// -30 give X = 40 - 30 = 10, width 60, Y 50 and height 30.
		/// </summary>
		private void UpdateBounds(Geom start, Geom end)
		{
			Rect content = this.view.ContentBounds;

			this.selectionBounds.X = this.startPoint.X;

			double width = this.endPoint.X - this.startPoint.X;

			if (width < 0)
			{
				this.selectionBounds.X = this.endPoint.X;

				width = -width;
			}

			if (content.X < 0)
			{
				this.selectionBounds.X = this.selectionBounds.X + content.X;
			}

			this.selectionBounds.Width = width;

			this.selectionBounds.Y = this.startPoint.Y;

			double height = this.endPoint.Y - this.startPoint.Y;

			if (height < 0)
			{
				this.selectionBounds.Y = this.endPoint.Y;

				height = -height;
			}

			if (content.Y < 0)
			{
				this.selectionBounds.Y = this.selectionBounds.Y + content.Y;
			}

			this.selectionBounds.Height = height;

			Canvas.SetLeft(this.nodeInstance, this.selectionBounds.X);
			Canvas.SetTop(this.nodeInstance, this.selectionBounds.Y);
			this.nodeInstance.Width = this.selectionBounds.Width;
			this.nodeInstance.Height = this.selectionBounds.Height;
		}

		/// <summary>
		/// A negative ContentBounds X or Y offset is subtracted; for example, x 20 with X -30
		/// becomes 50. Non-negative offsets leave the coordinate unchanged.
		/// </summary>
		private Geom ToContentPoint(Geom point)
		{
			double x = point.X;

			if (this.view.ContentBounds.X < 0)
			{
				x = x - this.view.ContentBounds.X;
			}

			double y = point.Y;

			if (this.view.ContentBounds.Y < 0)
			{
				y = y - this.view.ContentBounds.Y;
			}

			point = new Geom(x, y);

			return point;
		}
	}
}
