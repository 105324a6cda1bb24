/*
 * Passes its three constructor arguments to BuilderTable and adds no members of its own.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class PathInvoker : BuilderTable
	{
		internal PathInvoker(int activeOptions, int parentFilter, byte messageCount)
			: base(activeOptions, parentFilter, messageCount)
		{
		}
	}
}
