using System.Windows;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Handle variant whose drag thumb is drawn as a diamond.
	/// </summary>
	internal class ComponentAttribute : LineSelectionAdorner
	{
		internal ComponentAttribute(AnnotationView owner, int index, bool skipFirstMouseUp) : base(owner, index, skipFirstMouseUp)
		{
		}

		internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
			return new StoreInfo(appearance);
		}
	}
}
