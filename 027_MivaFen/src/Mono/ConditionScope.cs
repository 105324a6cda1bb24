/*
 * Flags of single bits 1 to 32; outputList is 63, all six bits combined.
 */
using System;

namespace MivaFen.Mono
{
[Flags]
internal enum ConditionScope
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 4,
nodeID = 8,
lastCaption = 16,
optionsLength = 32,
outputList = 63
}
}
