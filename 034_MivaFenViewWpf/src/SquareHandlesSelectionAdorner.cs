using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	// Manages creating thumbs and placing them in the adorner layer.
	internal class SquareHandlesSelectionAdorner : SelectionAdorner
	{
		internal SquareHandlesSelectionAdorner(AnnotationView annotationView, int resizableMask, bool skipFirstMouseUp)
			: base(annotationView, resizableMask, skipFirstMouseUp)
		{
		}

		
        /// <summary>
        /// Handles made here are rectangles; this class derives from SelectionAdorner directly, so it
        /// does not get the LineSelectionAdorner drag wiring.
        /// </summary>
        internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
            return new SquareHandleThumb(appearance);
		}
	}
}
