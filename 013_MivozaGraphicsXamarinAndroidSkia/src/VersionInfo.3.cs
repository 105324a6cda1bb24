namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Version information for the Xamarin.Android Skia renderer.
	/// </summary>
	internal class VersionInfo
	{
	    /// <summary>
	    /// Build version of this package.
	    /// </summary>
	    private const string BuildVersion = "15.1.1";

	    /// <summary>
	    /// Assembly version.
	    /// </summary>
		internal const string AssemblyVersion = "15.1.1.0";

	    /// <summary>
	    /// Product version.
	    /// </summary>
		internal const string ProductVersion = BuildVersion;
	}
}
