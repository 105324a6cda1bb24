/*
 * Plain vertex record: two transformed coordinates, then red, green and blue fractions.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class ConnectionStack
	{
		internal double previousFilter;
		internal double firstValues;
		internal double lockHandle;
		internal double nextPath;
		internal double childManager;
	}
}
