/*
 * Holds three flags, an integer and a byte buffer whose length comes from
 * PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
	internal class DatabaseLoader
	{
		internal bool lineAvailable;
		internal int managerInitialized;
		internal bool activeMessage;
		internal bool lastPropStore;
		internal byte[] childVariable = new byte[PaneManagerContextEditor.SaveLine(1866855)];
	}
}
