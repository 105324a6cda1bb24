/*
 * Named integer codes from 0 to 9. addressAvailable and lockMap share the value 7, so either name
 * yields the same code and the two cannot be told apart once compiled.
 */
namespace MivaFen.Inspector
{
    internal class ToolbarToken
    {
        internal const int lineAvailable = 0;

        internal const int managerInitialized = 1;

        internal const int activeMessage = 2;

        internal const int lastPropStore = 3;

        internal const int childVariable = 4;

        internal const int messageCollection = 5;

        internal const int activeManager = 6;

        internal const int addressAvailable = 7;

        internal const int lockMap = 7;

        internal const int rootUri = 8;

        internal const int currentName = 9;
    }
}
