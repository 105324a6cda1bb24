/*
 * Version strings kept as compile-time constants for the assembly.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
	internal class VersionInfo
	{
		private const string FileVersion = "15.3.0";

		internal const string AssemblyVersion = "15.3.0.0";

		internal const string ProductVersion = "15.3.0";
	}
}
