/*
 * Plain holder of three integer fields, with no behaviour of its own.
 */
namespace MivaFen.Render.Uwp
{
    class NodeType
    {
        internal int parentMessage;
        internal int firstMessage;
        internal int previousUrl;
    }
}
