/*
 * Variant of the MenuItemList handle adorner that only swaps the handle factory, so every resize
 * handle is a rectangle-shaped Queue thumb.
 */
using System.Collections.Generic;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Rectangle node designer
	/// </summary>
	internal class SelectionStack : MenuItemList
	{
		internal SelectionStack(FileAttribute element, int handles, bool ignoreFirstClick)
			: base(element, handles, ignoreFirstClick)
		{
		}

		internal override Thumb RebuildActivity(PathVisualAppearance appearance)
		{
			return new Queue(appearance);
		}
	}
}
