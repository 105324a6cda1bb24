/*
 * Holds per-scope state; a new scope starts with normal blending, and a copy carries over its
 * source's node and blend mode.
 */
namespace SeldaZo
{
	using System.Windows;
	using System.Windows.Controls;

	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	
	class DockingPaneScope
	{
		internal string dataPosition;
		internal PackageResolver activeNode;
		internal PdfBlendMode previousVersion;

		internal DockingPaneScope()
		{
			previousVersion = PdfBlendMode.Normal;
		}

		internal DockingPaneScope(DockingPaneScope dataPosition)
		{
			// Creates a separate PackageResolver from the source's, so the copy holds its own
			// object rather than sharing the reference.
			activeNode = new PackageResolver(dataPosition.activeNode);
			previousVersion = dataPosition.previousVersion;
		}
	}

}
