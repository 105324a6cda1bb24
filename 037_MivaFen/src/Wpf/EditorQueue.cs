/*
 * A flags enum with one bit, 1, so the default 0 names no member.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum EditorQueue
    {
        activeCancel = 1,
    }
}
