/*
 * Numbers seven flags 0 to 6 in sequence, so 3, 5 and 6 equal unions of the single-bit members.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum SymbolDesigner
    {
        uriInitialized = 0,
        generatorDisposed = 1,
        childVersion = 2,
        previousCaption = 3,
        activeSession = 4,
        variableID = 5,
        addressToken = 6,
    }
}
