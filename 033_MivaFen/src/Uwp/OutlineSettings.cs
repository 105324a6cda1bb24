/*
 * Lists twenty-five members numbered implicitly 0 to 24, so inserting or reordering members shifts
 * every later number, including any stored or compared integers.
 */
namespace MivaFen.Uwp
{
    internal enum OutlineSettings
    {
        /// <summary>
        /// Numbered 0, so default(OutlineSettings) equals lineSet.
        /// </summary>
        lineSet,
        colorInitialized,
        cancelInitialized,
        generatorAvailable,
        firstNames,
        categoryID,
        colorHandle,
        valuesList,
        containerSet,
        outputAvailable,
        syncObjectToken,
        rootAddress,
        queryCache,
        filterHeader,
        addressPosition,
        containerLength,
        nextVariable,
        categoryList,
        namesLength,
        childSyncObject,
        captionToken,
        parentOutput,
        rootLock,
        previousVariable,
        idList
    }
}
