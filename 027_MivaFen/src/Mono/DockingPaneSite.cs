/*
 * Names five int-backed enum members, two of which share 3.
 */
namespace MivaFen.Mono;

internal enum DockingPaneSite : int {
    syncObjectHandle = 0,
    firstNode = 1,
    nodeInstance = 2,
    handlerID = 3,
    nodeID = 3,
}
