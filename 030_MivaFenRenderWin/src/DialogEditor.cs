/*
 * Plain holder of three int fields with no behavior.
 */
namespace MivaFen.Render.Win
{
    internal class DialogEditor {
        internal int firstName;
        internal int querySet;
        internal int addressDisposed;
    }
}
