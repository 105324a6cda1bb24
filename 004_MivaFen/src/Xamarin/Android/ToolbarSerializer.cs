namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines toolbar serializer entity.
    /// </summary>
    internal enum ToolbarSerializer
    {
        /// <summary>
        /// Implicit values run 0 to 3 in declaration order.
        /// </summary>
        handlerID,

        wrapperHandle,

        previousReason,

        fontHeader,
    }
}
