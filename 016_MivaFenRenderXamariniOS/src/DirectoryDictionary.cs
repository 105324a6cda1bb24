/*
 * Declares three internal string constants holding dotted numbers, two of them identical.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DirectoryDictionary
	{
		private const string productVersion = "15.3.3";
		internal const string activePath = "15.3.3.0";
		internal const string filterInitialized = "15.3.3";
	}
}
