/*
 * Internal enum with four members, valued 0 to 3 in declaration order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal enum PaintMode
	{
		Mode0,
		Mode1,
		Mode2,
		Mode3
	}
}
