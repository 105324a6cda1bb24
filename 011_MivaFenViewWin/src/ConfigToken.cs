/*
 * Enumerates the kinds of token a LineStream carries; ConnectionEditor always passes
 * windowCollection, while PackageToken callers choose their own value.
 */
namespace MivaFen.View.Win
{
    internal enum ConfigToken
    {
        objectRegistry = 0,
        generationID = 1,
        handlerCount = 2,
        handlerDisposed = 3,
        windowCollection = 4,
        uriLength = 5,
        captionEnabled = 6,
        dataInitialized = 7,
        namesMap = 8,
        uriInstance = 9,
        activeSession = 10,
        activeName = 11,
        generatorCollection = 12,
        nextSyncObject = 13,
        lastReason = 14,
    }
}
