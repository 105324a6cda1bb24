/*
 * Declares an enum whose members take implicit values in declaration order, from KeywordsSet at 0
 * to TimerID at 23.
 */
namespace MivaFen.Uwp
{
    internal enum PluginScope
    {

        KeywordsSet,


        HandlerInstance,


        WrapperCollection,


        /// <summary>
        /// Each member is one more than the one above it, so inserting a member shifts every later
        /// value.
        /// </summary>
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
        TimerID
    }
}
