/*
 * Holds six integer constants counting down by one from 1 to -4. The class carries no state, and
 * its constructor does nothing.
 */
namespace MivaFen.Inspector
{
    internal class ActionSet
    {
        internal const int lineAvailable = 1;
        internal const int managerInitialized = 0;
        internal const int activeMessage = -1;
        internal const int lastPropStore = -2;
        internal const int childVariable = -3;
        internal const int messageCollection = -4;

        public ActionSet()
        {
        }
    }
}
