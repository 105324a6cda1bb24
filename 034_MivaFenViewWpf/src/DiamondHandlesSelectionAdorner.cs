/*
 * A selection adorner that overrides only the handle factory, so every handle thumb it creates is
 * a DiamondHandleThumb drawn with the passed appearance.
 */
using System.Windows.Controls.Primitives;
using System.Windows;

namespace MivaFen.View.Wpf
{
	internal class DiamondHandlesSelectionAdorner : SelectionAdorner
	{
		internal DiamondHandlesSelectionAdorner(AnnotationView annotationView, int resizableMask, bool skipFirstMouseUp) : base(annotationView, resizableMask, skipFirstMouseUp)
		{
		}

		internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
			return new DiamondHandleThumb(appearance);
		}
	}
}
