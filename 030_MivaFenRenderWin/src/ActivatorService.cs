/*
 * Holds five double fields and no logic, so other code reads and writes them directly.
 */
namespace MivaFen.Render.Win
{
    internal class ActivatorService
    {
        internal double userDataCollection;
        internal double urlDisposed;
        internal double valuesAvailable;
        internal double captionSet;
        internal double parentWrapper;
    }
}
