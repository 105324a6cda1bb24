/*
 * Declares two enum members with implicit values 0 and 1.
 */
namespace MivaFen.Uwp
{
    internal enum PluginSite
    {

        KeywordsSet,


        HandlerInstance
    }
}
