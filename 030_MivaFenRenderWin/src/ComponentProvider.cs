/*
 * Holds three integer fields with no behavior of its own.
 */
namespace MivaFen.Render.Win
{
    internal class ComponentProvider
    {
        internal int queryEnabled;

        internal int optionsInitialized;

        internal int windowHandle;
    }
}
