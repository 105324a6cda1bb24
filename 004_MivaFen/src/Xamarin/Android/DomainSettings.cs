namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines DomainSettings entity.
    /// </summary>
    internal enum DomainSettings
    {
        /// <summary>
        /// Members are numbered 0 to 4 in the order written, so a new member belongs at the end.
        /// </summary>
        handlerID,
        wrapperHandle,
        previousReason,
        fontHeader,
        pathCount,
    }
}
