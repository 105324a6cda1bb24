/*
 * An adorner that draws a non-hit-testable Rectangle around an AddinInfo element, extended by a
 * margin on every side. The rectangle takes its stroke, dash and fill from the given appearance.
 * Without an appearance it uses the system highlight brush at thickness 3.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Input;

	internal class ProcessLayout : Adorner
	{
		/// <summary>
		/// Used both as the default margin around the element and as the default stroke thickness.
		/// </summary>
		internal const int urlList = 3;

		private PathVisualAppearance appearance;

		protected VisualCollection propStoreAvailable;
		protected System.Windows.Shapes.Rectangle nodeCount;
		protected bool activeVersion;
		/// <summary>
		/// The margin in pixels added on each side when arranging; DisconnectPage exposes it.
		/// </summary>
		protected int keywordsCache;

		internal ProcessLayout(AddinInfo element, PathVisualAppearance appearance)
			: base(element)
		{
			this.IsClipEnabled = true;
			this.activeVersion = true;
			this.keywordsCache = ProcessLayout.urlList;

			this.appearance = appearance;
			propStoreAvailable = new VisualCollection(this);
			// This virtual method runs from the constructor. It clears the collection before
			// adding a new rectangle, so calling it again still leaves exactly one child.
			this.SearchAspect();
		}

		internal int DisconnectPage
		{
			get
			{
				return this.keywordsCache;
			}
		}

		protected override int VisualChildrenCount
		{
			get
			{
				return this.propStoreAvailable.Count;
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
		}

		protected virtual void SearchAspect()
		{
			this.propStoreAvailable.Clear();

			this.nodeCount = new System.Windows.Shapes.Rectangle();

			if (this.appearance != null)
			{
				if (this.appearance.Outline != null)
				{
					this.nodeCount.Stroke = appearance.Outline.Brush;
					this.nodeCount.StrokeThickness = appearance.Outline.Thickness;
					this.nodeCount.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
					// Unlike the thumb classes, this one also copies the dash offset.
					this.nodeCount.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
				}

				this.nodeCount.Fill = this.appearance.Fill;
			}
			else
			{
				this.nodeCount.Stroke = SystemColors.HighlightBrush;
				this.nodeCount.StrokeThickness = ProcessLayout.urlList;
			}

			// With hit testing off, mouse input passes through the outline to whatever lies
			// beneath it.
			this.nodeCount.IsHitTestVisible = false;

			this.propStoreAvailable.Add(this.nodeCount);
		}

		protected override Visual GetVisualChild(int index)
		{
			return this.propStoreAvailable[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The rectangle is grown by the margin on each side. For example, a desired size of
			// 100×50 with margin 3 arranges it at (-3,-3) with size 106×56.
			this.nodeCount.Arrange(
				new Rect(
					-keywordsCache,
					-keywordsCache,
					this.AdornedElement.DesiredSize.Width + 2 * keywordsCache,
					this.AdornedElement.DesiredSize.Height + 2 * keywordsCache));

			return base.ArrangeOverride(finalSize);
		}
	}
}
