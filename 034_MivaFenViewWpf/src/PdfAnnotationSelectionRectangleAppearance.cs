/*
 * Shaped resize handles for selection adorners. EllipseHandleThumb and RectangleHandleThumb differ
 * only in the Shape their CreateShape override returns. EllipseHandlesSelectionAdorner overrides
 * the handle factory so that every resize handle it builds is an ellipse styled from the same
 * appearance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	class EllipseHandlesSelectionAdorner : PackageTree
	{
		internal EllipseHandlesSelectionAdorner(PartitionStack adornedElement, int enabledHandles, bool isSelectable)
			: base(adornedElement, enabledHandles, isSelectable)
		{

		}

		/// <summary>
		/// The base adorner calls this once per enabled handle while it builds its thumbs.
		/// </summary>
		internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
			return new EllipseHandleThumb(appearance);
		}
	}

	internal class EllipseHandleThumb : HandleThumb
	{
		internal EllipseHandleThumb(PathVisualAppearance appearance) : base(appearance) { }

		protected override Shape CreateShape()
		{
			return new Ellipse();
		}
	}

	internal class RectangleHandleThumb : HandleThumb
	{
		internal RectangleHandleThumb(PathVisualAppearance appearance) : base(appearance) { }

		protected override Shape CreateShape()
		{
			return new Rectangle();
		}
	}
}
