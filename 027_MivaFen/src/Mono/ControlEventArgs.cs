/*
 * lastCaption is set to nodeID, so both names hold the value 4.
 */
namespace MivaFen.Mono
{
internal enum ControlEventArgs
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 3,
nodeID = 4,
lastCaption = nodeID
}
}
