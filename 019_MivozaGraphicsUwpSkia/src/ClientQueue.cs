/*
 * Holds fixed string constants; the two internal ones are visible across the assembly.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
  internal class ClientQueue
  {
    #region Constants

    internal const string childUrl = "15.1.2.0";
    private const string logCollection = "15.1.2";

    internal const string keywordsEnabled = "15.1.2";

    #endregion // Constants
  }
}
