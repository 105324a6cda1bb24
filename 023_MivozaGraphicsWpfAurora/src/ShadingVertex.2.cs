/*
 * Holds one mesh point and its RGB colour, filled by ShadingStreamReader.
 */
namespace Mivoza.Graphics.Wpf.Aurora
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
