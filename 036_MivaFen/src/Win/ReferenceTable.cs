/*
 * Explicit codes 5, 7, 9 and 12; propStoreHeader follows wrapperCount and so equals 10.
 */
namespace MivaFen.Win
{
	internal enum ReferenceTable
	{
		lastFont = 0x5,
		lastPath = 0x7,
		wrapperCount = 0x9,
		propStoreHeader,
		handlerHandle = 0xC,
	}
}
