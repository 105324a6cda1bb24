namespace MivaFen.NetCore
{
    /// <summary>
    /// QR code symbol constants.
    /// </summary>
    internal static class QrCodeConstants
    {
        /// <summary>
        /// True for the eight data mask patterns, 0 to 7.
        /// </summary>
        internal static bool IsValidMaskPattern(int maskPattern)
        {
            return maskPattern >= 0 && maskPattern < 8;
        }
    }
}
