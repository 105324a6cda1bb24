namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Values are implicit, running 0 to 23 in declaration order, so reordering or inserting
    /// members changes the numbers of later ones.
    /// </summary>
    internal enum ActivityService
    {
        keywordsToken, idInitialized, pathAvailable, handler, nodeMap, wrapperAvailable, childGenerator, filterCollection, optionsList, rootCategory, messageEnabled, dataLength, firstLine, previousManager, previousUri, colorList, childUri, currentUrl, userDataCache, valuesHandle, captionCount, pathHeader, childPropStore, containerMap
    }
}
