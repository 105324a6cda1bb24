/*
 * Draws a resize handle as a single shape child. Subclasses supply the shape through
 * CreateThumbShape, which runs inside this constructor, before any subclass constructor body. The
 * shape takes its stroke, thickness and dash pattern from the appearance's outline. Its fill is
 * the appearance fill made opaque, or a light tint of the outline colour when that outline brush
 * is a solid colour.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	internal class PdfResizeThumb : Thumb
	{
		protected Shape thumbShape;
		private VisualCollection visualChildrenCollection;

		internal PdfResizeThumb(PathVisualAppearance thumbVisualAppearance)
		{
			this.visualChildrenCollection = new VisualCollection(this);
			this.thumbShape = this.CreateThumbShape();

			SolidColorBrush fillBrush = thumbVisualAppearance.Fill;
			if (fillBrush != null)
			{
				// Rebuilding the colour from R, G and B drops the alpha channel, so a translucent
				// fill becomes opaque, while a null fill stays null.
				fillBrush = new SolidColorBrush(Color.FromRgb(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B));
			}

			if (thumbVisualAppearance.Outline != null)
			{
				this.thumbShape.Stroke = thumbVisualAppearance.Outline.Brush;
				this.thumbShape.StrokeThickness = thumbVisualAppearance.Outline.Thickness;
				this.thumbShape.StrokeDashArray = thumbVisualAppearance.Outline.DashStyle.Dashes;

				SolidColorBrush outlineBrush = thumbVisualAppearance.Outline.Brush as SolidColorBrush;
				if (outlineBrush != null)
				{
					// Mixes about 25% of the outline colour with 75% white and truncates to bytes.
					// An outline of (255, 0, 0) gives 255*191/255 = 191 for green and blue, so the
					// fill becomes (255, 191, 191) and replaces any fill taken from the
					// appearance.
					double blendFactor = 64d / 255d;
					double whiteFactor = 1 - blendFactor;
					byte red = (byte)(255 * whiteFactor + outlineBrush.Color.R * blendFactor);
					byte green = (byte)(255 * whiteFactor + outlineBrush.Color.G * blendFactor);
					byte blue = (byte)(255 * whiteFactor + outlineBrush.Color.B * blendFactor);
					fillBrush = new SolidColorBrush(Color.FromRgb(red, green, blue));
				}
			}

			this.thumbShape.Fill = fillBrush;
			this.visualChildrenCollection.Add(this.thumbShape);
		}

		protected virtual Shape CreateThumbShape()
		{
			return null;
		}

		/// <summary>
		/// The shape is the only child ever added, so the count is 1 once construction finishes.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return this.visualChildrenCollection.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return this.visualChildrenCollection[index];
		}
	}
}
