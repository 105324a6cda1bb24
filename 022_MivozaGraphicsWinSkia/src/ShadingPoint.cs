/*
 * Holds one mesh vertex: its transformed position and its RGB color, each channel in the range
 * 0–1.
 */
namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Represents shading point.
	/// </summary>
	class ShadingPoint
	{
		internal double X;
		internal double Y;
		internal double R;
		internal double G;
		internal double B;
	}
}
