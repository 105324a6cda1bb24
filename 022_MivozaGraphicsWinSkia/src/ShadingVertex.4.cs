/*
 * One mesh vertex: position X, Y and color R, G, B from 0 to 1.
 */
namespace Mivoza.Graphics.Win.Skia
{
	internal class ShadingVertex
	{
		internal double X;

		internal double Y;

		internal double R;

		internal double G;

		internal double B;
	}
}
