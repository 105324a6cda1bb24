/*
 * Plain holder of five internal integer fields, with no methods.
 */
namespace MivaFen.Xamarin.Mac
{
    class PluginToken
    {
        internal int previousFilter;
        internal int firstValues;
        internal int lockHandle;
        internal int nextPath;
        internal int childManager;
    }
}
