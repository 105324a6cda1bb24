/*
 * Declares a combinable flag enum and a delegate that maps one byte array to another.
 */
using System;

namespace MivaFen.Win
{
    [Flags]
    internal enum CommandSet
    {
        namesList = 1,
        nextUri = 2,
        nameInstance = 4,
        lineHeader = 8,
        outputID = 16,

        /// <summary>
        /// 0xFF00 sets bits 8 to 15, so it overlaps none of the single-bit members above.
        /// </summary>
        containerSet = 0xFF00,

    }

    internal delegate byte[] ProjectDictionary(byte[] scanLine);

}
