/*
 * Integer constants 0 through 8 under ten names; wrapperDisposed and currentAddress both equal 3,
 * so a switch cannot list both as case labels.
 */
namespace MivaFen.Win
{
	internal class SymbolSerializer
	{
		internal const int nextWrapper = 0;
		internal const int lockList = 1;
		internal const int optionsHandle = 2;
		internal const int wrapperDisposed = 3;
		internal const int currentAddress = 3;
		internal const int keywordsCache = 4;
		internal const int filterHeader = 5;
		internal const int previousGenerator = 6;
		internal const int filterToken = 7;
		internal const int wrapperID = 8;
	}		
}
