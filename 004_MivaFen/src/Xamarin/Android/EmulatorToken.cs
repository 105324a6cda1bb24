namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines emulator token.
    /// </summary>
    internal enum EmulatorToken
    {
        /// <summary>
        /// Implicit numbering runs 0 to 5 here, so members keep their values only while their order
        /// stays fixed.
        /// </summary>
        handlerID,

        wrapperHandle,

        previousReason,

        fontHeader,

        /// <summary>
        /// Path count.
        /// </summary>
        pathCount,

        /// <summary>
        /// Id position.
        /// </summary>
        idPosition,
    }
}
