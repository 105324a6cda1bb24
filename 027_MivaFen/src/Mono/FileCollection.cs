/*
 * Names six sequential int values from 0 to 5, so default(FileCollection) is syncObjectHandle.
 */
namespace MivaFen.Mono;

internal enum FileCollection : int {
    syncObjectHandle = 0,
    firstNode = 1,
    nodeInstance = 2,
    handlerID = 3,
    nodeID = 4,
    lastCaption = 5,
}
