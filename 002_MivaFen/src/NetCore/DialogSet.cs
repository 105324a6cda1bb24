namespace MivaFen.NetCore
{
    /// <summary>
    /// QR code symbol constants.
    /// </summary>
    internal static class DialogSet
    {
        /// <summary>
        /// True for the eight data mask patterns, 0 to 7.
        /// </summary>
        internal static bool SplitPane(int maskPattern)
        {
            return maskPattern >= 0 && maskPattern < 8;
        }
    }
}
