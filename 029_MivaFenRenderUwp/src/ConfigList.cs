namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Names as they stand; the first members match the vertex fields used for position and colour.
    /// </summary>
    internal enum ConfigList
    {
        parentLine,
        childLock,
        currentUrl,
        filterSet,
        nextName,
        nextReason,
        optionsCache,
        managerCollection,
        lineID,
        captionLength,
        reasonPosition,
        filterHeader,
        optionsCollection,
        colorEnabled,
        logCollection,
        optionsInstance,
        generatorToken,
        currentNode,
        syncObjectDisposed,
        generatorCollection,
        valuesMap,
        activeCaption,
        messageInstance,
        activeAddress,
    }
}
