/*
 * Holds one vertex: R, G, B color fractions and an X, Y position.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class MenuItemAttribute
	{
		internal double R;
		internal double G;
		internal double B;
		internal double X;
		internal double Y;
	}
}
