/*
 * Declares three enum members with implicit values 0 to 2.
 */
namespace MivaFen.Uwp
{
    internal enum ServerDictionary
    {

        KeywordsSet,

        HandlerInstance,

        WrapperCollection
    }
}
