/*
 * A mesh vertex: transformed position and RGB channels scaled 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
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
