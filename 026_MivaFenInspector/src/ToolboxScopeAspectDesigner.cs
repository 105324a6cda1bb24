/*
 * Values 0 to 6, then 8 to 10 with 7 unnamed, then jumps to 32844 and 32845.
 */
namespace MivaFen.Inspector {
    internal enum ToolboxScopeAspectDesigner {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 3,
        addressSet = 4,
        queryHeader = 5,
        addressMap = 6,
        timer = 8,
        managerInstance = 9,
        previousContainer = 10,
        generatorCache = 32844,
        userDataID = 32845,
    }
}
