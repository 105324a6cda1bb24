/*
 * Defines twenty-five integer-backed named values, numbered consecutively from zero through
 * twenty-four with no gaps or repeats, so each number maps back to exactly one name.
 */
namespace MivaFen.Uwp
{
    enum ProjectHelper
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
        nodeMap = 4,
        wrapperAvailable = 5,
        childGenerator = 6,
        filterCollection = 7,
        optionsList = 8,
        rootCategory = 9,
        messageEnabled = 10,
        dataLength = 11,
        firstLine = 12,
        previousManager = 13,
        previousUri = 14,
        colorList = 15,
        childUri = 16,
        currentUrl = 17,
        userDataCache = 18,
        valuesHandle = 19,
        captionCount = 20,
        pathHeader = 21,
        childPropStore = 22,
        containerMap = 23,
        /// <summary>
        /// colorSet holds the highest value, so appending members after it leaves every existing
        /// number unchanged.
        /// </summary>
        colorSet = 24
    }
}
