/*
 * Defines five integer constants numbered 0 to 4; the class has no fields and no behaviour.
 */
namespace MivaFen.Win
{
    internal class GroupFactory
    {
        public GroupFactory()
        {
        }

        internal const int activeMessage = 0;
        internal const int nextReason = 1;
        internal const int activeLock = 2;
        internal const int caption = 3;
        internal const int colorAvailable = 4;
    }
}
