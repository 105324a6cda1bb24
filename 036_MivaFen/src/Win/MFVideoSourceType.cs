/*
 * Four enums whose members count up from zero in declaration order; ActivatorEventArgs also has
 * one negative member outside that run.
 */
namespace MivaFen.Win
{
    internal enum ActivatorDictionary
    {
        namesList = 0,
        nextUri = 1,
        nameInstance = 2,
        lineHeader = 3,
        outputID = 4
    }

    internal enum ActivatorEventArgs
    {
        namesList = 0,
        nextUri = 1,
        nameInstance = 2,
        lineHeader = 3,
        outputID = 4,
        containerSet = 5,
        activeVariable = 6,
        currentQuery = 7,
        colorMap = 8,
        /// <summary>
        /// Negative, so it lies below the 0 to 8 sequence and is never produced by counting up from
        /// zero.
        /// </summary>
        pathInitialized = -2
    }

    internal enum AssistantStack
    {
        namesList = 0,
        nextUri = 1,
        nameInstance = 2,
        lineHeader = 3,
        outputID = 4
    }

    /// <summary>
    /// Has no explicit values, so the members take 0 to 5 in declaration order.
    /// </summary>
    internal enum ConfigTree
    {
        namesList,
        nextUri,
        nameInstance,
        lineHeader,
        outputID,
        containerSet
    }
}
