/*
 * Fourteen kinds numbered 0 to 13 by declaration order; BitmapStream passes nextLog, value 3, to
 * DomainStack.
 */
namespace MivaFen.View.Win
{
    enum LineConverter
    {
        nodeDisposed,
        rootVariable,
        lockEnabled,
        nextLog,
        childGenerator,
        variableCount,
        captionCache,
        firstFont,
        logCollection,
        lineDisposed,
        lastTimer,
        generator,
        rootContainer,
        messageLength,
    }
}
