namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
  /// <summary>
  /// This is a simple class containing a set of values used by a shader.
  /// </summary>
  class MeshVertex
  {
    internal double x;
    internal double y;
    internal double red;
    internal double green;
    internal double blue;
  }
}
