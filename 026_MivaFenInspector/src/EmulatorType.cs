/*
 * Names the case values 0, 1 and 2 that OutlineType.AddPane switches on, together with two further
 * values, 3 and 4.
 */
namespace MivaFen.Inspector
{
    class EmulatorType
    {
        internal const int lineAvailable = 0;
        internal const int managerInitialized = 1;
        internal const int activeMessage = 2;
        internal const int lastPropStore = 3;
        internal const int childVariable = 4;
    }
}
