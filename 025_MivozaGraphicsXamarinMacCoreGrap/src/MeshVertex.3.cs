/*
 * Mesh vertex written in place by MeshShadingReader: transformed position and RGB from 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class MeshVertex
	{
		internal double tx, ty, r, g, b;
	}
}
