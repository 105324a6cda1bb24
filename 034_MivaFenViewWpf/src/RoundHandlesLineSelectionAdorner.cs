/*
 * Line selection adorner whose start and end resize handles are ellipses.
 * LineSelectionAdorner.CreateThumbs calls CreateHandleThumb once for each enabled handle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	// Manages creating thumbs and placing them in the adorner layer.
	internal class RoundHandlesLineSelectionAdorner : LineSelectionAdorner
	{
		internal RoundHandlesLineSelectionAdorner(AnnotationView annotationView, int resizableMask, bool skipFirstMouseUp)
        	: base(annotationView, resizableMask, skipFirstMouseUp)
		{
		}

		internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
            // Each call creates a new thumb, so the two handles never share one instance.
            return new RoundHandleThumb(appearance);
		}
	}
}
