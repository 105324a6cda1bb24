/*
 * A plain holder of five double values, with no behaviour of its own.
 */
namespace SeldaZo
{
    class StreamAttribute
    {
        internal double addressDisposed;
        internal double parentSession;
        internal double urlDisposed;
        internal double categoryPosition;
        internal double addressLength;
    }
}
