/*
 * Declares an internal enum of twenty-four named integer constants, numbered one by one without
 * gaps from 0 to 23.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum ConfigOptions
    {
        /// <summary>
        /// The first three names and values reappear in ProjectHelper, so renumbering them here
        /// breaks that match.
        /// </summary>
        addressInstance = 0,
        queryHeader = 1,
        currentCategory = 2,
        urlHandle = 3,
        lockHeader = 4,
        parentManager = 5,
        logHandle = 6,
        activeUrl = 7,
        namesCount = 8,
        nextWindow = 9,
        variableCount = 10,
        timerSet = 11,
        queryList = 12,
        uriToken = 13,
        pathPosition = 14,
        variableCollection = 15,
        namesToken = 16,
        managerCount = 17,
        sessionPosition = 18,
        nodeToken = 19,
        windowLength = 20,
        lockInitialized = 21,
        idPosition = 22,
        currentPropStore = 23,        
    }
}
