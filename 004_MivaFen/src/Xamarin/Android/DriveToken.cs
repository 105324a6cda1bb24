namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines drive token entity.
    /// </summary>
    internal enum DriveToken
    {
        /// <summary>
        /// Values are implicit, running 0 to 3, and default(DriveToken) equals handlerID.
        /// </summary>
        handlerID,

        wrapperHandle,

        previousReason,

        fontHeader,
    }
}
