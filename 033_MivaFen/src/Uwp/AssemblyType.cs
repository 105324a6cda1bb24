/*
 * Declares single-bit flags 1 through 16 that combine with bitwise OR.
 */
using System;

namespace MivaFen.Uwp
{
    [Flags()]
    internal enum AssemblyType
    {

        KeywordsSet = 1,


        HandlerInstance = 2,


        WrapperCollection = 4,


        PathInitialized = 8,


        SessionLength = 16,

        /// <summary>
        /// Masks bits 8 to 15, so it overlaps no single-bit member above.
        /// </summary>
        MessageList = 65280
    }
}
