/*
 * Adorner that shows a 30%-opaque copy of an element, painted through a VisualBrush and bordered
 * in the system highlight color, and that can be shifted by an offset. CloneXmlFile stores the
 * offset and asks the adorner layer to update. The layer then reads GetDesiredTransform again and
 * moves the preview. With showStack, two more borders are drawn.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	internal class SymbolInfo : Adorner
	{
		private Boolean showStack;
		/// <summary>
		/// Its size is fixed from the element's RenderSize at construction, so later resizes of the
		/// element do not change it.
		/// </summary>
		private readonly Rectangle previewRectangle;
		private Double offsetX;
		private Double offsetY;
		private StoreLayout layout;
		private String text;

		internal SymbolInfo(UIElement element, Boolean showStack) :
				base(element)
		{
			this.showStack = showStack;

			VisualBrush visualBrush = new VisualBrush(element);
			visualBrush.Opacity = 0.3;

			Rectangle rectangle = new Rectangle()
			{
				Width = element.RenderSize.Width,
				Height = element.RenderSize.Height,
				Fill = visualBrush
			};

			this.previewRectangle = rectangle;

		}

		protected override Int32 VisualChildrenCount
		{
			get { return 1; }
		}

		protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
		{
			Rect adornedElementRect = new Rect(this.AdornedElement.DesiredSize);
			Pen borderPen = new Pen(new SolidColorBrush(SystemColors.HighlightColor), 1.5);

			drawingContext.DrawRectangle(null, borderPen, adornedElementRect);

			// The extra borders are shifted cumulatively: the three borders sit at (0, 0), (3, 3)
			// and (6, 6).
			if (this.showStack == true)
			{
				adornedElementRect.Offset(3, 3);
				drawingContext.DrawRectangle(null, borderPen, adornedElementRect);
				adornedElementRect.Offset(3, 3);
				drawingContext.DrawRectangle(null, borderPen, adornedElementRect);
			}
		}

		protected override Size MeasureOverride(Size constraint)
		{
			this.previewRectangle.Measure(constraint);
			return this.previewRectangle.DesiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			this.previewRectangle.Arrange(new Rect(finalSize));
			return finalSize;
		}

		protected override Visual GetVisualChild(Int32 index)
		{
			// There is exactly one child, so the index is ignored.
			return this.previewRectangle;
		}

		internal void CloneXmlFile(Double offsetX, Double offsetY, StoreLayout layout, String text)
		{
			this.offsetX = offsetX;
			this.offsetY = offsetY;
			this.layout = layout;
			this.text = text;
			// Parent is null until the adorner is added to a layer. The values are then only
			// stored, and they take effect whenever the transform is next queried.
			AdornerLayer parent = this.Parent as AdornerLayer;
			if (parent == null)
			{
				return;
			}
			parent.Update(this.AdornedElement);
		}

		public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
		{
			// The translation is the second child of the group, so it is applied after the
			// transform WPF passes in.
			return new GeneralTransformGroup()
			{
				Children = {
										base.GetDesiredTransform(transform),
										new TranslateTransform(offsetX, offsetY)
									}
			};
		}
	}
}
