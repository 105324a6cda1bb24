/*
 * Holds version strings as constants: a four-part form and two identical three-part forms of the
 * same version.
 */
using MivaFen;

namespace MivaFen.View.Xamarin.Android
{
  internal class XmlFileType
  {
    internal const string logID = "14.0.2.0";
    internal const string variable = "14.0.2";
    private const string shortVersion = "14" + ".0" + ".2";
  }
}
