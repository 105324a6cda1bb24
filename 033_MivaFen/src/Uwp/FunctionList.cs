/*
 * Holds five integer constants, numbered 0 through 4, for use elsewhere.
 */
namespace MivaFen.Uwp
{
	internal class FunctionList
	{
		internal const int versionID = 0;
		internal const int lastData = 1;
		internal const int colorInitialized = 2;
		internal const int reasonHeader = 3;
		internal const int currentData = 4;
	}
}
