/*
 * Holds one mesh vertex: position plus RGB in the 0 to 1 range.
 */
namespace Mivoza.Graphics.Win.Skia
{
	class MeshVertex
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;

		public MeshVertex()
		{
		}
	}
}
