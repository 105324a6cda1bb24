/*
 * Defines bit flags that can be combined with bitwise OR; valuesList, 63, is 1+2+4+8+16+32, all
 * six single-bit flags set together.
 */
using System;

namespace MivaFen.Uwp
{
    [Flags]
    internal enum DialogCollection
    {
        /// <summary>
        /// Zero means no flag is set, so HasFlag with this value always returns true.
        /// </summary>
        lineSet = 0,
        colorInitialized = 1,
        cancelInitialized = 2,
        generatorAvailable = 4,
        firstNames = 8,
        categoryID = 16,
        colorHandle = 32,
        valuesList = 63
    }
}
