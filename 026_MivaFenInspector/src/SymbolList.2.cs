/*
 * Declares two int enums whose member names match but whose values differ: the first starts at 1,
 * the second at -1.
 */
namespace MivaFen.Inspector
{
    internal enum SymbolListContextEditor : int
    {
        lineAvailable = 1,
        managerInitialized = 2,
        activeMessage = 3,
    }

    internal enum SymbolSerializerContextEditor : int
    {
        lineAvailable = -1,
        managerInitialized = 0,
        activeMessage = 1,
        lastPropStore = 2,
        childVariable = 3,
        messageCollection = 4,
    }
}
