/*
 * Defines named integer constants with values 0 through 8.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class SymbolResolver
	{
		internal const int sessionCount = 0;
		internal const int activePath = 1;
		internal const int filterInitialized = 2;
		internal const int parentQuery = 3;
		/// <summary>
		/// Shares the value 3 with parentQuery, so code comparing against either constant cannot
		/// tell them apart.
		/// </summary>
		internal const int optionsCollection = 3;
		internal const int parentFilter = 4;
		internal const int logToken = 5;
		internal const int urlSet = 6;
		internal const int lastNames = 7;
		internal const int wrapper = 8;
	}
}
