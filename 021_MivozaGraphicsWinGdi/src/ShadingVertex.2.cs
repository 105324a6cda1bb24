namespace Mivoza.Graphics.Win.Gdi
{
  /// <summary>
  /// Internal use only
  /// </summary>
  internal class ShadingVertex
  {
    /// <summary>
    /// Internal use only
    /// </summary>
    internal double x;
    /// <summary>
    /// Internal use only
    /// </summary>
    internal double y;
    /// <summary>
    /// Internal use only
    /// </summary>
    internal double red;
    /// <summary>
    /// Internal use only
    /// </summary>
    internal double green;
    /// <summary>
    /// Internal use only
    /// </summary>
    internal double blue;
  }
}
