using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines template stream entity.
    /// </summary>
    internal enum TemplateStream
    {
        /// <summary>
        /// Handler id.
        /// </summary>
        handlerID,

        /// <summary>
        /// Wrapper handle.
        /// </summary>
        wrapperHandle,

        /// <summary>
        /// Previous reason.
        /// </summary>
        previousReason,

        /// <summary>
        /// Font header.
        /// </summary>
        fontHeader,

        /// <summary>
        /// Path count.
        /// </summary>
        pathCount,

        /// <summary>
        /// Id position.
        /// </summary>
        idPosition,

        /// <summary>
        /// Active options.
        /// </summary>
        activeOptions,

        /// <summary>
        /// Session disposed.
        /// </summary>
        sessionDisposed,

        /// <summary>
        /// Keywords set.
        /// </summary>
        keywordsSet,

        /// <summary>
        /// Data list.
        /// </summary>
        dataList,

        /// <summary>
        /// Filter token.
        /// </summary>
        filterToken,

        /// <summary>
        /// Child reason.
        /// </summary>
        childReason,

        /// <summary>
        /// Version set.
        /// </summary>
        versionSet,

        /// <summary>
        /// Handler available.
        /// </summary>
        handlerAvailable,

        /// <summary>
        /// Active reason.
        /// </summary>
        activeReason,

        /// <summary>
        /// Message id.
        /// </summary>
        messageID,

        /// <summary>
        /// Data count.
        /// </summary>
        dataCount,

        /// <summary>
        /// Previous session.
        /// </summary>
        previousSession,

        /// <summary>
        /// Session list.
        /// </summary>
        sessionList,

        /// <summary>
        /// Address enabled.
        /// </summary>
        addressEnabled,

        /// <summary>
        /// Category enabled.
        /// </summary>
        categoryEnabled,

        /// <summary>
        /// Keywords available.
        /// </summary>
        keywordsAvailable,

        /// <summary>
        /// Child user data.
        /// </summary>
        childUserData,

        /// <summary>
        /// Line map.
        /// </summary>
        lineMap,
    }
}
