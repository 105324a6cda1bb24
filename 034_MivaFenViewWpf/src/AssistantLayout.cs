using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	// Manages creating thumbs and placing them in the adorner layer.
	internal class AssistantLayout : SelectionAdorner
	{
		internal AssistantLayout(AnnotationView designerItem, int index, bool flag)
			: base(designerItem, index, flag)
		{
		}

		
        /// <summary>
        /// Handles made here are rectangles; this class derives from SelectionAdorner directly, so it
        /// does not get the PaneEditor drag wiring.
        /// </summary>
        internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
            return new XmlFileStack(appearance);
		}
	}
}
