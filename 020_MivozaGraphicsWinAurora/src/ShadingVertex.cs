/*
 * Holds one shading vertex: its transformed position and RGB color in 0..1.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class ShadingVertex
	{
		internal double X;

		internal double Y;

		internal double Red;

		internal double Green;

		internal double Blue;
	}
}
