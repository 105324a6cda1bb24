/*
 * Holds three string constants shaped like version numbers, one of them private.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  internal class NetworkStream
  {
    internal const string firstCancel = "14.0.5.0";
    private const string activeColor = "14.0.5";
    internal const string logLength = "14.0.5";
  }
}
