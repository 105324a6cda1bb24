/*
 * Names 0 to 8 in order, plus uriInstance at -2, which compares below every other member.
 */
namespace MivaFen.Win
{
    internal enum DriveDictionary {

        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 3,

        windowCollection = 4,

        uriLength = 5,

        captionEnabled = 6,

        dataInitialized = 7,

        namesMap = 8,

        uriInstance = -2,
    }
}
