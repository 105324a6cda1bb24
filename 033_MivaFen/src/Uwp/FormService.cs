/*
 * Declares bit flags whose zero member means no bits set.
 */
using System;

namespace MivaFen.Uwp
{
    [Flags()]
    internal enum FormService
    {

        /// <summary>
        /// Zero, so HasFlag(KeywordsSet) returns true for any value.
        /// </summary>
        KeywordsSet = 0,

        HandlerInstance = 1,

        WrapperCollection = 2,


        PathInitialized = 4,


        SessionLength = 8,


        MessageList = 16,


        /// <summary>
        /// Equals 1|2|4|8|16, all five single-bit members combined.
        /// </summary>
        NextAddress = 31
    }
}
