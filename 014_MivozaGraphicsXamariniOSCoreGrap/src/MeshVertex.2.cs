/*
 * Holds one mesh point after the matrix transform, with color channels in 0–1.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	internal class MeshVertex
	{
		internal double x;

		internal double y;

		internal double red;

		internal double green;

		internal double blue;
	}
}
