/*
 * Holds one span: absolute start x, length, and offset into ControlScope's coverage buffer.
 */
namespace MivaFen.Render.Win
{
    class ServerHelper
    {
        internal int userDataCollection;
        internal int urlDisposed;
        internal int valuesAvailable;
    }
}
