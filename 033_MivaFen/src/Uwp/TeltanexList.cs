namespace MivaFen.Uwp
{
    /// <summary>
    /// Assigns fourteen names to values zero through nine, with four pairs sharing a value: zero,
    /// one, six and nine each carry two names.
    /// </summary>
    enum TeltanexList
    {
        keywordsToken = 0,
        idInitialized = 0,
        pathAvailable = 1,
        handler = 1,
        nodeMap = 2,
        wrapperAvailable = 3,
        childGenerator = 4,
        filterCollection = 5,
        optionsList = 6,
        rootCategory = 6,
        messageEnabled = 7,
        dataLength = 8,
        firstLine = 9,
        previousManager = 9,
    }
}
