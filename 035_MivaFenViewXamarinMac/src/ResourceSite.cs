/*
 * Pairs two integers, set through the constructor and stored in two internal fields.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class ResourceSite
	{
		internal int versionMap;

		internal int uriLength;

		internal ResourceSite(int first, int second)
		{
			this.versionMap = first;
			this.uriLength = second;
		}
	}
}
