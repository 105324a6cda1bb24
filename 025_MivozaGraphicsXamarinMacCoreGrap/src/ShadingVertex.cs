namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
	/// <summary>
	/// One mesh vertex after transformation, with colour as RGB in 0..1.
	/// </summary>
	internal class ShadingVertex {
		internal double X;
		internal double Y;
		internal double R;
		internal double G;
		internal double B;
	}
}
