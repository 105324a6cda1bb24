/*
 * A WPF Image whose width and height come from the given settings object's ToggleCondition and
 * ClonePane values; TestPartition returns that object.
 */
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
	internal class BitmapDictionary : Image
	{
		private readonly DockingPaneSettings page;

		internal BitmapDictionary(DockingPaneSettings page)
		{
			this.page = page;
			Width = page.ToggleCondition;
			Height = page.ClonePane;
		}

		internal DockingPaneSettings TestPartition
		{
			get { return page; }
		}
	}

}
