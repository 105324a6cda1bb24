/*
 * Groups integer constants numbered 0 through 10 for use as codes elsewhere; containerCount and
 * firstMessage share the value 7, so a comparison against either one matches both.
 */
namespace MivaFen.Xamarin.iOS
{
    class AddinTable
    {
        internal const int managerCache = 0x0;
        internal const int uriCache = 0x1;
        internal const int handlerInitialized = 0x2;
        internal const int cancelPosition = 0x3;
        internal const int idCache = 0x4;
        internal const int timerMap = 0x5;
        internal const int handlerCache = 0x6;
        internal const int containerCount = 7;
        internal const int firstMessage = 7;
        internal const int previousCancel = 8;
        internal const int rootKeywords = 9;
        public AddinTable()
        {
        }
    }
}
