/*
 * Declares five constants valued 0 to 4, whose names and values match the first five members of
 * ActivatorQueue.
 */
namespace MivaFen.Render.Uwp
{
    internal enum TeltanexInfo
    {
        keywordsSet, handlerInstance, 
        wrapperCollection, pathInitialized, 
        sessionLength,
    }
}
