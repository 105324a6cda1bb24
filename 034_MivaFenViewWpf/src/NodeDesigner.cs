/*
 * Thumb that shows one shape supplied by ConnectPath, styled from a PathVisualAppearance;
 * subclasses choose the shape, and this base sets stroke and fill and makes the shape its only
 * visual child.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Visual group
	/// </summary>
	internal class NodeDesigner : Thumb
	{
		protected Shape generator;

		private VisualCollection visuals;

		internal NodeDesigner(PathVisualAppearance appearance)
		{
			visuals = new VisualCollection(this);
			// Virtual call from the constructor: the override runs before any subclass constructor
			// body, and the base returns null, so a subclass must override it.
			this.generator = ConnectPath();

			SolidColorBrush tmpFillBrush = appearance.Fill;

			if (tmpFillBrush != null)
			{
				// The copy keeps only RGB, so the fill becomes fully opaque.
				tmpFillBrush = new SolidColorBrush(Color.FromRgb(tmpFillBrush.Color.R, tmpFillBrush.Color.G, tmpFillBrush.Color.B));
			}

			if (appearance.Outline != null)
			{
				this.generator.Stroke = appearance.Outline.Brush;
				this.generator.StrokeThickness = appearance.Outline.Thickness;
				this.generator.StrokeDashArray = appearance.Outline.DashStyle.Dashes;

				var solidOutlineBrish = appearance.Outline.Brush as SolidColorBrush;

				if (solidOutlineBrish != null)
				{
					// A solid outline replaces the fill with its colour blended toward white at
					// this weight; a black outline gives about 255 × 0.749 ≈ 191 per channel, a
					// light grey.
					double fraction = 0.25098039215686274d;
					double frac = 1 - fraction;
					byte r = (byte)(255 * frac + solidOutlineBrish.Color.R * fraction);
					byte g = (byte)(255 * frac + solidOutlineBrish.Color.G * fraction);
					byte b = (byte)(255 * frac + solidOutlineBrish.Color.B * fraction);
					tmpFillBrush = new SolidColorBrush(Color.FromRgb(r, g, b));
				}
			}

			this.generator.Fill = tmpFillBrush;
			visuals.Add(this.generator);
		}

		#region Overridables

		protected virtual Shape ConnectPath()
		{
			return null;
		}

		#endregion

		#region Protected Properties

		protected override Int32 VisualChildrenCount
		{
			get
			{
				return visuals.Count;
			}
		}

		#endregion

		protected override Visual GetVisualChild(int index)
		{
			return visuals[index];
		}
	}
}
