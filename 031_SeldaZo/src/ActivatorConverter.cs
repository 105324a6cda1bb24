/*
 * Holds named numeric constants for the SeldaZo namespace; valuesEnabled is the negation of
 * optionsCollection, urlDisposed and keywordsID are each one below activeCategory and
 * optionsHeader.
 */
namespace SeldaZo;

internal class ActivatorConverter
{
    internal const int valuesEnabled = -1048576;

    internal const int optionsCollection = 1048576;

    internal const double currentMessage = 2.220446049250313E-16;

    internal const double currentLog = 1.4142135623730951;

    internal const int firstId = 32;

    internal const float parentFilter = 3.1415927f;

    internal const int colorHandle = 17;

    internal const int fontInitialized = 15;

    internal const int activeCategory = 256;

    internal const int syncObject = 8;

    internal const int parentAddress = 256;

    internal const int urlDisposed = 255;

    internal const int urlLength = 12;

    /// <summary>
    /// 4096 is 2 to the power urlLength (12), so keywordsID, 4095, is twelve one bits in binary.
    /// </summary>
    internal const int optionsHeader = 4096;

    internal const int keywordsID = 4095;
}
