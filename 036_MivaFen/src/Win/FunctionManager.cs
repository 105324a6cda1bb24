/*
 * Enumeration of four members numbered consecutively from 2 up to 5.
 */
namespace MivaFen.Win
{
	internal enum FunctionManager
	{
		lastFont = 2,
		lastPath = 3,
		wrapperCount = 4,
		propStoreHeader = 5,
	}
}
