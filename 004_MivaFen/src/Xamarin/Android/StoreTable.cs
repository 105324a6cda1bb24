namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines StoreTable entity.
    /// </summary>
    internal enum StoreTable
    {
        /// <summary>
        /// Implicit values run 0 to 2, so reordering members changes their numbers.
        /// </summary>
        handlerID,

        wrapperHandle,

        previousReason,
    }
}
