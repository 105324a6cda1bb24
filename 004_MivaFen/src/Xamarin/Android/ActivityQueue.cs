/*
 * Stores fixed integer settings as static readonly fields, some derived from others, so their
 * values depend on declaration order and static constructor timing.
 */
namespace MivaFen.Xamarin.Android
{
    internal struct ActivityQueue
    {
        internal static readonly int windowCount;
        internal static readonly int logSet = 4096;
        internal static readonly int activeLog = 1024;
        internal static readonly int userDataPosition = 4;
        internal static readonly int generatorToken = 2;
        internal static readonly int valuesMap = 4;
        internal static readonly int containerEnabled = 3;
        internal static readonly int nameCount = 1;
        internal static readonly int rootGenerator = 16;
        internal static readonly int timerCache = 2;
        internal static readonly int reasonList = 32;
        /// <summary>
        /// Initializers run in textual order, so valuesMap and timerCache must stay above these
        /// lines or they would read 0 here. Here addressAvailable is 4 * 2 = 8.
        /// </summary>
        internal static readonly int filterCollection = valuesMap;
        internal static readonly int addressAvailable = valuesMap * timerCache;
        internal static readonly int cancelEnabled = valuesMap;

        static ActivityQueue()
        {
            // Runs after every field initializer, so windowCount is 3 * 4 - 2 = 10.
            windowCount = containerEnabled * valuesMap - generatorToken;
        }
    }
}
