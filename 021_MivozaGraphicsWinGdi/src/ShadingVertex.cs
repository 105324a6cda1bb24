/*
 * Holds one mesh vertex's position and RGB colour as plain fields.
 */
namespace Mivoza.Graphics.Win.Gdi
{
  internal class ShadingVertex
  {
    internal double x;
    internal double y;
    internal double red;
    internal double green;
    internal double blue;
  }
}
