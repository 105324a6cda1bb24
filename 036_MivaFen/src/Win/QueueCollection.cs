/*
 * Holds integer constants; two share a value, and others are negative or hexadecimal.
 */
namespace MivaFen.Win
{
    internal static class QueueCollection
    {
        internal const int namesList                      = 15;
        /// <summary>
        /// Equals namesList, so the two constants can't be told apart at run time.
        /// </summary>
        internal const int nextUri                      = 15;
        internal const int nameInstance              =  0;
        internal const int lineHeader               =  1;
        internal const int outputID            =  2;

        internal const int containerSet            = -2;
        internal const int activeVariable            = -3;

        internal const int currentQuery            = -5;

        /// <summary>
        /// 0x4000 is 16384 and 0x400 is 1024; each sets a single bit.
        /// </summary>
        internal const int colorMap         = 0x4000;
        internal const int pathInitialized          = 0x400;
    }
}
