/*
 * Declares bit-flag style integer constants in two groups: zero plus single bits from 1 to 64, and
 * values shifted into bits 24 to 27. OR-ing a low-group value with a high-group value never
 * collides.
 */
namespace MivaFen.Win
{
	internal class PluginSet
	{

		#region Constants
		internal const int lastFont = 0;
		internal const int lastPath = 1;
		internal const int wrapperCount = 2;
		internal const int propStoreHeader = 4;
		internal const int handlerHandle = 8;
		internal const int wrapperMap = 16;
		internal const int rootUrl = 32;
		internal const int urlHandle = 64;
		
		internal const int previousNode = 1 << 24;
		internal const int handlerInstance = 1 << 25;
		internal const int nameHandle = 1 << 26;
		internal const int pathSet = 1 << 27;
		internal const int lockEnabled = 1 << 24;
		#endregion
	}
}
