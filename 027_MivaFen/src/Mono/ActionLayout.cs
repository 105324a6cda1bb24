/*
 * Flags: lastCaption is 4|8 = 12, optionsLength is 1|4|8 = 13 and outputList is 1|2 = 3; the
 * higher bits start at 16.
 */
using System;

namespace MivaFen.Mono
{
[Flags]
internal enum ActionLayout
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 4,
nodeID = 8,
lastCaption = handlerID | nodeID,
optionsLength = firstNode | handlerID | nodeID,
outputList = firstNode | nodeInstance,
nodePosition = 16,
nodeAvailable = 32,
colorCount = 64
}
}
