/*
 * Internal enum with explicit values running 0 to 20 without gaps, where each member is one more
 * than the one before it.
 */
namespace MivaFen.Mono
{
internal enum ConfigLoader
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 3,
nodeID = 4,
lastCaption = 5,
optionsLength = 6,
outputList = 7,
nodePosition = 8,
nodeAvailable = 9,
colorCount = 10,
filterHeader = 11,
rootTimer = 12,
variableCollection = 13,
childWrapper = 14,
urlInstance = 15,
activeColor = 16,
firstLine = 17,
propStoreCollection = 18,
activeNode = 19,
logCount = 20
}
}
