/*
 * A line selection adorner that overrides only the handle factory, so every handle thumb it asks
 * for is a DiamondHandleThumb drawn with the given appearance.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	internal class DiamondHandlesLineSelectionAdorner : LineSelectionAdorner
	{
		internal DiamondHandlesLineSelectionAdorner(AnnotationView annotationView, int resizableMask, bool skipFirstMouseUp) : base(annotationView, resizableMask, skipFirstMouseUp)
		{
		}

		internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
			return new DiamondHandleThumb(appearance);
		}
	}
}
