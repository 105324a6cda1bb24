/*
 * One span of a row: its start x, its length, and its offset into the row's source bytes.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ResourceDictionary
	{
		internal int versionEnabled;

		internal int colorEnabled;

		internal int firstMessage;
	}
}
