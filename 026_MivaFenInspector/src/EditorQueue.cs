/*
 * Holds named integer constants, two of which (lastPropStore and childVariable) share the value 3;
 * the class has no state or methods.
 */
namespace MivaFen.Inspector
{
    class EditorQueue
    {
        internal const int lockMap = 7;
        internal const int activeManager = 5;
        internal const int addressAvailable = 6;
        internal const int rootUri = 8;
        internal const int lastPropStore = 3;
        internal const int childVariable = 3;
        internal const int messageCollection = 4;
        internal const int activeMessage = 2;
        internal const int managerInitialized = 1;
        internal const int lineAvailable = 0;
    }
}
