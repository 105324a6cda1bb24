/*
 * One mesh vertex: its transformed position and RGB channels from 0 to 1.
 */
namespace Mivoza.Graphics.Win.Gdi
{
internal class VectorService
{
  internal double X, Y, Red, Green, Blue;
}
}
