/*
 * Holds version string constants; wrapperHandle adds a fourth ".0" part to the three-part value.
 */
namespace MivaFen.View.Xamarin.Android
{
  internal class EmulatorEditor
  {
    const string productVersion      = "15.3.1";
    internal const string wrapperHandle = "15.3.1" + ".0";
    internal const string previousReason  = "15.3.1";
  }
}
