/*
 * Holds one shading vertex: its transformed position and RGB components in 0..1.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
	class ComponentAttribute
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}
}
