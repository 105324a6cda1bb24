/*
 * Holds four fixed integer constants and nothing else; the class has no state.
 */
namespace MivaFen.Win
{
	internal class ViewHelperAddinService
	{
		internal const int uriHeader = 1229472850;

		internal const int keywordsCollection = 1347179589;

		internal const int versionToken = 1229209940;

		internal const int dataHeader = 1229278788;

		public ViewHelperAddinService()
		{
		}
	}
}
