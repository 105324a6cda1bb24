namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Values are numbered from 0 in declaration order, so members must not be reordered or
    /// inserted in the middle.
    /// </summary>
    internal enum TeltanexConverter
    {
        valuesEnabled = 0,
        optionsCollection,
        currentMessage,
        currentLog,
        firstId,
        parentFilter,
        colorHandle,
        fontInitialized,
        activeCategory,
        syncObject,
        parentAddress,
        urlDisposed,
        urlLength,
        optionsHeader,
        keywordsID
    }
}
