/*
 * Declares three integer enums that share member names and numbering. Each starts at dataAvailable
 * = 0 and counts up by one. OutlineService reuses the first three names of ServerLoader and
 * StreamDictionary reuses its first five, so a shared name has the same value in every enum.
 * ServerLoader runs to valuesInstance = 23.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal enum OutlineService
{
    dataAvailable = 0,
    wrapperEnabled = 1,
    timerList = 2,
}

internal enum ServerLoader
{
    dataAvailable = 0,
    wrapperEnabled = 1,
    timerList = 2,
    syncObjectCollection = 3,
    variableCollection = 4,
    queryID = 5,
    firstReason = 6,
    optionsCache = 7,
    previousWindow = 8,
    parentId = 9,
    filterCollection = 10,
    parentFont = 11,
    timerCount = 12,
    fontHeader = 13,
    messageEnabled = 14,
    sessionCollection = 15,
    generatorHeader = 16,
    sessionHandle = 17,
    handlerID = 18,
    outputLength = 19,
    firstOutput = 20,
    userDataDisposed = 21,
    nextHandler = 22,
    valuesInstance = 23,
}

internal enum StreamDictionary
{
    dataAvailable = 0,
    wrapperEnabled = 1,
    timerList = 2,
    syncObjectCollection = 3,
    variableCollection = 4,
}
