using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines vector type entity.
    /// </summary>
    [Flags]
    internal enum VectorType
    {
        /// <summary>
        /// Members are bit masks that can be ORed together. The bits are not written in ascending
        /// order; for example, fontHeader is bit 14 and sessionDisposed is bit 12.
        /// </summary>
        handlerID = 0x00000001,

        wrapperHandle = 0x00000002,

        previousReason = 0x00000004,

        fontHeader = 0x00004000,

        pathCount = 0x00008000,

        idPosition = 0x00010000,

        /// <summary>
        /// 0x02000000 is bit 25. Checking a combined value for this mask with HasFlag or a bitwise
        /// AND also matches handlerAvailable, which has the same value.
        /// </summary>
        activeOptions = 0x02000000,

        sessionDisposed = 0x00001000,

        keywordsSet = 0x00002000,

        /// <summary>
        /// 0x00100000 is bit 20. Bits 17 to 19 and 21 belong to the members declared further down.
        /// </summary>
        dataList = 0x00100000,

        /// <summary>
        /// Filter token.
        /// </summary>
        filterToken = 0x00400000,

        /// <summary>
        /// Child reason.
        /// </summary>
        childReason = 0x00800000,

        /// <summary>
        /// Version set.
        /// </summary>
        versionSet = 0x01000000,

        /// <summary>
        /// Handler available.
        /// </summary>
        handlerAvailable = 0x02000000,

        /// <summary>
        /// Active reason.
        /// </summary>
        activeReason = 0x00020000,

        /// <summary>
        /// Message id.
        /// </summary>
        messageID = 0x00040000,

        /// <summary>
        /// Data count.
        /// </summary>
        dataCount = 0x00080000,

        /// <summary>
        /// Previous session.
        /// </summary>
        previousSession = 0x00200000,

        /// <summary>
        /// Session list.
        /// </summary>
        sessionList = 0x04000000,
    }
}
