/*
 * A mesh vertex: a position plus red, green and blue values from 0 to 1.
 */
namespace SeldaZo
{
	internal class MeshVertex
	{
		internal double X;

		internal double Y;

		internal double Red;

		internal double Green;

		internal double Blue;
	}
}
