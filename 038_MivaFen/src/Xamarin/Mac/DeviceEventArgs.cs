/*
 * Holds five integer constants numbered 0 through 4, with no other members or behaviour.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class DeviceEventArgs
  {
    internal const int activeOptions = 0;
    internal const int parentFilter = 1;
    internal const int messageCount = 2;
    internal const int cancelID = 3;
    internal const int versionPosition = 4;
  }
}
