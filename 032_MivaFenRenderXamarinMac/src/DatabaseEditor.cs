/*
 * Holds five double fields with no behavior, all readable and writable anywhere within the
 * assembly.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DatabaseEditor
    {
        internal double activeOptions;

        internal double parentFilter;

        internal double messageCount;

        internal double cancelID;

        internal double versionPosition;
    }
}
