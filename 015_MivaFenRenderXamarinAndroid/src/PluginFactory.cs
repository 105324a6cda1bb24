/*
 * Defines an internal enum of four members that take the default values 0 to 3.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum PluginFactory
    {
        lastManager,
        fontAvailable,
        captionMap,
        rootCaption,
    }
}
