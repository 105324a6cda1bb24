/*
 * Bit flag constants from 2 to 64; firstOptions combines 16, 32 and 64 into 112.
 */
namespace MivaFen.Uwp
{
	internal class TextFileTable
	{
		internal const int versionID = 2;
		internal const int lastData = 4;
		internal const int colorInitialized = 8;
		internal const int reasonHeader = 16;
		internal const int currentData = 32;
		internal const int pathInstance = 64;
		internal const int firstOptions = reasonHeader | currentData | pathInstance;
	}
}
