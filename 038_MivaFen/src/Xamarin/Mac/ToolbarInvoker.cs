/*
 * Reads each grid cell as a jagged DockingPaneService array with two rows, and returns row 0, row
 * 1, or the ClearMenu value of row 0's first entry.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ToolbarInvoker : BuilderTable
	{
		internal ToolbarInvoker(int activeOptions, int parentFilter, byte messageCount)
			: base(activeOptions, parentFilter, messageCount)
		{
		}

		internal virtual int FindRegistry(int activeOptions, int parentFilter)
		{
			return ((DockingPaneService[][])JoinFile(activeOptions, parentFilter))[0][0].ClearMenu;
		}

		internal virtual DockingPaneService[] ConnectDomain(int activeOptions, int parentFilter)
		{
			return ((DockingPaneService[][])JoinFile(activeOptions, parentFilter))[0];
		}

		internal virtual DockingPaneService[] UnregisterDatabase(int activeOptions, int parentFilter)
		{
			return ((DockingPaneService[][])JoinFile(activeOptions, parentFilter))[1];
		}

		internal virtual bool UncheckStore(int activeOptions, int parentFilter)
		{
			DockingPaneService[] array = ConnectDomain(activeOptions, parentFilter);
			DockingPaneService[] array2 = UnregisterDatabase(activeOptions, parentFilter);
			// True only if InsertXmlFile is set at every index of row 0 in both rows; an empty row
			// 0 gives true.
			for (int num = array.Length - 1; num >= 0; num--)
			{
				if (!array[num].InsertXmlFile || !array2[num].InsertXmlFile)
				{
					return false;
				}
			}
			return true;
		}
	}
}
