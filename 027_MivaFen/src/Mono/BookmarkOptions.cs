/*
 * Explicit values -1 to 6; syncObjectHandle takes -1, below all the others.
 */
namespace MivaFen.Mono
{
internal enum BookmarkOptions
{
syncObjectHandle = -1,
firstNode = 0,
nodeInstance = 1,
handlerID = 2,
nodeID = 3,
lastCaption = 4,
optionsLength = 5,
outputList = 6
}
}
