/*
 * Declares a Flags enumeration with one member, generator, set to 1.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum NetworkToken : int
    {
        generator = 1,
    }
}
