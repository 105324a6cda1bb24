namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A set of 24 consecutive values from 0 to 23. The numbers are explicit, so reordering the
    /// names keeps each value.
    /// </summary>
    internal enum ActionType
    {
        timer = 0,
        nextContainer = 1,
        valuesMap = 2,
        captionEnabled = 3,
        containerID = 4,
        cancelMap = 5,
        windowLength = 6,
        keywordsList = 7,
        childUserData = 8,
        rootQuery = 9,
        previousColor = 10,
        firstQuery = 11,
        lastVariable = 12,
        childWindow = 13,
        uriList = 14,
        windowCollection = 15,
        childValues = 16,
        generatorSet = 17,
        lockCache = 18,
        rootNames = 19,
        activeValues = 20,
        logCache = 21,
        nextOutput = 22,
        pathHeader = 23
    }
}
