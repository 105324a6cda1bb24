/*
 * Bit flags 1, 2 and 4; reasonHeader combines them into 7.
 */
namespace MivaFen.Uwp
{
	internal class ToolboxHelper
	{
		internal const int versionID = 1;
		internal const int lastData = 2;
		internal const int colorInitialized = 4;
		internal const int reasonHeader = versionID | lastData | colorInitialized;
	}
}
