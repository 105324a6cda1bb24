/*
 * Subclass of ToolboxToken that hands its constructor arguments unchanged to the base and supplies
 * a DockingPaneService as its Thumb.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
	{
	internal class ComponentConverter : ToolboxToken
		{
		internal ComponentConverter(ComponentDesigner designer, int designerPosition, bool isDesignerOpen)
			: base(designer, designerPosition, isDesignerOpen)
			{ }

		/// <summary>
		/// Each call builds a new DockingPaneService for the given appearance.
		/// </summary>
		internal override Thumb SortPackage(PathVisualAppearance designer)
			{
			return new DockingPaneService(designer);
			}
		}
	}
