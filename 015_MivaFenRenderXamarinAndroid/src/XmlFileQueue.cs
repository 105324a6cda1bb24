/*
 * Holds three string constants; nextPath adds one part to the others' shared value.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class XmlFileQueue
    {
        private const string shortVersion = "8.3.3";
        internal const string nextPath = "8.3.3.1";
        internal const string rootPropStore = "8.3.3";
    }
}
