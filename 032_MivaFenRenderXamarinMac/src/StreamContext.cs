/*
 * Declares three constants, numbered 0 to 2 in declaration order.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum StreamContext
	{
		variableID,
		categoryHeader,
		urlID
	}
}
