/*
 * Declares an enum numbered implicitly from 0 to 30, with one final member set back to an earlier
 * value.
 */
namespace MivaFen.Uwp
{
    internal enum PaneFactory
    {

        KeywordsSet,


        HandlerInstance,


        WrapperCollection,


        PathInitialized,
        SessionLength,
        MessageList,
        NextAddress,
        RootCancel,
        HandlerSet,
        ManagerHandle,
        PreviousReason,
        AddressCount,
        CurrentLog,
        GeneratorList,
        KeywordsInstance,
        ManagerInitialized,
        VersionCollection,
        UrlPosition,
        ValuesInstance,
        LastKeywords,
        WrapperMap,
        ReasonLength,
        MessageCollection,
        TimerID,
        UserDataCount,
        UserDataID,
        UrlDisposed,
        PathPosition,
        FilterEnabled,
        PropStoreSet,
        /// <summary>
        /// Last implicitly numbered member, 30.
        /// </summary>
        DataHandle,
        /// <summary>
        /// Explicitly 21, the same value as ReasonLength, so casting 21 to this enum cannot tell
        /// the two apart.
        /// </summary>
        LastHandler = 21
    }
}
