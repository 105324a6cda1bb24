/*
 * Names twenty-four internal constants numbered contiguously from zero to twenty-three; the first
 * five repeat DirectorySet's names and values.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum ConnectionTree
    {
        optionsDisposed = 0,
        nextOptions = 1,
        pathMap = 2,
        sessionCollection = 3,
        captionList = 4,
        currentUrl = 5,
        currentCaption = 6,
        firstTimer = 7,
        containerLength = 8,
        propStoreLength = 9,
        lineAvailable = 10,
        windowCollection = 11,
        messageDisposed = 12,
        versionCache = 13,
        uriList = 14,
        pathCollection = 15,
        dataCollection = 16,
        previousCaption = 17,
        variableSet = 18,
        syncObjectPosition = 19,
        cancelAvailable = 20,
        userDataHandle = 21,
        rootLock = 22,
        /// <summary>
        /// Highest value; members added after it leave the existing numbers unchanged.
        /// </summary>
        reasonInitialized = 23
    }
}
