/*
 * Holds one vertex as a position and RGB color, kept in public fields so the reader can fill them
 * by reference.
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
		public MeshVertex()
		{

		}
	}
}
