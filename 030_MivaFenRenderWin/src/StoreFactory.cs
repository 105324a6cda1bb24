/*
 * Named compile-time constants. Const values are copied into each place they are used when it is
 * compiled, so code using them must be rebuilt after a change.
 */
namespace MivaFen.Render.Win
{
    internal class StoreFactory
    {
        /// <summary>
        /// Negation of nextReason, which is 2 to the 20th.
        /// </summary>
        internal const int activeMessage = -1048576;

        internal const int nextReason = 1048576;

        internal const double activeLock = 2.220446049250313E-16;

        internal const double caption = 1.4142135623730951;

        internal const int colorAvailable = 32;

        internal const float @lock = 3.1415927f;

        internal const int parentReason = 17;

        internal const int currentMessage = 15;

        internal const int activeColor = 256;

        internal const int childFont = 8;

        internal const int containerAvailable = 256;

        internal const int nodeDisposed = 255;

        internal const int userDataID = 12;

        internal const int lastReason = 4096;

        /// <summary>
        /// 4095 has the low 12 bits set, one less than lastReason.
        /// </summary>
        internal const int pathMap = 4095;

    }
}
