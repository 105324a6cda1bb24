using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	// Manages creating thumbs and placing them in the adorner layer.
	internal class CommandTable : LineSelectionAdorner
	{
		internal CommandTable(AnnotationView designerItem, int index, bool flag)
        	: base(designerItem, index, flag)
		{
		}

		/// <summary>
		/// This subclass draws its resize handles as ellipses.
		/// </summary>
		internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
            return new PathContext(appearance);
		}
	}
}
