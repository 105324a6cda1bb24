/*
 * Version strings as constants; the private one is visible only within the class.
 */
namespace Mivoza.Graphics.Win.Skia
{
	internal class VersionInfo
	{
		private const string Version = "14.0.4";
		
		internal const string AssemblyVersion = "14.0.4.0";
		
		internal const string FileVersion = "14.0.4";
	}
}
