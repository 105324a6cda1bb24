/*
 * Bit masks for item flags: single bits 1 to 16, 14 joining 2, 4 and 8, 224 for bits 0x20 to 0x80,
 * and 65280 for the second byte.
 */
namespace MivaFen.Uwp;

internal class PaneStream
{
	internal const int versionID = 1;

	internal const int lastData = 2;

	internal const int colorInitialized = 4;

	internal const int reasonHeader = 8;

	internal const int currentData = 14;

	internal const int pathInstance = 16;

	internal const int firstOptions = 224;

	internal const int userDataAvailable = 65280;
}
