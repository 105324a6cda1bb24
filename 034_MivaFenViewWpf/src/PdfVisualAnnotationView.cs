/*
 * Draws a frame around an element as an adorner whose single child is a rectangle reaching
 * BOUNDARY_OFFSET units past each edge, with adorner clipping turned on. The rectangle copies
 * stroke, thickness, dash pattern, dash offset and fill from the given appearance. Without an
 * appearance it falls back to a 3-unit system highlight stroke. The frame ignores hit testing, so
 * mouse input passes through it.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	internal class PdfVisualAnnotationView : Adorner
	{
		internal const int BOUNDARY_OFFSET = 3;
		private PathVisualAppearance thumbVisualAppearance;
		protected VisualCollection visualChildrenCollection;
		protected System.Windows.Shapes.Rectangle boundaryShape;
		protected bool autoArrange;
		protected int boundaryOffset;

		internal PdfVisualAnnotationView(AssemblyStream adornedElement, PathVisualAppearance thumbVisualAppearance) : base(adornedElement)
		{
			this.IsClipEnabled = true;
			this.autoArrange = true;
			this.boundaryOffset = BOUNDARY_OFFSET;
			this.thumbVisualAppearance = thumbVisualAppearance;
			this.visualChildrenCollection = new VisualCollection(this);

			this.ProcessBoundaryShape();
		}

		internal int BoundaryOffset
		{
			get { return this.boundaryOffset; }
		}

		protected override int VisualChildrenCount
		{
			get { return visualChildrenCollection.Count; }
		}

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
        }

		/// <summary>
		/// Clearing first lets the frame be rebuilt without leaving an older rectangle among the
		/// children.
		/// </summary>
		protected virtual void ProcessBoundaryShape()
		{
			this.visualChildrenCollection.Clear();

			this.boundaryShape = new System.Windows.Shapes.Rectangle();
			
			if (this.thumbVisualAppearance != null)
			{
				// An appearance without an outline gives the rectangle only its fill, and a null
				// fill then leaves the frame invisible.
				if (this.thumbVisualAppearance.Outline != null)
				{
					this.boundaryShape.Stroke = this.thumbVisualAppearance.Outline.Brush;
					this.boundaryShape.StrokeThickness = this.thumbVisualAppearance.Outline.Thickness;
					this.boundaryShape.StrokeDashArray = this.thumbVisualAppearance.Outline.DashStyle.Dashes;
					this.boundaryShape.StrokeDashOffset = this.thumbVisualAppearance.Outline.DashStyle.Offset;
				}

                this.boundaryShape.Fill = this.thumbVisualAppearance.Fill;
			}
			else
			{
				this.boundaryShape.Stroke = SystemColors.HighlightBrush;
				this.boundaryShape.StrokeThickness = 3;

			}
			// Not hit-testable, so clicks and hovering go through the frame to whatever lies
			// beneath it.
			this.boundaryShape.IsHitTestVisible = false;
			this.visualChildrenCollection.Add(this.boundaryShape);
		}

		/// <summary>
		/// Gets the <see cref="UIElement" /> child at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the child in the collection.</param>
		/// <returns>
		/// The <see cref="UIElement" /> child at the specified index.
		/// </returns>
		protected override Visual GetVisualChild(int index)
		{
			return this.visualChildrenCollection[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// For a 100x40 element the frame is arranged at (-3,-3) with size 106x46, leaving a
			// 3-unit margin on every side.
			this.boundaryShape.Arrange(new Rect(-this.boundaryOffset, -this.boundaryOffset, this.AdornedElement.DesiredSize.Width + 2 * this.boundaryOffset, this.AdornedElement.DesiredSize.Height + 2 * this.boundaryOffset));
			return base.ArrangeOverride(finalSize);
		}
	}
}
