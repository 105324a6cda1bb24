/*
 * Holds one mesh vertex: its position and RGB colour, each channel from 0 to 1.
 */
namespace Mivoza.Graphics.Wpf.Skia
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
