/*
 * Bit masks for glyph property words. valuesSet combines 2, 4 and 8, and colorToken covers bits 8
 * through 15.
 */
namespace MivaFen.Win
{
	internal class OutlineLoader
	{
		internal const int reasonSet = 1;
		internal const int wrapperSet = 2;
		internal const int queryID = 4;
		internal const int containerHeader = 8;
		internal const int valuesSet = 14;
		internal const int dataPosition = 16;
		internal const int messageMap = 224;
		internal const int colorToken = 65280;
	}
}
