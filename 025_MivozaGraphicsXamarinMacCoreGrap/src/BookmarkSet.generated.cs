/*
 * Holds the version strings as compile-time constants.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
	
	
	internal class VersionInfo {
		
		private const string ProductVersion = "14.0.5";
		
		internal const string FileVersion = "14.0.5.0";
		
		internal const string InformationalVersion = "14.0.5";
	}
}
