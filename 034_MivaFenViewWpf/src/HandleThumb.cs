/*
 * A Thumb that draws one Shape as its only visual child. Derived classes choose the shape through
 * CreateShape, and the constructor styles it from a PathVisualAppearance: stroke, thickness and
 * dashes come from the outline. The fill starts as an opaque copy of the appearance fill, but a
 * solid outline brush replaces it with a light tint of the outline colour. The VisualCollection is
 * what VisualChildrenCount and GetVisualChild report to WPF.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	internal class HandleThumb : Thumb
	{
		protected Shape shape;
		private VisualCollection visualChildren;

		internal HandleThumb(PathVisualAppearance appearance)
		{
			this.visualChildren = new VisualCollection(this);
			// CreateShape is virtual and runs inside this base constructor, before any derived
			// constructor body, so overrides must not depend on derived fields. The base version
			// returns null; each subclass supplies the real shape.
			this.shape = CreateShape();

			SolidColorBrush fillBrush = appearance.Fill;
			if (fillBrush != null)
			{
				// Only R, G and B are copied, so the new brush is fully opaque whatever alpha the
				// appearance fill had.
				fillBrush = new SolidColorBrush(Color.FromRgb(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B));
			}

			if (appearance.Outline != null)
			{
				this.shape.Stroke = appearance.Outline.Brush;
				this.shape.StrokeThickness = appearance.Outline.Thickness;
				this.shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;

				SolidColorBrush strokeSolidColorBrush = appearance.Outline.Brush as SolidColorBrush;
				if (strokeSolidColorBrush != null)
				{
					// When the outline brush is solid, this weight blends its colour with white
					// and the blend replaces the fill. For example, a red outline (255,0,0) gives
					// channels 255*0.749+255*0.251=255 and 255*0.749+0=191, so the fill is
					// (255,191,191).
					double fillBrushTransparency = 0.25098039215686274;
					double fillFactor = 1 - fillBrushTransparency;

					byte r = (byte)(255 * fillFactor + strokeSolidColorBrush.Color.R * fillBrushTransparency);
					byte g = (byte)(255 * fillFactor + strokeSolidColorBrush.Color.G * fillBrushTransparency);
					byte b = (byte)(255 * fillFactor + strokeSolidColorBrush.Color.B * fillBrushTransparency);
					fillBrush = new SolidColorBrush(Color.FromRgb(r, g, b));
				}
			}

			this.shape.Fill = fillBrush;

			int index = this.visualChildren.Add(this.shape);
		}

		protected virtual Shape CreateShape()
		{
			return null;
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return this.visualChildren.Count;
			}
		}

		protected override Visual GetVisualChild(int index)
		{
			return this.visualChildren[index];
		}
	}
}
