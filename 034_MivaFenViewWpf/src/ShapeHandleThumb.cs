/*
 * Draws a handle as a single shape child, made by the virtual CreateShape and colored from an
 * appearance object. When the outline brush is a solid color, the fill becomes that color blended
 * toward white. Otherwise the appearance fill is used as an opaque copy, or left null when there
 * is none.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents renderer for some controls.
	/// </summary>
	internal class ShapeHandleThumb : Thumb
	{
		#region Constructors & Destructor.

		/// <summary>
		/// Initializes instance of the ShapeHandleThumb class.
		/// </summary>
		/// <param name="appearance">PathVisualAppearance object.</param>
		internal ShapeHandleThumb(PathVisualAppearance appearance)
		{
			m_visuals = new VisualCollection(this);

			// CreateShape runs from this constructor, before any subclass constructor body, so an
			// override cannot rely on values set in that body. The appearance must not be null.
			m_shape = CreateShape();

			SolidColorBrush fill = appearance.Fill;

			if (fill != null)
			{
				// The copy keeps the RGB channels and is fully opaque, because FromRgb sets alpha
				// to 255.
				fill = new SolidColorBrush(Color.FromRgb(fill.Color.R, fill.Color.G, fill.Color.B));
			}

			if (appearance.Outline != null)
			{
				m_shape.Stroke = appearance.Outline.Brush;
				m_shape.StrokeThickness = appearance.Outline.Thickness;
				m_shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;

				SolidColorBrush brush = appearance.Outline.Brush as SolidColorBrush;

				if (brush != null)
				{
					// Each channel is blended with white at weight alpha and then truncated by the
					// byte cast. An outline channel of 0 becomes about 191, and one of 255 stays
					// at or near 255. The result replaces any fill taken from the appearance.
					double alpha = 0.25098039215686274;
					double alphaInvert = 1d - alpha;
					byte backgroundR = (byte)(255d * alphaInvert + brush.Color.R * alpha);
					byte backgroundG = (byte)(255d * alphaInvert + brush.Color.G * alpha);
					byte backgroundB = (byte)(255d * alphaInvert + brush.Color.B * alpha);
					fill = new SolidColorBrush(Color.FromRgb(backgroundR, backgroundG, backgroundB));
				}
			}

			m_shape.Fill = fill;

			int AnnotationIcon = m_visuals.Add(m_shape);
		}

		#endregion

		/// <summary>
		/// Creates the shape.
		/// </summary>
		/// <returns>Shape.</returns>
		protected virtual Shape CreateShape()
		{
			return null;
		}

		#region Properties.

		protected override int VisualChildrenCount
		{
			get
			{
				return m_visuals.Count;
			}
		}

		#endregion

		#region Methods.

		protected override Visual GetVisualChild(int index)
		{
			return m_visuals[index];
		}

		#endregion

		#region Fields.

		protected Shape m_shape;
		private VisualCollection m_visuals;

		#endregion
	}
}
