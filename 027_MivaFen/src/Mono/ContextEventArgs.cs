/*
 * Explicit values 0 to 6 in declaration order, under a Flags attribute.
 */
using System;

namespace MivaFen.Mono
{
[Flags]
internal enum ContextEventArgs
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 3,
nodeID = 4,
lastCaption = 5,
optionsLength = 6
}
}
