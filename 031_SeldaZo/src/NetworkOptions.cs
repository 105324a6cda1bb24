/*
 * Holds fixed version strings in short and four-part forms.
 */
namespace SeldaZo
{
  internal class NetworkOptions
  {
    private const string shortVersion = "15.3.1";
    internal const string colorHeader = "15.3.1.0";
    internal const string propStoreAvailable = "15.3.1";
  }
}
