/*
 * Numbers 31 names from 0 to 30 in declaration order, and adds currentReason as a second name for
 * 21.
 */
namespace MivaFen.Win
{
    internal enum ConditionStack {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 3,

        windowCollection = 4,

        uriLength = 5,

        captionEnabled = 6,

        dataInitialized = 7,

        namesMap = 8,

        uriInstance = 9,

        activeSession = 10,

        activeName = 11,

        generatorCollection = 12,

        nextSyncObject = 13,

        lastReason = 14,

        dataPosition = 15,

        timerDisposed = 16,

        activeNode = 17,

        fontDisposed = 18,

        pathHeader = 19,

        currentId = 20,

        cancelAvailable = 21,

        namesToken = 22,

        idHeader = 23,

        namesHeader = 24,

        firstValues = 25,

        lastOutput = 26,

        previousContainer = 27,

        optionsInstance = 28,

        previousSession = 29,

        colorHandle = 30,

        /// <summary>
        /// Alias of cancelAvailable (21), so the two compare equal. ToString on 21 may give either
        /// name, and a switch cannot use both as case labels.
        /// </summary>
        currentReason = cancelAvailable
    }
}
