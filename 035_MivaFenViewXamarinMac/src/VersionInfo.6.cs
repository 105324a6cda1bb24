/*
 * Version constants: the four-part version adds ".0" to the three-part file version, which also
 * serves as the product version.
 */
namespace MivaFen.View.Xamarin.Mac
{
  internal class VersionInfo
  {
    private const string fileVersion = "14.0.4";
    internal const string version = fileVersion + ".0";
    internal const string product = fileVersion;
  }
}
