/*
 * Declares three enum members with implicit values zero, one and two.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum PluginDictionary
    {
        previousMessage,
        firstColor,
        generatorList,
    }
}
