/*
 * Enumeration of 25 members numbered implicitly from 0. Its first sixteen names match
 * EmulatorStream's in the same order and so get equal numbers, yet it is a separate type.
 */
using System.Collections.Concurrent;

namespace MivaFen.Win
{
    /// <summary>
    /// Win cross platform compilation helper enumeration.
    /// </summary>
    internal enum IconLoader
    {
        activeManager,
        dataPosition,
        nextFilter,
        managerToken,
        parentVersion,
        currentLock,
        filterHandle,
        dataSet,
        previousCaption,
        optionsLength,
        childManager,
        uriDisposed,
        queryAvailable,
        queryDisposed,
        variablePosition,
        variableCount,
        syncObjectCollection,
        optionsMap,
        filterCollection,
        keywordsEnabled,
        filterCount,
        pathMap,
        rootPath,
        syncObjectDisposed,
        /// <summary>
        /// Final member with value 24. The trailing comma after it is legal C# and adds no member.
        /// </summary>
        captionID,
    }
}
