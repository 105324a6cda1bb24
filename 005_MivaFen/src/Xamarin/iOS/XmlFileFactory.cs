/*
 * Declares four single-bit flags; combine them with bitwise OR, e.g. 0x1 | 0x4 = 5.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// With Flags, ToString of 3 gives "managerCache, uriCache".
    /// </summary>
    [Flags]
    internal enum XmlFileFactory
    {
        managerCache        = 0x00000001,
        uriCache            = 0x00000002,
        handlerInitialized  = 0x00000004,
        cancelPosition      = 0x00000008,
    }
}
