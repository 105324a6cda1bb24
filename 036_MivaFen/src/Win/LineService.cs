/*
 * Seven names mapped to scattered int values: 9, 12, 256 to 258, 4096 and 4097.
 */
namespace MivaFen.Win
{
    internal enum LineService {
        previousMessage = 9,

        wrapperInitialized = 12,

        fontCollection = 4096,

        handlerDisposed = 256,

        windowCollection = 257,

        uriLength = 258,

        captionEnabled = 4097,
    }
}
