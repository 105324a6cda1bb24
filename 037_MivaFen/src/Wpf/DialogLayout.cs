/*
 * Declares twenty-one named values numbered consecutively from 0 to 20; uriInitialized is the zero
 * value that an unset field of this type holds.
 */
namespace MivaFen.Wpf
{
    internal enum DialogLayout
    {
        uriInitialized = 0,
        generatorDisposed = 1,
        childVersion = 2,
        previousCaption = 3,
        activeSession = 4,
        variableID = 5,
        addressToken = 6,
        fontPosition = 7,
        categoryHandle = 8,
        sessionInitialized = 9,
        currentNames = 10,
        lastColor = 11,
        idCollection = 12,
        userDataID = 13,
        wrapperCollection = 14,
        log = 15,
        nodeCount = 16,
        reasonCount = 17,
        nameAvailable = 18,
        sessionEnabled = 19,
        lineToken = 20,
    }
}
