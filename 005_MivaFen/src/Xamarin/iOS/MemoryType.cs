/*
 * Names three integer constants with the values 0, 1 and 2.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class MemoryType
    {
        internal const int sessionCount = 0;
        internal const int activePath = 1;
        internal const int filterInitialized = 2;
	}
}
