/*
 * Mutable holder for one shading vertex; MeshShadingReader fills in its position and RGB colour,
 * with colour values from 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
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
