/*
 * Named integer slots from 0 to 8 kept as constants; propStoreHeader and handlerHandle both hold
 * the value 3.
 */
namespace MivaFen.Win
{
	class CommandLayout
	{
		internal const int lastFont = 0;

		internal const int lastPath = 1;

		internal const int wrapperCount = 2;

		internal const int propStoreHeader = 3;

		internal const int handlerHandle = 3;

		internal const int wrapperMap = 4;

		internal const int rootUrl = 5;

		internal const int urlHandle = 6;

		internal const int previousNode = 7;

		internal const int handlerInstance = 8;
	}
}
