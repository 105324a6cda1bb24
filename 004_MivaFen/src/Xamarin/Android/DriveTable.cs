using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines drive table entity.
    /// </summary>
    [Flags]
    internal enum DriveTable
    {
        /// <summary>
        /// Each member is a single bit, so members can be combined with bitwise OR and tested with
        /// HasFlag.
        /// </summary>
        handlerID = 1,

        wrapperHandle = 2,

        previousReason = 4,

        /// <summary>
        /// 0x00000008 is bit 3, following 1, 2 and 4; a new flag would take 16.
        /// </summary>
        fontHeader = 0x00000008,
    }
}
