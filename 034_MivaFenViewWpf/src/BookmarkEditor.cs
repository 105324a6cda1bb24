/*
 * A base Thumb that hosts one Shape as its only visual child, colored from a PathVisualAppearance.
 * The shape comes from NavigateForm, which subclasses override. If the outline brush is a solid
 * color, the fill becomes that color blended with white. Otherwise the appearance's fill is kept
 * as an opaque copy.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media;
	using System.Windows.Shapes;

	internal class BookmarkEditor : Thumb
	{
		protected Shape urlList;
		private VisualCollection visuals;

		internal BookmarkEditor(PathVisualAppearance visual)
			: base()
		{
			this.visuals = new VisualCollection(this);

			// NavigateForm is virtual and runs inside this base constructor, before any subclass
			// constructor body, so an override must return a fresh shape without using subclass
			// fields.
			this.urlList = this.NavigateForm();
			var fill = visual.Fill;

			if (fill != null)
			{
				// Rebuilds the fill from its RGB channels only, which drops any alpha and makes it
				// opaque.
				fill = new SolidColorBrush(Color.FromRgb(fill.Color.R, fill.Color.G, fill.Color.B));
			}

			if (visual.Outline != null)
			{
				this.urlList.Stroke = visual.Outline.Brush;
				this.urlList.StrokeThickness = visual.Outline.Thickness;
				this.urlList.StrokeDashArray = visual.Outline.DashStyle.Dashes;

				SolidColorBrush chooser = visual.Outline.Brush as SolidColorBrush;

				if (chooser != null)
				{
					// Blends the outline color at 64/255 over white. For a red outline (255,0,0),
					// R stays 255 while G and B come to about 191 (the cast truncates), giving a
					// light tint.
					double alpha = (double)64 / 255;
					double k = 1 - alpha;
					byte color = (byte)(255 * k + chooser.Color.R * alpha);
					byte by = (byte)(255 * k + chooser.Color.G * alpha);
					byte color1 = (byte)(255 * k + chooser.Color.B * alpha);

					fill = new SolidColorBrush(Color.FromRgb(color, by, color1));
				}
			}

			this.urlList.Fill = fill;
			// Adding the shape to the VisualCollection makes it this thumb's visual child;
			// VisualChildrenCount and GetVisualChild expose it.
			int i = this.visuals.Add(this.urlList);
		}

		protected virtual Shape NavigateForm()
		{
			return null;
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return this.visuals.Count;
			}
		}

		protected override Visual GetVisualChild(int index)
		{
			return this.visuals[index];
		}
	}
}
