/*
 * One span cell: lineInstance is its start column, sessionMap its pixel count.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    class ProcessCollection
    {
        internal int lineInstance, sessionMap, versionInitialized;
    }
}
