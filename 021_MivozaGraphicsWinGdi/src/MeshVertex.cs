/*
 * Plain data holder for a point's X and Y with its red, green and blue values.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	class MeshVertex
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}
}
