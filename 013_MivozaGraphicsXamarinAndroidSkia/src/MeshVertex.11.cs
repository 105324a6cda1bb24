/*
 * Mutable holder for one mesh vertex: its transformed position and its RGB colour in the range 0
 * to 1. The fields are plain fields so the reader can fill them by reference.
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
