/*
 * Holds one mesh vertex: transformed position and RGB colour as 0–1 fractions.
 */
namespace Mivoza.Graphics.Wpf.Gdi;

internal class MeshVertex
{
  internal double X;
  internal double Y;
  internal double Red;
  internal double Green;
  internal double Blue;
}
