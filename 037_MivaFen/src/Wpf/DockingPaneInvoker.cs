/*
 * Holds a NetworkTable and a DiskTable together, with no behavior.
 */
using System.IO.Compression;

namespace MivaFen.Wpf
{
	internal class DockingPaneInvoker
	{
		internal NetworkTable activeColor;
		internal DiskTable firstCancel;
	}
}
