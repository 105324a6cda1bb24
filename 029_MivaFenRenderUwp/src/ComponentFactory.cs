namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// The first five names repeat DriveInfo in the same order and get the same values 0 to 4.
    /// Converting between the two enums by casting relies on that shared prefix, so keep both
    /// orders in step.
    /// </summary>
    enum ComponentFactory
    {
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
        previousVariable
    }
}
