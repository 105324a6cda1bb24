/*
 * Subclass of PackageManager that overrides only the handle factory RebuildActivity, so each
 * handle thumb it requests is an ellipse-shaped EmulatorInvoker.
 */
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Ellipse node designer
	/// </summary>
	internal class DockingPaneResolver : PackageManager
	{
		internal DockingPaneResolver(FileAttribute element, int handles, bool ignoreFirstClick)
			: base(element, handles, ignoreFirstClick)
		{
		}

		internal override Thumb RebuildActivity(PathVisualAppearance appearance)
		{
			return new EmulatorInvoker(appearance);
		}
	}
}
