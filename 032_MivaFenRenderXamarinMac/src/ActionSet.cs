/*
 * Three-member internal enumeration; its members take the implicit values 0, 1 and 2.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum ActionSet
	{
		activeOptions,
		parentFilter,
		messageCount
	}
}
