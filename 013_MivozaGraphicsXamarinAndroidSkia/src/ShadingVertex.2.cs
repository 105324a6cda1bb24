namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Support class to hold the x and y coordinates and the RGB color of a shading vertex.
	/// </summary>
	internal class ShadingVertex
	{
		/// <summary>
		/// Device-space position after the shading matrix, and colour components scaled to 0 to 1.
		/// </summary>
		internal double X = 0;
		internal double Y = 0;
		internal double Red = 0;
		internal double Green = 0;

		internal double Blue = 0;
	}
}
