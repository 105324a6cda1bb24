/*
 * Declares six integer constants that run from 1 down to -4, one step apart, for other code to
 * compare against.
 */
namespace MivaFen.Win
{
	internal class ConditionCollection
	{
		internal const int versionAvailable = 1;
		internal const int generator = 0;
		internal const int parentCaption = -1;
		internal const int handlerEnabled = -2;
		internal const int urlInitialized = -3;
        internal const int colorDisposed = -4;
        
	}
}
