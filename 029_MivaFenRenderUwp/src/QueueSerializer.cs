/*
 * Declares four constants valued 0 to 3, whose names and values match the first four members of
 * ActivatorQueue.
 */
namespace MivaFen.Render.Uwp
{
    internal enum QueueSerializer
    {
        keywordsSet, handlerInstance,
        wrapperCollection, pathInitialized,
    }
}
