/*
 * Outlines a page view with one rectangle drawn a few pixels outside its bounds. The rectangle is
 * styled from an optional appearance object; without one it gets a 3-wide stroke in the system
 * highlight color. The constructor builds the rectangle through the virtual CreateFrame, and
 * ArrangeOverride places it on each layout pass. The rectangle ignores hit tests, so mouse input
 * passes through it to whatever lies below.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents annotation selection visual.
	/// </summary>
	internal class PageHighlightAdorner : Adorner
	{
		#region Constructors & Destructor.

		/// <summary>
		/// Initializes instance of the PageHighlightAdorner class.
		/// </summary>
		/// <param name="pageView">PageView object.</param>
		/// <param name="appearance">PathVisualAppearance object.</param>
		internal PageHighlightAdorner(PageView pageView, PathVisualAppearance appearance)
			: base(pageView)
		{
			this.IsClipEnabled = true;

			m_isArrangeValid = true;
			m_margin = MarginResizableMask;
			m_appearance = appearance;

			m_visuals = new VisualCollection(this);

			CreateFrame();
		}

		#endregion

		#region Properties.

		internal int Margin
		{
			get
			{
				return m_margin;
			}
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return m_visuals.Count;
			}
		}

		#endregion

		#region Methods.

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
		}

		protected virtual void CreateFrame()
		{
			// Clearing first makes a repeated call replace the rectangle rather than add a second
			// child.
			m_visuals.Clear();

			m_rectangle = new Rectangle();

			if (m_appearance != null)
			{
				// Without an outline the rectangle has no stroke and shows only the fill. When an
				// outline is present, its DashStyle is read without a null check.
				if (m_appearance.Outline != null)
				{
					m_rectangle.Stroke = m_appearance.Outline.Brush;
					m_rectangle.StrokeThickness = m_appearance.Outline.Thickness;
					m_rectangle.StrokeDashArray = m_appearance.Outline.DashStyle.Dashes;
					m_rectangle.StrokeDashOffset = m_appearance.Outline.DashStyle.Offset;
				}

				m_rectangle.Fill = m_appearance.Fill;
			}
			else
			{
				m_rectangle.Stroke = SystemColors.HighlightBrush;
				m_rectangle.StrokeThickness = 3.0d;
			}

			m_rectangle.IsHitTestVisible = false;

			int rectangleIndex = m_visuals.Add(m_rectangle);
		}

		protected override Visual GetVisualChild(int index)
		{
			return m_visuals[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The rectangle reaches m_margin beyond each side. For a 600 by 800 page with margin
			// 3, it is arranged at (-3, -3) with size 606 by 806.
			m_rectangle.Arrange(new Rect(-m_margin, -m_margin, this.AdornedElement.DesiredSize.Width + (2 * m_margin), this.AdornedElement.DesiredSize.Height + (2 * m_margin)));

			return base.ArrangeOverride(finalSize);
		}

		#endregion

		#region Fields.

		internal const int MarginResizableMask = 3;
		protected VisualCollection m_visuals;
		protected Rectangle m_rectangle;
		protected bool m_isArrangeValid;
		protected int m_margin;
		private PathVisualAppearance m_appearance;

		#endregion
	}
}
