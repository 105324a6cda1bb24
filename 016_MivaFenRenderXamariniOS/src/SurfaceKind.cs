/*
 * Internal enum with five members, valued 0 to 4 in declaration order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal enum SurfaceKind
	{
		Kind0,
		Kind1,
		Kind2,
		Kind3,
		Kind4
	}
}
