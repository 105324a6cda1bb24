using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	// Manages creating thumbs and placing them in the adorner layer.
	internal class BuilderOptions : LineSelectionAdorner
	{
		internal BuilderOptions(AnnotationView designerItem, int index, bool flag)            			
			: base(designerItem, index, flag)
		{
		}

        /// <summary>
        /// This subclass draws its resize handles as rectangles.
        /// </summary>
        internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
            return new XmlFileStack(appearance);
		}
	}
}
