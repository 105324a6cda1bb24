namespace Mivoza.Graphics.Uwp.Skia
{
	/// <summary>
	/// A shading mesh vertex with its position and RGB color.
	/// </summary>
	internal class ShadingVertex
	{
		/// <summary>
		/// Position in device space after the shading matrix has been applied.
		/// </summary>
		internal double X;

		internal double Y;

		/// <summary>
		/// Red, Green and Blue are in the range 0 to 1.
		/// </summary>
		internal double Red;

		internal double Green;

		internal double Blue;
	}
}
