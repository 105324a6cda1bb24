/*
 * Integer constants laid out as bit flags and masks: single bits 1, 2, 4, 8 and 16, the
 * combination 14 (2|4|8), 224 covering bits 5 to 7, and 65280 covering the second byte.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ServerStack
    {
        internal const int handlerID = 1;

        internal const int wrapperHandle = 2;

        internal const int previousReason = 4;

        internal const int fontHeader = 8;

        internal const int pathCount = 14;

        internal const int idPosition = 16;

        internal const int activeOptions = 224;

        internal const int sessionDisposed = 65280;
    }
}
