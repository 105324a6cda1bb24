/*
 * One mesh vertex: its transformed position and an RGB color with each channel from 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class MeshVertex
	{
		internal double X;
		
		internal double Y;
		
		internal double Red;
		
		internal double Green;
		
		internal double Blue;
	}
}
