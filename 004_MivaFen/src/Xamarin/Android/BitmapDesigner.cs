namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines bitmap designer.
    /// </summary>
    internal enum BitmapDesigner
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
    }
}
