using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines XmlFileService entity.
    /// </summary>
    internal enum XmlFileService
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
        sessionDisposed = 16,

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
    }
}
