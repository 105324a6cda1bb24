/*
 * Holds two flags, a ConnectionSite, two integers and a byte buffer whose length comes from
 * PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
	internal class PackageContext
	{
		internal bool lineAvailable;
		internal ConnectionSite managerInitialized;
		internal int activeMessage;
		internal int lastPropStore;
		internal bool childVariable;
		internal byte[] messageCollection = new byte[PaneManagerContextEditor.SaveLine(1866851)];
	}
}
