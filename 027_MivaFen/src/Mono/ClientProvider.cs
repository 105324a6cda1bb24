/*
 * Values 0 to 6 are contiguous, then numbering jumps to 16 and runs to 21.
 */
namespace MivaFen.Mono
{
internal enum ClientProvider
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 3,
nodeID = 4,
lastCaption = 5,
optionsLength = 6,
outputList = 16,
nodePosition = 17,
nodeAvailable = 18,
colorCount = 19,
filterHeader = 20,
rootTimer = 21
}
}
