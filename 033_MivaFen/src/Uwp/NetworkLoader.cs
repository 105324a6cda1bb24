/*
 * Declares an enum numbered 0 to 6, then 16 through 20.
 */
namespace MivaFen.Uwp
{
    internal enum NetworkLoader
    {

        KeywordsSet,

        HandlerInstance,

        WrapperCollection,

        PathInitialized,

        SessionLength,

        MessageList,

        NextAddress,

        /// <summary>
        /// Later members count up from 16, leaving 7 through 15 unassigned.
        /// </summary>
        RootCancel = 16,

        HandlerSet,

        ManagerHandle,

        PreviousReason,

        AddressCount,

        CurrentLog
    }
}
