/*
 * Integer constants laid out as bit flags: zero, the single bits 1 through 64, and bits 24 to 27,
 * so values can be combined with bitwise OR.
 */
namespace MivaFen.Win
{
	internal class ProcessType
	{
		internal const int valuesCount = 0;
		internal const int handlerCollection = 1;
		internal const int userDataLength = 2;
		internal const int keywordsID = 4;
		internal const int lastCaption = 8;
		internal const int lineAvailable = 16;
		internal const int nextMessage = 32;
		internal const int captionLength = 64;
		internal const int parentHandler = 16777216;

		internal const int rootQuery = 33554432;
		internal const int lockToken = 67108864;
		internal const int reasonInitialized = 134217728;
		/// <summary>
		/// Holds the same bit as parentHandler.
		/// </summary>
		internal const int previousId = 16777216;
	}
}
