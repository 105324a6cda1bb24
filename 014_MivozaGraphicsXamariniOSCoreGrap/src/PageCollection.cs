/*
 * Holds one mesh vertex: a transformed position and an RGB color in 0..1.
 */
using MivaFen.PdfFunctions;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class PageCollection
	{
		internal double x, y, r, g, b;
	}
}
