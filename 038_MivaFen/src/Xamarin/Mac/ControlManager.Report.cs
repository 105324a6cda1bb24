/*
 * Provides small strategy objects over ControlManager. Two predicate families answer false in
 * their base form, one taking a pair of items and one taking a single item. A comparer orders
 * items by ConnectDevice.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Xamarin.Mac
{
	internal partial class ControlManager
	{
		internal class MenuItemLoader
		{
			internal virtual bool ResolveMemory(ControlManager activeContainer, ControlManager versionToken)
			{
				return false;
			}
		}

		internal class FunctionTree : ControlManager.MenuItemLoader
		{
			internal override bool ResolveMemory(ControlManager activeContainer, ControlManager versionToken)
			{
				// Ignores the first item and returns whether bit 7 of the second item's packed
				// flags is set.
				return versionToken.DeployProject();
			}
		}

		internal class ClientOptions : ControlManager.MenuItemLoader
		{
			internal override bool ResolveMemory(ControlManager activeContainer, ControlManager versionToken)
			{
				return activeContainer.RebuildIcon == versionToken.RebuildIcon;
			}
		}

		internal class AssemblySet : IComparer<ControlManager>
		{
			public int Compare(ControlManager x, ControlManager y)
			{
				int levelX = x.ConnectDevice();
				int levelY = y.ConnectDevice();
				// Sorts in ascending order: levels 3 and 5 give -1, levels 5 and 3 give 1, and
				// equal levels give 0. An item whose category fails AttachPlugin counts as level
				// 0.
				if (levelX >= levelY)
				{
					if (levelX != levelY)
					{
						return 1;
					}
					return 0;
				}
				return -1;
			}
		}

		internal class FileToken
		{
			internal virtual bool ResolveMemory(ControlManager activeContainer)
			{
				return false;
			}
		}

		internal class CommandResolver : ControlManager.FileToken
		{
			internal override bool ResolveMemory(ControlManager activeContainer)
			{
				return activeContainer.SelectView();
			}
		}
	}
}
