/*
 * Declares bit flags; the single bits double from 1 to 64.
 */
namespace MivaFen.Mono
{
    using System;

    [Flags]
    internal enum LineTree
    {
        parentOptions = 0,
        valuesPosition = 1,
        addressCollection = 2,
        fontMap = 4,
        reasonCache = 8,
        /// <summary>
        /// Equals 12, so it sets both bits; containerCount is therefore 13.
        /// </summary>
        timer = fontMap | reasonCache,
        containerCount = timer + 1,
        /// <summary>
        /// Equals 3, combining the two lowest bits.
        /// </summary>
        nextData = valuesPosition | addressCollection,
        optionsAvailable = 16,
        currentFilter = 32,
        logAvailable = 64
    }
}
