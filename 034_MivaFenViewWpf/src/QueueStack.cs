using System.Windows.Controls.Primitives;
using System.Windows;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Handle variant whose drag thumb is drawn as a diamond.
	/// </summary>
	internal class QueueStack : SelectionAdorner
	{
		internal QueueStack(AnnotationView owner, int index, bool skipFirstMouseUp) : base(owner, index, skipFirstMouseUp)
		{
		}

		internal override Thumb CreateHandleThumb(PathVisualAppearance appearance)
		{
			return new StoreInfo(appearance);
		}
	}
}
