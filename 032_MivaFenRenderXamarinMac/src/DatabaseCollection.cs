/*
 * Holds five double fields the assembly can read and write directly; the class has no behaviour.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DatabaseCollection
    {
        internal double activeWindow;
        internal double optionsAvailable;
        internal double handler;
        internal double valuesCache;
        internal double messageEnabled;
    }
}
