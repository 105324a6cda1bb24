/*
 * Subclass of IconFactory that forwards its constructor arguments to the base and makes
 * SortPackage return a new DockingPaneService.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
	{
	internal class ConfigSettings : IconFactory
		{
		internal ConfigSettings(ComponentDesigner designer, int designerPosition, bool isDesignerOpen)
			: base(designer, designerPosition, isDesignerOpen)
			{ }

		/// <summary>
		/// The appearance passed in becomes the new Thumb's designer.
		/// </summary>
		internal override Thumb SortPackage(PathVisualAppearance designer)
			{
			return new DockingPaneService(designer);
			}
		}
	}
