/*
 * A flags enum with a single bit value, so values can be combined bitwise.
 */
using System;

namespace MivaFen.Mono
{    
    [Flags]
    internal enum AssemblySet : int
    {
        rootManager = 0x000001
    };         
}
