using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
  /// <summary>
  /// Holds the version numbers of the library.
  /// </summary>
  class VersionInfo
  {
    private const string ProductVersion = "14.0.5";
    internal const string AssemblyVersion = "14.0.5.0";

    internal const string FileVersion = "14.0.5";
  }
}
