/*
 * Declares five enum members with implicit values 0 to 4.
 */
namespace MivaFen.Uwp
{
    internal enum ToolbarProvider
    {

        KeywordsSet,

        HandlerInstance,

        WrapperCollection,

        PathInitialized,

        SessionLength
    }
}
