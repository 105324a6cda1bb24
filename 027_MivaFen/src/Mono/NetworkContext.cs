/*
 * Flags enum of four single-bit members that combine with bitwise OR.
 */
namespace MivaFen.Mono
{
    using System;
    [Flags]
    internal enum NetworkContext
    {
        categoryList = 0x1,
        parentValues = 0x2,
        nodeCache = 0x4,
        variableID = 0x8
    }
}
