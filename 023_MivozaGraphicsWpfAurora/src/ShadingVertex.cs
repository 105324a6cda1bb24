/*
 * Holds one mesh vertex: transformed position and RGB colour in 0–1.
 */
namespace Mivoza.Graphics.Wpf.Aurora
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
