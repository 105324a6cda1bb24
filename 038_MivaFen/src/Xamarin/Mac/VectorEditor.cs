/*
 * Bit-flag constants: single bits 1 to 16, versionPosition = 2|4|8 = 14, namesInstance = 32|64|128
 * = 224, and pathInitialized masks 0xff00.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class VectorEditor
	{
		internal const int activeOptions = 1;
		internal const int parentFilter = 2;
		internal const int messageCount = 4;
		internal const int cancelID = 8;
		internal const int versionPosition = parentFilter | messageCount | cancelID;

		internal const int pathSet = 16;

		internal const int namesInstance = 32 | 64 | 128;

		internal const int pathInitialized = unchecked(( int ) 0xff00);
	}
}
