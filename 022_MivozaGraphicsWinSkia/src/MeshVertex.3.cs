/*
 * Mutable vertex holding a transformed position and RGB channels from 0 to 1.
 */
namespace Mivoza.Graphics.Win.Skia
{
	internal class MeshVertex
	{
		internal double X;

		internal double Y;

		internal double R;

		internal double G;

		internal double B;
	}
}
