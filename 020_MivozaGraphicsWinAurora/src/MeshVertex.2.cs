/*
 * Holds one mesh vertex: transformed position and RGB in 0..1.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class MeshVertex
	{
		public MeshVertex()
		{

		}

		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}
}
