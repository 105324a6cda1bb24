/*
 * One mesh vertex: a position and red, green and blue values from 0 to 1.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ViewAttribute
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}
}
