/*
 * Mutable point with a 0..1 RGB color, which MeshShadingReader fills in place.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ShadingVertex
    {
		internal double x;
		internal double y;

		internal double red;
		internal double green;
		internal double blue;

		internal ShadingVertex()
		{

		}
	}
}
