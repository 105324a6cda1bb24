/*
 * Holds named integer constants numbered 0 through 9. previousNode and urlHandle both equal 7, so
 * either name yields the same value.
 */
namespace MivaFen.Win
{
	internal class LineStream
	{
		internal const int lastFont = 0;
		internal const int lastPath = 1;
		internal const int wrapperCount = 2;
		internal const int propStoreHeader = 3;
		internal const int handlerHandle = 4;
		internal const int wrapperMap = 5;
		internal const int rootUrl = 6;
		internal const int previousNode = 7;
		internal const int urlHandle = 7;
		internal const int handlerInstance = 8;
		internal const int nameHandle = 9;
	}
}
