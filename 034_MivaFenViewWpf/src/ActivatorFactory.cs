/*
 * Builds a draggable Thumb whose only visual child is a Shape supplied by a subclass through
 * SearchTextFile, and styles that shape from a PathVisualAppearance. When the appearance has an
 * outline, the outline sets the stroke and also replaces the fill with a pale tint of the outline
 * color.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
	internal class ActivatorFactory : Thumb
	{
		/// <summary>
		/// The shape returned by SearchTextFile; it is the single entry in children, which
		/// VisualChildrenCount and GetVisualChild expose to WPF.
		/// </summary>
		protected Shape valuesEnabled;
		private VisualCollection children;

		internal ActivatorFactory(PathVisualAppearance appearance)
		{
			this.children = new VisualCollection(this);
			// The base SearchTextFile returns null, so a subclass must override it; the
			// constructor sets stroke and fill on the result right away.
			this.valuesEnabled = SearchTextFile();
			SolidColorBrush fillColor = appearance.Fill;
			if (fillColor != null)
			{
				// Rebuilt with Color.FromRgb, which sets alpha to 255, so this copy is opaque even
				// when appearance.Fill is translucent.
				fillColor = new SolidColorBrush(Color.FromRgb((Byte)fillColor.Color.R, (Byte)fillColor.Color.G, (Byte)fillColor.Color.B));
			}
			if (appearance.Outline != null)
			{
				this.valuesEnabled.Stroke = appearance.Outline.Brush;
				this.valuesEnabled.StrokeThickness = appearance.Outline.Thickness;
				this.valuesEnabled.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
				SolidColorBrush outlineColor = appearance.Outline.Brush as SolidColorBrush;
				if (outlineColor != null)
				{
					// Each channel is moved toward white: value = 255 × (1 − blend) + channel ×
					// blend. A channel of 0 becomes about 191, and 255 stays about 255. The Byte
					// cast truncates rather than rounds.
					Double blend = 0.25098039215686274, 
								inverse = 1 - blend;
					Byte red = (Byte)(255 * inverse + outlineColor.Color.R * blend), 
							green = (Byte)(255 * inverse + outlineColor.Color.G * blend), 
							blue = (Byte)(255 * inverse + outlineColor.Color.B * blend);
					fillColor = new SolidColorBrush(Color.FromRgb(red, green, blue));
				}
			}
			this.valuesEnabled.Fill = fillColor;
			Int32 pageValue = this.children.Add(this.valuesEnabled);
		}

		protected virtual Shape SearchTextFile()
		{
			return null;
		}

		protected override Int32 VisualChildrenCount
		{
			get { return children.Count; }
		}

		protected override Visual GetVisualChild(Int32 index)
		{
			return this.children[index];
		}
	}
}
