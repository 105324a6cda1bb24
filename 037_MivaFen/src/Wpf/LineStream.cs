/*
 * Single-bit flags that can be combined with bitwise OR.
 */
using System;
namespace MivaFen.Wpf
{
    [Flags]
    internal enum LineStream
    {
        activeColor = 1,
        firstCancel = 2,
        logLength = 4,
        timerCount = 8
    }
}
