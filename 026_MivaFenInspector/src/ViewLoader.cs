/*
 * Declares six int constants valued 0 through 5 in order, beside an empty constructor.
 */
namespace MivaFen.Inspector
{
    internal class ViewLoader
    {
        public ViewLoader()
        {
        }

        internal const int lineAvailable = 0;
        internal const int managerInitialized = 1;
        internal const int activeMessage = 2;
        internal const int lastPropStore = 3;
        internal const int childVariable = 4;
        internal const int messageCollection = 5;
    }
}
