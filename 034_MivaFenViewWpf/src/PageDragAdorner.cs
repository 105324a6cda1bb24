/*
 * Draws a drag preview over a page element: a faint copy of the element, painted by a VisualBrush,
 * plus outlines in the system highlight color. Two more outlines are added when several pages are
 * dragged. The caller moves the preview by calling UpdatePosition with new offsets. That call asks
 * the adorner layer to update, so the layer calls GetDesiredTransform again and the preview shifts
 * by the stored offsets. The copy is the only visual child, and measure and arrange go straight to
 * it.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents annotation resize adorner decorator.
	/// </summary>
	internal class PageDragAdorner : Adorner
	{
		#region Constructors & Destructor.

		/// <summary>
		/// Initializes instance of the PageDragAdorner class.
		/// </summary>
		/// <param name="element">Element where this adorner shall be overlaid.</param>
		/// <param name="multiplePages">Indicates that more than one page is dragged.</param>
		internal PageDragAdorner(UIElement element, bool multiplePages)
			: base(element)
		{
			m_multiplePages = multiplePages;

			// The brush paints the element itself, so the copy shows its current look; opacity 0.3
			// keeps it faint.
			VisualBrush brush = new VisualBrush(element);
			brush.Opacity = 0.3;

			Rectangle r = new Rectangle();
			// The size is read once, here, from RenderSize, so the copy keeps that size even if
			// the element is resized later.
			r.Width = element.RenderSize.Width;
			r.Height = element.RenderSize.Height;
			r.Fill = brush;

			m_drawing = r;
		}

		#endregion

		#region Properties.

		protected override int VisualChildrenCount
		{
			get
			{
				return SelectionVisualChildrenCount;
			}
		}

		#endregion

		#region Methods.

		protected override void OnRender(DrawingContext drawingContext)
		{
			Rect adornedElementRect = new Rect(this.AdornedElement.DesiredSize);

			// The outlines have no fill; the copy is a child visual, so it renders on top of this
			// drawing.
			Pen renderPen = new Pen(new SolidColorBrush(SystemColors.HighlightColor), 1.5);
			drawingContext.DrawRectangle(null, renderPen, adornedElementRect);

			if (m_multiplePages)
			{
				// A multiple-page preview adds two more outlines, each moved 3 pixels down and
				// right, which gives a stacked look.
				adornedElementRect.Offset(SelectionVisualMinWidth, SelectionVisualMinWidth);
				drawingContext.DrawRectangle(null, renderPen, adornedElementRect);

				adornedElementRect.Offset(SelectionVisualMinWidth, SelectionVisualMinWidth);
				drawingContext.DrawRectangle(null, renderPen, adornedElementRect);
			}
		}

		protected override Size MeasureOverride(Size constraint)
		{
			m_drawing.Measure(constraint);
			return m_drawing.DesiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			m_drawing.Arrange(new Rect(finalSize));
			return finalSize;
		}

		protected override Visual GetVisualChild(int index)
		{
			// The index is ignored; VisualChildrenCount is 1, so only index 0 is ever requested.
			return m_drawing;
		}

		internal void UpdatePosition(double offsetLeft, double offsetTop, PageContainer dropTarget, string dropLocation)
		{
			this.m_offsetLeft = offsetLeft;
			this.m_offsetTop = offsetTop;
			this.m_dropTarget = dropTarget;
			this.m_dropLocation = dropLocation;

			// If the adorner is not in a layer yet, the new offsets are still kept and apply when
			// a layer next asks for the transform.
			AdornerLayer layer = this.Parent as AdornerLayer;

			if (layer == null)
			{
				return;
			}

			layer.Update(this.AdornedElement);
		}

		public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
		{
			GeneralTransformGroup result = new GeneralTransformGroup();
			result.Children.Add(base.GetDesiredTransform(transform));
			// The translation comes after the base transform, so the offsets act in the layer's
			// coordinates. With offsets (10, 20) the preview sits 10 right of the element and 20
			// below it.
			result.Children.Add(new TranslateTransform(m_offsetLeft, m_offsetTop));
			return result;
		}

		#endregion

		#region Fields.

		private bool m_multiplePages;

		private readonly Rectangle m_drawing;

		private double m_offsetLeft;
		private double m_offsetTop;
		private PageContainer m_dropTarget;
		private string m_dropLocation;
		internal const int SelectionVisualChildrenCount = 1;
		internal const int SelectionVisualMinWidth = 3;
		#endregion

	}
}
