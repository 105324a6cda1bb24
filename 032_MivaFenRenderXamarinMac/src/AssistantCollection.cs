/*
 * Holds three version strings as constants; only the two internal ones can be read outside the
 * class.
 */
using System.Security;
using MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class AssistantCollection
  {
    private const string productVersion = "15.3.0";
    internal const string nextOptions = "15.3.0.0";
    internal const string pathMap = "15.3.0";
  }
}
