/*
 * Adorner that outlines a MenuDesigner element with a rectangle grown by a margin of 3 on each
 * side, styled from an optional PathVisualAppearance. CloneXmlFile, called from the constructor,
 * builds that rectangle as the only visual child. ArrangeOverride sizes it from the element's
 * DesiredSize.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	internal class ViewOptions : Adorner
	{
		internal const Int32 valuesEnabled = 3;

		private PathVisualAppearance appearance;
		protected VisualCollection currentMessage;
		protected Rectangle currentLog;
		protected Boolean firstId;
		/// <summary>
		/// Margin around the element, exposed through HideActivity.
		/// </summary>
		protected Int32 parentFilter;

		internal ViewOptions(MenuDesigner element, PathVisualAppearance appearance) :
			base(element)
		{
			this.IsClipEnabled = true;
			this.firstId = true;
			this.parentFilter = 3;
			this.appearance = appearance;
			this.currentMessage = new VisualCollection(this);
			// appearance must already be assigned, because CloneXmlFile reads it. The method is
			// virtual, so a subclass can replace the child it builds.
			this.CloneXmlFile();
		}

		protected override Int32 VisualChildrenCount
		{
			get { return this.currentMessage.Count; }
		}

		internal Int32 HideActivity
		{
			get { return parentFilter; }
		}

		protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}


		protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseLeave(e);
		}

		protected virtual void CloneXmlFile()
		{
			// Clearing lets a repeated call replace the rectangle instead of adding a second one.
			this.currentMessage.Clear();

			this.currentLog = new Rectangle();
			if (appearance != null)
			{
				// With an appearance but no outline, only the fill is set, so no border is drawn.
				if (appearance.Outline != null)
				{
					currentLog.Stroke = appearance.Outline.Brush;
					currentLog.StrokeThickness = appearance.Outline.Thickness;
					currentLog.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
					currentLog.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
				}

				currentLog.Fill = appearance.Fill;
			}
			else
			{
				// Used when no appearance is given: a 3-unit stroke in the system highlight brush
				// with no fill.
				currentLog.Stroke = SystemColors.HighlightBrush;
				currentLog.StrokeThickness = 3;
			}
			// Hit testing is off so pointer events pass through to the element beneath.
			currentLog.IsHitTestVisible = false;

			Int32 l = currentMessage.Add(currentLog);
		}

		protected override Visual GetVisualChild(Int32 index)
		{
			return currentMessage[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Example: a 50×20 element with a margin of 3 gives the rectangle (−3, −3, 56, 26).
			currentLog.Arrange(new Rect(-parentFilter, -parentFilter, AdornedElement.DesiredSize.Width + (2 * parentFilter), AdornedElement.DesiredSize.Height + (2 * parentFilter)));
			return base.ArrangeOverride(finalSize);
		}


	}
}
