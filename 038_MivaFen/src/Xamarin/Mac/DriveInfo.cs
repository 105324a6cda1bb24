/*
 * A plain holder of five settable values, two object references and three numbers, with no logic
 * of its own.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class DriveInfo
	{
		internal SolutionStream DisposeMenuItem { get; set; }

		internal DirectoryLoader ConnectFunction { get; set; }

		internal uint EnablePage { get; set; }

		internal double ToggleFile { get; set; }

		internal int AddDockingPane { get; set; }
	}
}
