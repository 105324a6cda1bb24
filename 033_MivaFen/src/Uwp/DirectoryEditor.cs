/*
 * Declares seven enum members with implicit values 0 through 6.
 */
namespace MivaFen.Uwp
{
    internal enum DirectoryEditor
    {

        KeywordsSet,

        HandlerInstance,

        WrapperCollection,

        PathInitialized,

        SessionLength,

        MessageList,

        NextAddress
    }
}
