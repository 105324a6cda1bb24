/*
 * An adorner showing a copy of the adorned element at 0.3 opacity through a VisualBrush, outlined
 * in the system highlight color. GetDesiredTransform shifts it by (x, y), and SearchAspect updates
 * that offset and asks the adorner layer to refresh. When IsAutoRotating is set, two more outlines
 * are drawn 3 and 6 pixels down and to the right.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Documents;
	using System.Windows.Shapes;

	internal class StoreService : Adorner
	{
		private bool IsAutoRotating;

		private readonly Rectangle wrapper;
		private double x;
		private double y;
		private EditorSite appContent;

		private string align;

		internal StoreService(UIElement adornedElement, bool isAutoRotating)
			: base(adornedElement)
		{
			this.IsAutoRotating = isAutoRotating;

			var brush = new VisualBrush(adornedElement);
			brush.Opacity = 0.3;

			// The rectangle's size is fixed from the element's RenderSize at construction and does
			// not follow later size changes.
			this.wrapper = new Rectangle()
			{
				Width = adornedElement.RenderSize.Width,
				Height = adornedElement.RenderSize.Height,
				Fill = brush
			};
		}

		protected override int VisualChildrenCount
		{
			// The wrapper rectangle is the one and only visual child; GetVisualChild returns it
			// for any index.
			get { return 1; }
		}


		/// <summary>
		/// These outlines are the adorner's own drawing, so the wrapper child is drawn on top of
		/// them.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			Rect adornedElementRect = new Rect(this.AdornedElement.DesiredSize);

			var renderPen = new Pen(new SolidColorBrush(SystemColors.HighlightColor), 1.5);
			drawingContext.DrawRectangle(null, renderPen, adornedElementRect);

			if (IsAutoRotating)
			{
				adornedElementRect.Offset(3, 3);
				drawingContext.DrawRectangle(null, renderPen, adornedElementRect);

				adornedElementRect.Offset(3, 3);
				drawingContext.DrawRectangle(null, renderPen, adornedElementRect);
			}
		}

		protected override Size MeasureOverride(Size constraint)
		{
			this.wrapper.Measure(constraint);
			return this.wrapper.DesiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			this.wrapper.Arrange(new Rect(finalSize));
			return finalSize;
		}

		protected override Visual GetVisualChild(int index)
		{
			return this.wrapper;
		}

		/// <summary>
		/// Stores the new offset and the other arguments. When the adorner is not yet in an
		/// AdornerLayer, it just returns; the stored offset applies once the layer asks for the
		/// transform.
		/// </summary>
		internal void SearchAspect(double p1, double p2, EditorSite container, string option)
		{
			this.x = p1;
			this.y = p2;
			this.appContent = container;
			this.align = option;

			AdornerLayer parent = this.Parent as AdornerLayer;

			if (parent == null)
			{
				return;
			}

			// Updating the layer makes it query GetDesiredTransform again, which picks up the new
			// x and y.
			parent.Update(this.AdornedElement);
		}

		/// <summary>
		/// Appends a translation after the layer's own transform. With x=10 and y=5, the copy is
		/// drawn 10 pixels right of and 5 pixels below the element.
		/// </summary>
		public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
		{
			var result = new GeneralTransformGroup();
			result.Children.Add(base.GetDesiredTransform(transform));
			result.Children.Add(new TranslateTransform(this.x, this.y));
			return result;
		}
	}
}
