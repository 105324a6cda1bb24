/*
 * Holds one decoded vertex: its transformed position and its RGB color, each channel from 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class NetworkHelper
	{
		internal double x;
		internal double y;
		internal double r;

		internal double g;
		internal double b;
	}
}
