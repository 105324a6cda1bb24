/*
 * Groups five internal double fields that start at zero and have no validation.
 */
namespace MivaFen.Render.Win
{
    internal class AssistantTree
    {
        internal double firstName;
        internal double querySet;
        internal double addressDisposed;
        internal double captionToken;
        internal double filterPosition;
    }
}
