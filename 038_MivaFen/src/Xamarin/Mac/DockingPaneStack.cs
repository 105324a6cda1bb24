/*
 * Reads a counted list of AssemblyLayout entries from a stream, and the properties can also set
 * the count and the array.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class DockingPaneStack : Graphics.Fonts.Otf.OtfTable
	{	
		ushort namesHeader;
		AssemblyLayout[] rootFilter;

		internal DockingPaneStack()
		{
		}

		internal ushort ToggleAspect
		{
			get { return namesHeader; }
			set { namesHeader = value; }
		}

		internal AssemblyLayout[] CleanDeployment
		{
			get { return rootFilter; }
			set { rootFilter = value; }
		}

		internal static DockingPaneStack FreeComponent(Stream activeContainer, int versionToken)
		{
			// The table's start position is kept and handed to each entry read below.
			long activeWrapper = activeContainer.Position;

			DockingPaneStack dockingPane = new DockingPaneStack();
			if (versionToken > 0)
			{
				dockingPane.IsValid = activeWrapper + versionToken <= activeContainer.Length;
			}

			dockingPane.namesHeader = FormatActivity(activeContainer, ref dockingPane.isValid);

			// A count of zero gives an empty array rather than null. Entries are read back to back
			// in order.
			dockingPane.rootFilter = new AssemblyLayout[dockingPane.namesHeader];
			for (int loadContent = 0; loadContent < dockingPane.namesHeader; loadContent++)
			{
				dockingPane.rootFilter[loadContent] = AssemblyLayout.FreeComponent(activeContainer, 0, activeWrapper);
			}
			return dockingPane;
		}
	}
}
