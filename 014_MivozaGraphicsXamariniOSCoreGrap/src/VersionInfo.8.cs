/*
 * Holds the assembly's version strings as constants, with the short version private to the class.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics {
	internal class VersionInfo {
		const string ShortVersion = "14.0.6";
		internal const string AssemblyVersion = "14.0.6.0";
		internal const string FileVersion = "14.0.6";
		public VersionInfo () {
		}
	}
}
