/*
 * Declares fifteen consecutive integer constants, 0 through 14, under the class's field names; the
 * class holds no state, and its public constructor does nothing, so the constants are its only
 * content.
 */
namespace MivaFen.Xamarin.iOS
{
	class PageService
	{
		internal const int activeValues = 0;

		internal const int urlDisposed = 1;

		internal const int keywordsMap = 2;

		internal const int versionSet = 3;

		internal const int valuesLength = 4;

		internal const int nextData = 5;

		internal const int variable = 6;

		internal const int handlerInstance = 7;

		internal const int namesSet = 8;

		internal const int lastUrl = 9;

		internal const int variableAvailable = 10;

		internal const int addressCount = 11;

		internal const int filterHandle = 12;

		internal const int idCollection = 13;

		internal const int childReason = 14;

		public PageService()
		{
		}
	}
}
