namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines NodeConverter entity.
    /// </summary>
    internal enum NodeConverter
    {
        /// <summary>
        /// Values run 0 to 10 in declaration order; filterToken, the last member, is 10.
        /// default(NodeConverter) equals handlerID.
        /// </summary>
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

        /// <summary>
        /// Filter token.
        /// </summary>
        filterToken,     
    }
}
