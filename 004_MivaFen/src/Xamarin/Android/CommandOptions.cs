/*
 * Internal enum of twenty-one members with no explicit values, so each equals its position
 * counting from zero; inserting or reordering members shifts every later value.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines tags for working with CommandOptions entities.
    /// </summary>
    internal enum CommandOptions
    {
        handlerID,
        wrapperHandle,
        previousReason,
        fontHeader,
        pathCount,
        idPosition,
        activeOptions,
        sessionDisposed,
        keywordsSet,
        dataList,
        filterToken,
        childReason,
        versionSet,
        handlerAvailable,
        activeReason,
        messageID,
        dataCount,
        previousSession,
        sessionList,
        addressEnabled,
        /// <summary>
        /// Last member, value 20.
        /// </summary>
        categoryEnabled,
    }
}
